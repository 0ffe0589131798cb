/*
 * Exercises several MelroVel helpers one at a time: block-wise CRC-16, a state machine whose
 * callback can refuse transitions, a bounded delivery queue and its shutdown, XML signing with an
 * RSA key, and conversions between time spans and text. Each test builds its own objects, so no
 * state is shared between them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using MelroVel.Component;
using MelroVel.Helper;
using Xunit;

namespace Tests.Part003
{
    public class MelroVelComponentTests
    {
        [Fact]
        public void DataIntegrity_Crc16_MatchesCcittAndChainsOverBlocks()
        {
            // The two leading "xx" bytes give the CRC calls a nonzero start offset to skip.
            byte[] data = Encoding.ASCII.GetBytes("xx123456789");

            // CRC-16/CCITT (seed 0xFFFF, polynomial 0x1021) of "123456789" is 0x29B1.
            Assert.Equal(0x29B1, DataIntegrity.Calculate16BitCRC(0xFFFF, 0x1021, data, 9, 2));
            // The firmware upload feeds the CRC block by block, seeding each block with the last result.
            ushort first = DataIntegrity.Calculate16BitCRC(0xFFFF, 0x1021, data, 4, 2);
            // Taken as count then start offset, the first call covers bytes 2 to 5 ("1234") and
            // this one covers 6 to 10 ("56789"), so the same nine bytes are covered and the
            // chained result must equal the single-pass value.
            Assert.Equal(0x29B1, DataIntegrity.Calculate16BitCRC(first, 0x1021, data, 5, 6));
        }

        private enum State { IDLE, RUNNING, DONE }

        [Fact]
        public void StateMachine_CallbackVetoesTransition_AcceptedOneKeepsPreviousState()
        {
            // The callback refuses any move into DONE unless the machine is coming from RUNNING;
            // every other transition is allowed.
            StateMachine<State> machine = new StateMachine<State>(State.IDLE, State.DONE, (from, to) => to != State.DONE || from == State.RUNNING);
            machine.InvokeCall();

            // IDLE to DONE is refused, so the state stays IDLE, and the refused call shows as one
            // invocation.
            machine.setState(State.DONE);
            Assert.Equal(State.IDLE, machine.getState());
            Assert.Equal(1u, machine.getStateInvocationCount());

            // An allowed move changes the state, records IDLE as the previous one and brings the
            // invocation count back to 0.
            machine.setState(State.RUNNING);
            Assert.Equal(State.RUNNING, machine.getState());
            Assert.Equal(State.IDLE, machine.getPreviousState());
            Assert.Equal(0u, machine.getStateInvocationCount());
        }

        [Fact]
        public void DosingQueue_DeliversInOrder_DropsItemsBeyondMaxSize()
        {
            // Capacity 2, so only two items can wait in the queue.
            DosingQueue<int> queue = new DosingQueue<int>(2);
            List<int> received = new List<int>();
            ManualResetEvent two = new ManualResetEvent(false);
            try
            {
                // Without a subscriber items stay queued; the third does not fit.
                queue.AddItemToQueue(1);
                queue.AddItemToQueue(2);
                queue.AddItemToQueue(3);
                queue.ItemReadyEvent += item => { lock (received) { received.Add(item); if (received.Count == 2) two.Set(); } };

                Assert.True(two.WaitOne(2000));
                // This gives the worker time to deliver a stray third item, which the next assert
                // would then catch.
                Thread.Sleep(50);
                lock (received)
                    Assert.Equal(new[] { 1, 2 }, received);
            }
            finally
            {
                queue.Dispose();
            }
        }

        [Fact]
        public void DosingQueue_DisposeWhileItsWorkerWaits_NeverEndsTheProgram()
        {
            // Under Mono an interrupt that reaches the worker as it ends kills the whole process.
            Assert.Null(UnhandledExceptions.During(() =>
            {
                // Three hundred rounds, with sleeps of 0, 1 and 2 ms, make Dispose land at
                // different points of the worker's wait.
                for (int i = 0; i < 300; i++)
                {
                    DosingQueue<int> queue = new DosingQueue<int>(10, 1);
                    queue.AddItemToQueue(i);
                    Thread.Sleep(i % 3);
                    queue.Dispose();
                }
            }));
        }

        [Fact]
        public void XMLSigner_SignedDocumentVerifies_TamperedOneDoesNot()
        {
            // Each run signs with a freshly generated key.
            using (RSA key = RSA.Create())
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<?xml version=\"1.0\"?><Parameters><Value id=\"1\">42</Value></Parameters>");
                XMLSigner signer = new XMLSigner(key);

                XmlDocument signed = signer.SignXmlFile(doc);
                // Verification returns the content with the Signature element removed and the
                // signed values intact.
                XmlDocument content = signer.VerifyAndGetSignedConent(signed);
                Assert.Equal("42", content.DocumentElement["Value"].InnerText);
                Assert.Null(content.DocumentElement["Signature"]);

                // Editing a signed value after signing must break verification.
                signed.DocumentElement["Value"].InnerText = "43";
                Assert.False(signer.VerifySignedXml(signed));
                // xUnit's Throws matches the exact type, so the failure has to be a plain
                // Exception and not a subclass.
                Assert.Throws<Exception>(() => signer.VerifyAndGetSignedConent(signed));
            }
        }

        /// <summary>
        /// One case for each unit the short string can use, from milliseconds up to hours.
        /// </summary>
        [Theory]
        [InlineData(250)]          // ms
        [InlineData(5000)]         // sec
        [InlineData(180000)]       // min
        [InlineData(7200000)]      // hrs
        public void TimeHelper_ShortRelativeString_ParsesBackToSameSpan(int milliseconds)
        {
            // The refresh interval box shows the short string and reads the typed text back.
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            Assert.Equal(span, TimeHelper.ParseRelativeTimeString(TimeHelper.TimespanToRelativeString(span, 0, true)));
        }

        [Fact]
        public void TimeHelper_InfiniteAndDuration()
        {
            // TimeSpan.MaxValue stands for an infinite interval and must come back as MaxValue.
            Assert.Equal(TimeSpan.MaxValue, TimeHelper.ParseRelativeTimeString(TimeHelper.TimespanToRelativeString(TimeSpan.MaxValue)));
            // The three seconds do not appear, since this duration is only shown down to minutes.
            Assert.Equal("1 day 7 hours 5 minutes", TimeHelper.TimespanToDurationString(new TimeSpan(1, 7, 5, 3)));
            Assert.Equal("8s 510ms", TimeHelper.TimespanToDurationString(TimeSpan.FromMilliseconds(8510), true));
            // Weeks are not a unit the parser accepts.
            Assert.ThrowsAny<Exception>(() => TimeHelper.ParseRelativeTimeString("5 weeks"));
        }
    }
}
