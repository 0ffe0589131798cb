using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the test bodies that make Windows Forms controls on one thread for the whole test run, as the
    /// program makes all its forms on the one thread of Application.Run. Mono's Windows Forms contexts all
    /// post to the thread that made the first control, and xunit runs each test on any pool thread: a form
    /// on another thread would never see what the reader's threads post to it.
    /// </summary>
    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> Bodies = new BlockingCollection<Action>();

        static UiThread()
        {
            Thread thread = new Thread(() => { foreach (Action body in Bodies.GetConsumingEnumerable()) body(); }) { IsBackground = true, Name = "Windows Forms tests" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs the body there and waits for it; its failure is thrown here.</summary>
        public static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Bodies.Add(() =>
                {
                    try { body(); }
                    catch (Exception exception) { failure = ExceptionDispatchInfo.Capture(exception); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            failure?.Throw();
        }
    }
}
