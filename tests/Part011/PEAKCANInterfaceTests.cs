/*
 * Tests the PEAK CAN data interface against an adapter whose frame replies are scripted in a
 * temporary file named by the PCAN_STANDIN_REPLIES environment variable. xunit builds a new
 * instance per test, so each test gets a fresh config and interface, and every received message is
 * queued for the test to take with a timeout. A test that needs scripted replies must call
 * ConnectWithReplies, which puts the file and variable in place before Connect. Dispose
 * disconnects, clears the variable and deletes the file so the next test starts clean.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using MelroVel.Interface;
using Peak.Can.Basic;
using Selravo.Datainterfaces.PEAKCANInterface;
using Xunit;

namespace Tests.Part011
{
    // One class: the tests share the stand-in adapter, so they must not run in parallel.
    public class PEAKCANInterfaceTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, so each instance owns its own replies file.
        /// </summary>
        private readonly string _repliesFile = Path.GetTempFileName();
        private readonly PEAKCANInterfaceConfig _config;
        private readonly PEAKCANInterface _can;
        /// <summary>
        /// Messages arrive on the interface's threads; the blocking queue lets a test wait for them
        /// with a timeout and take them in arrival order.
        /// </summary>
        private readonly BlockingCollection<CANMessage> _received = new BlockingCollection<CANMessage>();

        public PEAKCANInterfaceTests()
        {
            // The config as 007's BikeConnectionCAN makes it, and the interface as frmMain creates it.
            _config = new PEAKCANInterfaceConfig()
            {
                AutoSelectCANInterface = true,
                BaudRate = PEAKCANInterface.BaudRate.BAUDRATE_250KILOBIT
            };
            // The factory returns the general interface type, so the cast is needed to reach the
            // PEAK-specific members.
            _can = (PEAKCANInterface)_config.DataInterfaceFactory();
            _can.NewMessageReceived += (sender, message) => _received.Add((CANMessage)message);
        }

        public void Dispose()
        {
            // Disconnect is skipped when a test has already disconnected.
            if (_can.GetStatus().InterfaceState != DataInterfaceState.DISCONNECTED) _can.Disconnect();
            // Clearing the variable keeps a later test that connects without replies from pointing
            // at a deleted file.
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", null);
            File.Delete(_repliesFile);
        }

        private void ConnectWithReplies(params string[] lines)
        {
            // The file is written and the variable set before Connect, the order this helper
            // guarantees.
            File.WriteAllLines(_repliesFile, lines);
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", _repliesFile);
            _can.Connect();
        }

        /// <summary>
        /// Polls every 10 ms until the condition holds or the deadline passes, then checks it once
        /// more and returns that result.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end) Thread.Sleep(10);
            return condition();
        }

        [Fact]
        public void ConnectAndDisconnect_ChangeStatusOfAutoSelectedChannel()
        {
            Assert.Equal("PCAN-AUTO", _can.InterfaceTargetIdentification);

            _can.Connect();
            Assert.Equal(DataInterfaceState.CONNECTED, _can.GetStatus().InterfaceState);
            Assert.Equal("PCAN-USB-1", _can.GetStatus().InterfaceTargetIdentification);

            // Stopping the worker threads must not leave an unhandled exception (it ends the program).
            bool interruptUnhandled = false;
            // The |= keeps the flag set once any interrupted-thread exception has been seen.
            UnhandledExceptionEventHandler handler = (s, e) => interruptUnhandled |= e.ExceptionObject is ThreadInterruptedException;
            AppDomain.CurrentDomain.UnhandledException += handler;
            _can.Disconnect();
            // The pause keeps the handler attached while the worker threads finish.
            Thread.Sleep(200);
            AppDomain.CurrentDomain.UnhandledException -= handler;
            Assert.False(interruptUnhandled);
            Assert.Equal(DataInterfaceState.DISCONNECTED, _can.GetStatus().InterfaceState);
            // The channel is closed: the adapter reports it as not initialized.
            Assert.Equal(TPCANStatus.PCAN_ERROR_INITIALIZE, PCANBasic.GetStatus((UInt16)PEAKCANInterface.InterfaceChannel.USB_BUS_1));
        }

        [Fact]
        public void RepeatedDisconnect_NeverEndsTheProgram()
        {
            // Under Mono an interrupt that reaches a worker thread as it ends kills the whole process.
            Assert.Null(UnhandledExceptions.During(() =>
            {
                // Pauses of 0 to 4 ms (i % 5) vary when Disconnect lands relative to the worker
                // threads across 200 cycles.
                for (int i = 0; i < 200; i++)
                {
                    _can.Connect();
                    Thread.Sleep(i % 5);
                    _can.Disconnect();
                }
            }));
            Assert.Equal(DataInterfaceState.DISCONNECTED, _can.GetStatus().InterfaceState);
        }

        [Fact]
        public void SentMessage_ReachesAdapterWithIdAndData()
        {
            // The adapter answers only a frame with id 123 whose data starts with 01 02.
            ConnectWithReplies("123 01 02 -> 456 AA BB");

            Assert.True(_can.SendMessage(new CANMessage((UInt16)0x123, new byte[] { 0x01, 0x02, 0x03 })));

            // TryTake returns false if no reply arrives within 2000 ms, failing the test.
            Assert.True(_received.TryTake(out CANMessage reply, 2000));
            // 0x456 fits in 11 bits, so the reply is expected as a standard frame.
            Assert.Equal(0x456u, reply.Identifier);
            Assert.False(reply.IsExtended);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, reply.Data);
        }

        [Fact]
        public void BatteryStateOfHealth_IsTheBatterysReply_AndFramesBeforeItStillReachTheHandler()
        {
            // The battery (0290h) answers with 90 %, after six frames of another node.
            ConnectWithReplies("00000290 -> 7E8 01", "00000290 -> 7E8 02", "00000290 -> 7E8 03", "00000290 -> 7E8 04", "00000290 -> 7E8 05", "00000290 -> 7E8 06", "00000290 -> 00000290 5A");

            // The battery's reply byte 5A is 90 in decimal.
            Assert.Equal(90, _can.batteryStateOfHealth());
            // The six earlier frames are expected in the queue in order, with data 1 through 6.
            for (byte i = 1; i <= 6; i++)
            {
                Assert.True(_received.TryTake(out CANMessage other, 2000));
                Assert.Equal(new byte[] { i }, other.Data);
            }
        }

        [Fact]
        public void ReceivedFrames_ReachHandlerAsCANMessagesInOrder()
        {
            ConnectWithReplies("* -> 18FF0001 01 02 03", "* -> 7E8 04");

            Assert.True(_received.TryTake(out CANMessage first, 2000));
            // 18FF0001 needs more than 11 bits, so it is expected as an extended frame, while 7E8
            // below is standard.
            Assert.True(first.IsExtended);
            Assert.Equal(0x18FF0001u, first.Identifier);
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03 }, first.Data);

            Assert.True(_received.TryTake(out CANMessage second, 2000));
            Assert.False(second.IsExtended);
            Assert.Equal(0x7E8u, second.Identifier);
            Assert.Equal(new byte[] { 0x04 }, second.Data);
        }

        [Fact]
        public void BusOff_BlocksSending_IsReportedAsError_AndIsResetAutomatically()
        {
            // The interval is set on the config before Connect; with 300 ms, two intervals take
            // 600 ms, well inside the 5000 ms wait below.
            _config.StatusCheckInterval = 300;
            _can.Connect();

            // BusStatus is static on PCANBasic, so this puts the whole adapter into bus-off.
            PCANBasic.BusStatus = TPCANStatus.PCAN_ERROR_BUSOFF;
            Assert.False(_can.SendMessage(new CANMessage((UInt16)0x123, new byte[] { 0x01 })));

            Assert.True(WaitFor(() => _can.GetStatus().InterfaceState == DataInterfaceState.ERROR, 2000));
            Assert.Equal("BUS-OFF", _can.GetStatus().ConnectionInformation);

            // After more than two check intervals in bus-off the channel is reinitialized.
            Assert.True(WaitFor(() => _can.GetStatus().InterfaceState == DataInterfaceState.CONNECTED, 5000));
            Assert.Equal("OK", _can.GetStatus().ConnectionInformation);
            Assert.True(_can.SendMessage(new CANMessage((UInt16)0x123, new byte[] { 0x01 })));
        }
    }
}
