/*
 * Runs Parameter reads and writes through a TestStreamController over a TestStreamLink. Each
 * request frame reaches the link's device function as a parameter id and a payload, and any reply
 * payload the function returns is framed and fed back byte by byte. A write carries the value as
 * its payload, while a read carries an empty one. The first test uses a device that echoes the
 * current value. The second uses a silent device to show read and write timeouts, the write retry,
 * and a write without retries that waits for nothing.
 */
using System;
using System.Linq;
using Selravo.ParameterInterface;
using Xunit;

namespace Tests.Part005
{
    public class ParameterTransactionTests
    {
        private static Parameter NewSpeedParameter(TestStreamController controller)
        {
            // The parameter has no owning device, and its transaction id 0x0102 is the only one
            // the echoing device answers.
            return new Parameter(new ParameterInterfaceController(controller), null, new TestIdentifier(TestParameters.SPEED, 0x0102), Parameter.Access.READWRITE, typeof(ushort));
        }

        [Fact]
        public void WriteAndRead_AreCarriedAsFramesToTheDeviceAndBack()
        {
            ushort deviceValue = 0;
            // A non-empty payload is a write and is stored. Either way the current value is sent
            // back, so a write is confirmed by the echo and a read gets the value.
            var link = new TestStreamLink((id, payload) =>
            {
                if (id != 0x0102) return null;
                if (payload.Length > 0) deviceValue = BitConverter.ToUInt16(payload, 0);
                return BitConverter.GetBytes(deviceValue);
            });
            var controller = new TestStreamController(link);
            Parameter speed = NewSpeedParameter(controller);

            speed.WriteBlocking((ushort)1234);
            Assert.Equal(1234, deviceValue);
            Assert.True(Wait.For(() => speed.Status == Parameter.ParameterStatus.OK));

            // The device value is changed behind the parameter's back, so the read must fetch it
            // over the link.
            deviceValue = 4321;
            Assert.Equal((ushort)4321, speed.ReadBlocking());
            // The last request the link recorded is empty, which shows that a read sends no
            // payload.
            Assert.Empty(link.Requests.ToArray().Last());
            Assert.Equal("4321", speed.ToString(""));
            controller.Dispose();
        }

        [Fact]
        public void SilentDevice_ReadTimesOut_WriteIsRetriedUntilTimeout_AndAWriteWithoutRetriesWaitsForNoReply()
        {
            var link = new TestStreamLink((id, payload) => null);
            var controller = new TestStreamController(link);
            Parameter speed = NewSpeedParameter(controller);
            // One write retry is allowed, so an unanswered write goes out at least twice before
            // the write times out.
            speed.ReadTimeout = 300;
            speed.WriteTimeout = 100;
            speed.WriteTimeoutRetries = 1;

            Assert.Throws<TimeoutException>(() => speed.ReadBlocking());
            Assert.Equal(Parameter.ParameterStatus.READ_TIMEOUT, speed.Status);

            Assert.Throws<TimeoutException>(() => speed.WriteBlocking((ushort)7));
            Assert.Equal(Parameter.ParameterStatus.WRITE_TIMEOUT, speed.Status);
            // Two-byte payloads are writes of the ushort; reads are empty. Two or more of them
            // show the unconfirmed write was sent again.
            Assert.True(Wait.For(() => link.Requests.Count(r => r.Length == 2) >= 2), "the unconfirmed write is sent again");

            // With retries off, the non-blocking write reports OK at once, although the silent
            // device never answers.
            speed.Write((ushort)8, disableWriteRetries: true);
            Assert.Equal(Parameter.ParameterStatus.OK, speed.Status);
            speed.Read();
            controller.Dispose();
        }
    }
}
