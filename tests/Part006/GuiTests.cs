/*
 * Tests for the parameter GUI controls and forms, each run on the tests' Windows Forms thread
 * through UiThread.Run. The device is simulated by ReplyingController, which passes each
 * transmitted transaction to a test function and feeds any returned bytes back as a received
 * transaction for the same identifier. TestDevice supplies a writable int parameter and a
 * read-only string parameter under the device name "Motor". While a test waits for an asynchronous
 * result, WaitFor keeps processing window messages so that the bound controls can update on the
 * same thread. Each test disposes the controller at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RalvoLix.UserManagement;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.ParameterInterface.GUI.Forms;
using Selravo.ParameterInterface.GUI.Forms.ParameterOverview;
using Selravo.ParameterInterface.TransactionController;
using Selravo.ParameterInterface.TransactionController.Component;
using Xunit;

namespace Tests.Part006
{
    /// <summary>
    /// Local keys for the parameters: SPEED and NAME belong to TestDevice, and LOG is the list
    /// parameter of the list viewer test, which has no device.
    /// </summary>
    public enum Ids { SPEED, NAME, LOG }

    /// <summary>
    /// Identifier that is made only from a local enum value and has no transaction id.
    /// </summary>
    public class LocalId : ParameterIdentifier
    {
        public LocalId(Enum id) : base(id) { }
        /// <summary>
        /// Reports no match for any identifier it is given.
        /// </summary>
        public override bool IdentifierMatch(IParameterIdentifier parameterID) { return false; }
    }

    /// <summary>Device side of the test: answers each transmitted transaction with the reply of <c>device</c> (null: no reply).</summary>
    public class ReplyingController : UniversalTransactionController
    {
        /// <summary>
        /// Test function that receives each transmitted transaction and returns the reply payload,
        /// or null to send no reply.
        /// </summary>
        private readonly Func<ParameterTransaction, byte[]> _device;
        public ReplyingController(Func<ParameterTransaction, byte[]> device) { _device = device; }

        /// <summary>
        /// The reply is produced and delivered inside the transmit call. Transmission reports
        /// success whether or not the device answers.
        /// </summary>
        protected override bool TransmitTransaction(ParameterTransaction transaction)
        {
            byte[] reply = _device(transaction);
            // The reply reuses the request's identifier, so it reaches the parameter that sent the
            // request.
            if (reply != null) NewTransactionReceived(new ParameterTransaction(transaction.ParameterIdentifier, reply));
            return true;
        }
    }

    public class TestDevice : ParameterInterfaceDevice
    {
        /// <summary>
        /// "Motor" is the device name that the overview test expects as the prefix of each row
        /// name.
        /// </summary>
        public TestDevice(ParameterInterfaceController controller) : base(controller, "Motor")
        {
            // SPEED is read-write, so the edit control can write it. NAME is read-only and is used
            // to test the read that a double-click triggers.
            AddParameter(Ids.SPEED, new Parameter(controller, this, new LocalId(Ids.SPEED), Parameter.Access.READWRITE, typeof(int)));
            AddParameter(Ids.NAME, new Parameter(controller, this, new LocalId(Ids.NAME), Parameter.Access.READONLY, typeof(string)));
        }
    }

    public class GuiTests
    {
        /// <summary>
        /// Waits up to 20 s. Application.DoEvents runs pending UI work between checks, which the
        /// controls need because the test holds the UI thread. The condition is checked once more
        /// after the loop, so a success at the deadline still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
            return condition();
        }

        /// <summary>
        /// Depth-first search: a direct child of type T wins, otherwise each child's subtree is
        /// searched in order. Returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            return parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Scenario: the bound value 7 is shown as "7", an edit to "42" is written and confirmed,
        /// and the text "fast" is rejected both without and with a value range, with no further
        /// write.
        /// </summary>
        [Fact]
        public void EditControl_ShowsBoundValue_WritesEditedValue_AndRefusesUnparsableTextWithOrWithoutARange()
        {
            UiThread.Run(() =>
            {
                // The device confirms every write by echoing the written bytes.
                var written = new List<byte[]>();
                // Every transaction is echoed back, reads included; only write requests are
                // recorded, so written counts device writes.
                var controller = new ReplyingController(t => { if (t.IsWriteRequest) written.Add(t.ParameterData); return t.ParameterData; });
                var speed = new TestDevice(new ParameterInterfaceController(controller)).Parameters[Ids.SPEED];
                // Seeds the parameter with 7 so that binding can be checked before any device
                // traffic.
                speed.ForceValue(7);

                var edit = new ParameterEditControl { AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE, ParameterBinding = speed };
                Assert.Equal("7", edit.ValueText);

                edit.ValueText = "42";
                edit.SetValueToDevice();
                // Text, status and the recorded write are awaited together, because the status
                // settles only after the echoed reply has been handled.
                Assert.True(WaitFor(() => written.Count == 1 && edit.ValueText == "42" && edit.ValueStatus == ParameterEditControl.VALUESTATUS.OK));
                // An int is sent as its 4 BitConverter bytes, e.g. 42 as 2A 00 00 00 on a
                // little-endian machine.
                Assert.Equal(BitConverter.GetBytes(42), written[0]);
                Assert.Equal(42, speed.Get(""));

                edit.ValueText = "fast";
                edit.SetValueToDevice();
                Assert.Equal(ParameterEditControl.VALUESTATUS.REJECTED, edit.ValueStatus);

                // The range 0 to 100 checks that text that is not a number is refused before any
                // range check could accept it.
                edit.CurrentValueRange = new Ranges { Minimum = 0, Maximum = 100 };
                edit.ValueText = "fast";
                edit.SetValueToDevice();
                Assert.Equal(ParameterEditControl.VALUESTATUS.REJECTED, edit.ValueStatus);
                // The parameter keeps 42 and written still holds one entry, so neither rejected
                // edit reached the device.
                Assert.Equal(42, speed.Get(""));
                Assert.Single(written);
                controller.Dispose();
            });
        }

        /// <summary>
        /// A double-click on the status group box must send exactly one read request for its bound
        /// parameter.
        /// </summary>
        [Fact]
        public void GroupBoxStatus_DoubleClickRereadsABoundReadableParameter()
        {
            UiThread.Run(() =>
            {
                var requests = new List<ParameterTransaction>();
                // The device never replies, so only the outgoing request is checked. The lock
                // guards the list because the transmit call and the test's check may run on
                // different threads.
                var controller = new ReplyingController(t => { lock (requests) requests.Add(t); return null; });
                var name = new TestDevice(new ParameterInterfaceController(controller)).Parameters[Ids.NAME];

                using (var box = new ParameterGroupBoxStatusControl { ParameterBinding = name })
                {
                    // OnDoubleClick is protected on Control, so it is called through reflection to
                    // simulate the double-click without a mouse.
                    typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
                    Assert.True(WaitFor(() => { lock (requests) return requests.Count == 1 && !requests[0].IsWriteRequest; }));
                }
                controller.Dispose();
            });
        }

        [Fact]
        public void ListViewer_LoadsAndListsTheEntriesOfTheListReader()
        {
            // The device lambda tells a size request by its first byte 0xFF and answers with a
            // size of 3 (bytes 3, 0). It answers each entry request with one data byte of 0xA0
            // plus the low index byte, so indices 0, 1 and 2 give A0, A1 and A2.
            UiThread.Run(() =>
            {
                // List protocol: a size request FF FF <command> is answered FF FF <status 2> <command> <size 2>,
                // an entry request <index 2> with <index 2> <status 2> <data>.
                var controller = new ReplyingController(t => t.ParameterData[0] == 0xFF
                    ? new byte[] { 0xFF, 0xFF, 0, 0, t.ParameterData[2], 3, 0 }
                    : new byte[] { t.ParameterData[0], t.ParameterData[1], 0, 0, (byte)(0xA0 + t.ParameterData[0]) });
                // The list parameter has no owning device; it is a read-only byte array that the
                // ListReader reads through the controller.
                var entries = new Parameter(new ParameterInterfaceController(controller), null, new LocalId(Ids.LOG), Parameter.Access.READONLY, typeof(byte[]));
                var reader = new ListReader(new ListReader.ListReaderConfig { ListName = "Error log", OperationTimeout = 2000 }, entries);

                using (var form = new frmListViewer(reader))
                {
                    form.Show();
                    DataGridView grid = Find<DataGridView>(form);
                    // Both the row count and the IDLE status are awaited, so the reader has
                    // finished loading before the rows are read.
                    Assert.True(WaitFor(() => grid.Rows.Count == 3 && reader.Status == ListReader.ListStatus.IDLE));
                    Assert.Equal("Error log", form.Text);
                    Assert.Equal(new[] { "A0", "A1", "A2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["XDataAsString"].Value.ToString()));
                }
                controller.Dispose();
            });
        }

        /// <summary>
        /// The same device is added twice. The first time it has no prefix and hides NAME; the
        /// second time it has the prefix "M " and hides nothing. This gives 3 rows: SPEED, M SPEED
        /// and M NAME.
        /// </summary>
        [Fact]
        public void ParameterOverview_ListsTheParametersOfAddedDevice_ExceptHiddenOnes()
        {
            UiThread.Run(() =>
            {
                var controller = new ReplyingController(t => null);
                var device = new TestDevice(new ParameterInterfaceController(controller));
                var overview = new ParameterOverview(device.ParentParameterInterfaceController);
                overview.AddDevice(device, "", new List<Enum> { Ids.NAME });
                overview.AddDevice(device, "M ");

                using (var form = new frmParameterOverview(overview))
                {
                    form.Show();
                    DataGridView grid = Find<DataGridView>(form);
                    Assert.True(WaitFor(() => grid.Rows.Count == 3));
                    // The names are sorted so that the assertion does not depend on row order.
                    var names = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ParameterIdentifierName"].Value.ToString()).OrderBy(n => n);
                    Assert.Equal(new[] { "Motor: M NAME", "Motor: M SPEED", "Motor: SPEED" }, names);
                }
                // FindParameterWrapper, given a parameter's identifier, must return the wrapper of
                // that same Parameter instance.
                Assert.Same(device.Parameters[Ids.SPEED], overview.FindParameterWrapper(device.Parameters[Ids.SPEED].ParameterIdentifier).Parameter);
                overview.Dispose();
                controller.Dispose();
            });
        }
    }
}
