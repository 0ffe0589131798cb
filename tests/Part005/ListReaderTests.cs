/*
 * Runs ListReader against a simulated device that answers only on identifier 0x0200, through a
 * lambda that builds each reply from the request bytes. The tests cover reading the size and then
 * each entry, erase and refresh confirmed by the device, and a size reply carrying a nonzero
 * status.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelroVel.Helper;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device.Function;
using Xunit;

namespace Tests.Part005
{
    public class ListReaderTests
    {
        private static ListReader NewReader(Func<byte[], byte[]> logDevice, out TestStreamController controller)
        {
            // Requests on any identifier other than 0x0200 get no reply at all.
            controller = new TestStreamController(new TestStreamLink((id, request) => id == 0x0200 ? logDevice(request) : null));
            var entryParameter = new Parameter(new ParameterInterfaceController(controller), null, new TestIdentifier(TestParameters.LOG_ENTRY, 0x0200), Parameter.Access.READONLY, typeof(byte[]));
            // Each operation waits 2000 ms and may be tried three times.
            var config = new ListReader.ListReaderConfig { ListName = "log", OperationTimeout = 2000, OperationRetryCount = 3 };
            return new ListReader(config, entryParameter);
        }

        // A list command request is FF FF <command>; its reply is FF FF <status 2 bytes> <command> <parameter>.
        private static bool IsSizeRequest(byte[] request)
        {
            return request.SequenceEqual(new byte[] { 0xFF, 0xFF, (byte)ListReader.ListCommand.LIST_SIZE });
        }

        [Fact]
        public async Task ReadList_AsksTheSize_ThenReadsEachEntryByIndex()
        {
            // The size reply's parameter bytes 3, 0 give a size of 3; each entry reply echoes the
            // two index bytes, status 0 0 and the data byte 0xA0 plus the index.
            var reader = NewReader(request =>
                IsSizeRequest(request)
                    ? new byte[] { 0xFF, 0xFF, 0, 0, (byte)ListReader.ListCommand.LIST_SIZE, 3, 0 }
                    : new byte[] { request[0], request[1], 0, 0, (byte)(0xA0 + request[0]) },
                out var controller);

            await reader.ReadListFromDevice();

            Assert.Equal(3u, reader.RemoteListSize);
            Assert.Equal(3, reader.ListData.Count);
            for (int i = 0; i < 3; i++)
            {
                var entry = (ListReader.DemoListReaderEntry)reader.ListData[i];
                Assert.Equal(i, entry.EntryIndex);
                // Index 0 gives "A0", 1 gives "A1" and 2 gives "A2".
                Assert.Equal((0xA0 + i).ToString("X2"), entry.XDataAsString);
            }
            Assert.Equal(ListReader.ListStatus.IDLE, reader.Status);
            controller.Dispose();
        }

        [Fact]
        public async Task EraseAndRefresh_EndWhenTheDeviceConfirms_AndTheRefreshReadsTheListAgain()
        {
            // Every command request, recognised by its leading FF, is confirmed with status 0 and
            // parameter 2, so a refresh reads two entries.
            var reader = NewReader(request =>
                request[0] == 0xFF
                    ? new byte[] { 0xFF, 0xFF, 0, 0, request[2], 2, 0 }
                    : new byte[] { request[0], request[1], 0, 0, (byte)(0xA0 + request[0]) },
                out var controller);
            reader.Settings.IsDeviceEraseable = true;
            reader.Settings.IsDeviceRefreshable = true;

            // The 20-second limit turns a stall into a failed test instead of a hang.
            await reader.EraseListOnDevice().TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.Equal(ListReader.ListStatus.IDLE, reader.Status);

            await reader.RefreshListOnDevice().TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.Equal(2, reader.ListData.Count);
            Assert.Equal(ListReader.ListStatus.IDLE, reader.Status);
            controller.Dispose();
        }

        [Fact]
        public async Task SizeReplyWithErrorStatus_FailsTheRequest()
        {
            // A status of 1, 0 marks the size reply as failed; entry requests get no answer.
            var reader = NewReader(request =>
                IsSizeRequest(request) ? new byte[] { 0xFF, 0xFF, 1, 0, (byte)ListReader.ListCommand.LIST_SIZE } : null,
                out var controller);

            await Assert.ThrowsAnyAsync<Exception>(() => reader.GetRemoteListSize());
            Assert.Equal(ListReader.ListStatus.ERROR, reader.Status);
            // The failure leaves the reader in ERROR and with no entries.
            Assert.Empty(reader.ListData);
            controller.Dispose();
        }
    }
}
