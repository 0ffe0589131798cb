// The tests share the PCAN stand-in's static adapter and Windows Forms' one message loop: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
