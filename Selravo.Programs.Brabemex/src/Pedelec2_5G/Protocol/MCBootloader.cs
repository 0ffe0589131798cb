/*
 * Updates the motor controller's firmware from a file by exchanging bootloader commands with it
 * through the bike's transaction controller. DoBootload runs four stages in order: start, block
 * upload, image verify and upgrade. Each stage sends a command and waits on the shared
 * BinaryResponseCollector for a reply frame 0x181 that matches it, retrying when the reply code is
 * -1 or no reply comes. Blocks go out as several CAN frames or, on BLE, as one large message, each
 * with its own CRC, while a running CRC over all blocks is sent at the verify stage. Periodic bike
 * actions are paused and the frame subscription is added for the duration; EndBootload undoes both
 * whether the update finishes, fails or is cancelled.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol
{
    /// <summary>
    /// Drives the controller bootloader: start, block upload with per-block CRC, whole-image
    /// verify, then upgrade.
    /// </summary>
    public class MCBootloader
    {
        /// <summary>
        /// Command byte values; each is the first byte of the command sent and of the reply it is
        /// matched against.
        /// </summary>
        private enum BootloaderCommands
        {
            BOOTLOAD_START = 0xB0,
            BOOTLOAD_SEGMENTED_BLOCK_DATA = 0xB1,
            BOOTLOAD_VERIFY_IMAGE = 0xB2,
            BOOTLOAD_UPGRADE = 0xB3,
            BOOTLOAD_LARGE_BLOCK_DATA = 0xB4
        }

        /// <summary>
        /// Last block of the file may be shorter; unused bytes are zeroed before each read.
        /// </summary>
        private const int FIRMWARE_DATA_BLOCK_SIZE = 234;

        /// <summary>
        /// Progress percentages reported at each stage; during upload, progress is spread between
        /// UPLOAD_START and UPLOAD_COMPLETE by file position.
        /// </summary>
        private readonly int PERECENTAGE_COMPLETE_START = 3;
        private readonly int PERECENTAGE_COMPLETE_UPLOAD_START = 6;
        private readonly int PERECENTAGE_COMPLETE_UPLOAD_COMPLETE = 80;
        private readonly int PERECENTAGE_COMPLETE_VERIFY_START = 81;
        private readonly int PERECENTAGE_COMPLETE_BOOTLOAD_START = 98;
        private readonly int PERECENTAGE_COMPLETE_BOOTLOAD_COMPLETE = 100;

        /// <summary>
        /// Reply timeouts in milliseconds, passed to waitForResponse for each command.
        /// </summary>
        private int TIMEOUT_BOOTLOAD_START = 15000;
        private int TIMEOUT_BOOTLOAD_WRITE_BLOCK = 3000;
        private int TIMEOUT_BOOTLOAD_VERIFY = 8000;
        private int TIMEOUT_BOOTLOAD_UPGRADE = 8000;

        /// <summary>
        /// Delays in milliseconds. Retry delays are multiplied by the retry number, and the burst
        /// delay is slept before every frame of a block.
        /// </summary>
        private int DELAY_BOOTLOAD_BLOCK_RETRY = 500;
        private int DELAY_BOOTLOAD_BLOCK_BURST = 0;
        private int DELAY_BOOTLOAD_VERIFY_RETRY = 300;
        private int DELAY_BOOTLOAD_DONE = 500;

        /// <summary>
        /// Attempt counts per stage; a stage fails with a timeout message once this many attempts
        /// pass without a reply other than -1.
        /// </summary>
        private int RETRY_BOOTLOAD_START = 8;
        private int RETRY_BOOTLOAD_WRITE_BLOCK = 12;
        private int RETRY_BOOTLOAD_VERIFY = 4;
        private int RETRY_BOOTLOAD_UPGRADE = 3;

        /// <summary>
        /// Segment sequence IDs run from the minimum up to, but not including, the maximum; 0xFF
        /// marks the end frame of a block.
        /// </summary>
        private int BOOTLOAD_SEGMENTED_BLOCK_MINIMUM_SEQUENCE_ID = 0x01;
        private int BOOTLOAD_SEGMENTED_BLOCK_MAXIMUM_SEQUENCE_ID = 0xFE;
        /// <summary>
        /// Six data bytes plus command and sequence ID fill one eight-byte CAN frame.
        /// </summary>
        private int BOOTLOAD_SEGMENTED_BLOCK_PAYLOAD = 6;

        /// <summary>
        /// Shared by all stages; the frame handler feeds it and DoBootload waits on it, one command
        /// at a time.
        /// </summary>
        private BinaryResponseCollector responseCollector = new BinaryResponseCollector();
        /// <summary>
        /// The CRC-CCITT generator polynomial x^16 + x^12 + x^5 + 1, used for both the per-block
        /// CRC and the whole-image CRC.
        /// </summary>
        public const UInt16 DEFAULT_16BIT_POLYNOMIAL = 0x1021;

        /// <summary>
        /// Supplies the transaction controller, the connection type and the periodic action timer.
        /// </summary>
        private Pedelec _bike = null;
        /// <summary>
        /// Opened in DoBootload only after the start command succeeds, and closed by EndBootload.
        /// </summary>
        private System.IO.FileStream dataFile;

        public MCBootloader(Pedelec bike)
        {
            _bike = bike;
        }

        /// <summary>
        /// Throws on any failure after restoring the periodic timer and frame subscription; only
        /// the message of the inner exception is kept.
        /// </summary>
        public void DoBootload(string FirmwareFile, BackgroundWorker backgroundWorker = null)
        {
            Byte[] command;
            Int16 result = 0;

            // Checked before anything is changed, so a missing file throws without needing
            // EndBootload.
            if (!File.Exists(FirmwareFile))
            {
                throw (new Exception("File does not exists"));
            }

            // Subscribe before disabling the periodic actions so bootloader replies on frame 0x181
            // are not missed.
            _bike._transactionController.NewCANFrameReceived += new BrabeMexTransactionController.NewCANFrame(_transactionController_NewCANFrameReceived);
            // Re-enabled only by EndBootload, so every exit below must pass through it.
            _bike.EnablePeriodicPedelecActionsTimer(false);

            try
            {
                // The first progress report is also the first point at which cancellation can stop
                // the update.
                ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_START, "Preparing controller for firmware upgrade...");

                command = new byte[1] { (Byte)BootloaderCommands.BOOTLOAD_START };
                // Declared outside the loops so that its value after each loop tells a break apart
                // from an exhausted retry count.
                int retry = 0;
                for (retry = 0; retry < RETRY_BOOTLOAD_START; retry++)
                {
                    try
                    {
                        // Flushing drops any frame left from earlier traffic, so only a reply to
                        // this command can match.
                        responseCollector.startCollectingReceivedData(true);
                        SendMCBootloadMessage(command);
                        // Result is the signed 16-bit value at bytes 1-2 of the reply; -1 retries,
                        // other negatives are errors.
                        result = getResult(responseCollector.waitForResponse(new byte[1] { (Byte)BootloaderCommands.BOOTLOAD_START }, new byte[1] { 0x01 }, TIMEOUT_BOOTLOAD_START), 1);
                        // Skipped when the wait throws; the next attempt's
                        // startCollectingReceivedData clears the pattern again before waiting.
                        responseCollector.stopCollectingReceivedData();

                        // Any value other than -1, whether success or error, ends the retries;
                        // errors are thrown after the loop.
                        if (result != -1)
                            break;
                    }
                    catch { }
                }

                // After a break retry is below the limit, so reaching the limit means every
                // attempt timed out or threw.
                if (retry >= RETRY_BOOTLOAD_START)
                    throw new System.Exception("boot start timeout");

                if (result < 0)
                    throw new Exception("Boot start error (" + result + ")");

                // Opened only after the controller has accepted the start command.
                dataFile = new System.IO.FileStream(FirmwareFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_UPLOAD_START, "Updating firmware data...");

                // dataCRC is recomputed for each block, while verificationCRC keeps its value from
                // one block to the next.
                UInt16 dataCRC = 0xFFFF;
                UInt16 verificationCRC = 0xFFFF;

                Byte[] blob = new Byte[FIRMWARE_DATA_BLOCK_SIZE];
                UInt32 startAddress;
                UInt16 blockSize;
                int writeCounter = 0;
                int percentageComplete = PERECENTAGE_COMPLETE_UPLOAD_START;

                // Each pass reads, sends and confirms one block before the next is read, so the
                // file position always sits at the end of the block being sent.
                while (dataFile.Position < dataFile.Length)
                {
                    Array.Clear(blob, 0, blob.Length);
                    try
                    {
                        // Maps file position onto the 6-80 % band, e.g. 117 of 234 bytes gives 6 +
                        // 0.74 * 50 = 43 %.
                        percentageComplete = PERECENTAGE_COMPLETE_UPLOAD_START + (int)((double)(((double)PERECENTAGE_COMPLETE_UPLOAD_COMPLETE - (double)PERECENTAGE_COMPLETE_UPLOAD_START) / 100d) * (double)((((double)dataFile.Position * 100d) / (double)dataFile.Length)));
                        ReportBootloadProgress(backgroundWorker, percentageComplete, "Updating firmware data (" + dataFile.Position + "/" + dataFile.Length + " bytes)");
                    }
                    catch { }

                    // For example, a 500-byte file gives blocks of 234, 234 and 32 bytes at
                    // offsets 0, 234 and 468.
                    if (dataFile.Length - dataFile.Position >= FIRMWARE_DATA_BLOCK_SIZE)
                        blockSize = (UInt16)FIRMWARE_DATA_BLOCK_SIZE;
                    else
                        blockSize = (UInt16)(dataFile.Length - dataFile.Position);

                    // The block's offset in the file is sent as its address, and reply matching
                    // checks the same value.
                    startAddress = (UInt32)dataFile.Position;
                    ReadWholeArray(dataFile, blob, blockSize, 0);
                    // Per-block CRC restarts at 0xFFFF, while verificationCRC chains across all
                    // blocks for the final image check.
                    dataCRC = CRC_Calculate16BitCRC(0xFFFF, MCBootloader.DEFAULT_16BIT_POLYNOMIAL, blob, blockSize);
                    verificationCRC = CRC_Calculate16BitCRC(verificationCRC, MCBootloader.DEFAULT_16BIT_POLYNOMIAL, blob, blockSize);

                    byte[] blockResponse;
                    // The connection type picks both the expected reply command and the send
                    // method below.
                    if (_bike.TypeOfConnection == Connection.BikeConnection.ConnectionType.CONNECTION_CAN_BUS)
                        blockResponse = new byte[7] { (Byte)BootloaderCommands.BOOTLOAD_SEGMENTED_BLOCK_DATA, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    else
                        blockResponse = new byte[7] { (Byte)BootloaderCommands.BOOTLOAD_LARGE_BLOCK_DATA, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                    // Expected reply carries the block address at bytes 3-6; the mask checks
                    // command and address, skipping the result code.
                    System.Buffer.BlockCopy(BitConverter.GetBytes(startAddress), 0, blockResponse, 3, 4);
                    

                    // Each attempt resends the whole block, not only the missing segments.
                    for (retry = 0; retry < RETRY_BOOTLOAD_WRITE_BLOCK; retry++)
                    {
                        try
                        {
                            if (retry > 0)
                            {
                                ReportBootloadProgress(backgroundWorker, percentageComplete, "Updating firmware data (" + dataFile.Position + "/" + dataFile.Length + " bytes) - Retry: " + (retry));
                                // Back-off grows linearly: 500 ms, 1000 ms, ... up to 5.5 s before
                                // the twelfth attempt.
                                Thread.Sleep(retry * DELAY_BOOTLOAD_BLOCK_RETRY);
                            }

                            responseCollector.startCollectingReceivedData(true);
                            try
                            {
                                writeCounter++;
                                if (_bike.TypeOfConnection == Connection.BikeConnection.ConnectionType.CONNECTION_CAN_BUS)
                                    SendSegmentedBlock(startAddress, blockSize, dataCRC, blob);
                                else
                                    SendLargeBlock(startAddress, blockSize, dataCRC, blob);
                            }
                            catch { }

                            // The mask 01 00 00 01 01 01 01 ignores bytes 1 and 2, the result
                            // code. A success or error reply for this block therefore matches, but
                            // a reply for another address does not.
                            result = getResult(responseCollector.waitForResponse(blockResponse, new byte[] { 0x01, 0x00, 0x00, 0x01, 0x01, 0x01, 0x01 }, TIMEOUT_BOOTLOAD_WRITE_BLOCK), 1);
                            responseCollector.stopCollectingReceivedData();

                            if (result != -1)
                                break;
                        }
                        catch { }
                    }

                    // Result is checked before the retry count so a controller error wins over a
                    // timeout message.
                    if (result < 0)
                        throw (new Exception("Updating data error (" + result + ")"));

                    // By now the file position is past the block, so subtracting blockSize gives
                    // its start; for example, position 468 after the second block reports
                    // 0x000000EA.
                    if (retry >= RETRY_BOOTLOAD_WRITE_BLOCK)
                        throw (new Exception("Updating data timeout @ 0x" + ((dataFile.Position - blockSize).ToString("X8"))));
                }

                ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_VERIFY_START, "Verifying data on controller...");
                command = new byte[7] { (Byte)BootloaderCommands.BOOTLOAD_VERIFY_IMAGE, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                // Verify command: CRC of the whole image at bytes 1-2, file length at bytes 3-6,
                // both little-endian.
                System.Buffer.BlockCopy(BitConverter.GetBytes(verificationCRC), 0, command, 1, 2);
                // The length is the total byte count of the file, equal to the sum of all block
                // sizes sent above.
                System.Buffer.BlockCopy(BitConverter.GetBytes((UInt32)dataFile.Length), 0, command, 3, 4);

                // Here the progress report sits outside the try, so a cancellation exception
                // leaves the loop at once instead of counting as a failed attempt.
                for (retry = 0; retry < RETRY_BOOTLOAD_VERIFY; retry++)
                {
                    if (retry > 0)
                    {
                        ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_VERIFY_START, "Verifying data on controller... (Retry: " + retry + ")");
                        Thread.Sleep(retry * DELAY_BOOTLOAD_VERIFY_RETRY);
                    }

                    try
                    {
                        responseCollector.startCollectingReceivedData(true);
                        SendMCBootloadMessage(command);
                        result = getResult(responseCollector.waitForResponse(new byte[] { (Byte)BootloaderCommands.BOOTLOAD_VERIFY_IMAGE }, new byte[] { 0x01 }, TIMEOUT_BOOTLOAD_VERIFY), 1);
                        responseCollector.stopCollectingReceivedData();

                        if (result != -1)
                            break;
                    }
                    catch { }
                }

                // When every attempt timed out or returned -1, this throws first, so a result left
                // over from an earlier stage is never reported as a verify error.
                if (retry >= RETRY_BOOTLOAD_VERIFY)
                    throw new System.Exception("Verify firmware timeout");

                if (result < 0)
                    throw (new Exception("Verify image error (" + result + ")"));

                ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_BOOTLOAD_START, "Upgrading firmware...");

                // A single command byte with no data; the reply is matched on its first byte only.
                command = new byte[1] { (Byte)BootloaderCommands.BOOTLOAD_UPGRADE };
                for (retry = 0; retry < RETRY_BOOTLOAD_UPGRADE; retry++)
                {
                    try
                    {
                        responseCollector.startCollectingReceivedData(true);
                        SendMCBootloadMessage(command);
                        result = getResult(responseCollector.waitForResponse(new byte[1] { (Byte)BootloaderCommands.BOOTLOAD_UPGRADE }, new byte[1] { 0x01 }, TIMEOUT_BOOTLOAD_UPGRADE), 1);
                        responseCollector.stopCollectingReceivedData();

                        if (result != -1)
                            break;
                    }
                    catch { }
                }

                if (retry >= RETRY_BOOTLOAD_UPGRADE)
                    throw (new Exception("Upgrade firmware timeout"));

                if (result < 0)
                    throw (new Exception("Upgrade error (" + result + ")"));

                // Delay gives the controller time to begin rebooting before completion is
                // reported.
                dataFile.Close();
                Thread.Sleep(DELAY_BOOTLOAD_DONE);

                ReportBootloadProgress(backgroundWorker, PERECENTAGE_COMPLETE_BOOTLOAD_COMPLETE, "Upgrade complete, wait for reboot....");
            }
            catch (Exception e)
            {
                // Cleanup runs before the new exception is thrown, so callers see the timer
                // restored and the subscription removed.
                EndBootload();
                throw (new Exception(e.Message));
            }

            // Cleanup on the success path, the same as on failure.
            EndBootload();
        }

        /// <summary>
        /// Safe to call more than once; cancellation and the error path may both reach it.
        /// </summary>
        public void EndBootload()
        {
            // Any exception from Close, such as on a dataFile that was never opened, is swallowed.
            try
            {
                dataFile.Close();
            }
            catch { }
            try
            {
                ((Selravo.ParameterInterface.TransactionController.ITransactionController)_bike._transactionController).DiscardAllTransactions();
                // A new delegate built from the same method and target compares equal to the one
                // added in DoBootload, so this removes it.
                _bike._transactionController.NewCANFrameReceived -= new BrabeMexTransactionController.NewCANFrame(_transactionController_NewCANFrameReceived);
            }
            catch { }
            // Outside the try blocks, so the timer is re-enabled even if the steps above throw.
            _bike.EnablePeriodicPedelecActionsTimer(true);
        }

        /// <summary>
        /// Does nothing without a worker, so such a call can neither report progress nor cancel.
        /// </summary>
        private void ReportBootloadProgress(BackgroundWorker backgroundWorker, int percentageComplete, string statusMessage)
        {
            if (backgroundWorker != null)
            {
                if (backgroundWorker.CancellationPending)
                {
                    // Cancellation is only observed at progress reports, so it takes effect
                    // between steps or blocks.
                    EndBootload();
                    throw (new Exception("Firmware update cancelled!"));
                }

                // ReportProgress throws InvalidOperationException when WorkerReportsProgress is
                // false, so the flag is checked first.
                if (backgroundWorker.WorkerReportsProgress)
                    backgroundWorker.ReportProgress(percentageComplete, statusMessage);
            }
        }

        /// <summary>
        /// Runs on the thread that raised NewCANFrameReceived, not on the one blocked in
        /// waitForResponse.
        /// </summary>
        void _transactionController_NewCANFrameReceived(MelroVel.Interface.CANMessage message)
        {
            try
            {
                // Only frames with identifier 0x181 are taken as bootloader replies.
                if (message.Identifier == 0x181)
                    responseCollector.dataReceived(message.Data);
            }
            catch { }
        }

        /// <summary>
        /// CAN framing: header with address and length, numbered six-byte segments, then an end
        /// frame with ID 0xFF and the CRC.
        /// </summary>
        private void SendSegmentedBlock(UInt32 startAddress, UInt16 length, UInt16 dataCRC, Byte[] blob)
        {
            // counter is both the number of blob bytes already sent and the offset of the next
            // segment.
            int counter = 0;
            int payload = 0;
            byte SEQUENCE_ID;

            // Header layout: command, a zero byte, address at bytes 2-5 and block length at bytes
            // 6-7, in BitConverter byte order.
            Byte[] blockStart = new byte[8] { (Byte)BootloaderCommands.BOOTLOAD_SEGMENTED_BLOCK_DATA, 0, 0, 0, 0, 0, 0, 0 };
            System.Buffer.BlockCopy(BitConverter.GetBytes(startAddress), 0, blockStart, 2, 4);
            System.Buffer.BlockCopy(BitConverter.GetBytes(length), 0, blockStart, 6, 2);
            // With a delay of 0, Thread.Sleep only gives up the rest of the time slice between
            // frames.
            Thread.Sleep(DELAY_BOOTLOAD_BLOCK_BURST);
            SendMCBootloadMessage(blockStart);

            // Sequence IDs run 1..253, enough for 253 * 6 = 1518 bytes; a 234-byte block uses 39
            // segments.
            for (SEQUENCE_ID = (byte)BOOTLOAD_SEGMENTED_BLOCK_MINIMUM_SEQUENCE_ID; SEQUENCE_ID < BOOTLOAD_SEGMENTED_BLOCK_MAXIMUM_SEQUENCE_ID; SEQUENCE_ID++)
            {
                if (length <= counter)
                    break;
                // The last segment carries the remainder; for example, a 32-byte block sends five
                // 6-byte segments and one 2-byte segment, with IDs 1 to 6.
                if (length - counter < BOOTLOAD_SEGMENTED_BLOCK_PAYLOAD)
                    payload = (length - counter);
                else
                    payload = BOOTLOAD_SEGMENTED_BLOCK_PAYLOAD;

                // Each segment frame is two bytes longer than its data, for the command and the
                // sequence ID.
                Byte[] segment = new Byte[payload + 2];
                segment[0] = (Byte)BootloaderCommands.BOOTLOAD_SEGMENTED_BLOCK_DATA;
                segment[1] = SEQUENCE_ID;
                System.Buffer.BlockCopy(blob, counter, segment, 2, payload);
                counter += payload;
                Thread.Sleep(DELAY_BOOTLOAD_BLOCK_BURST);
                SendMCBootloadMessage(segment);
            }

            // The end frame carries the block CRC at bytes 2-3; DoBootload then waits for the
            // reply to the whole block.
            Byte[] blockEnd = new byte[8] { (Byte)BootloaderCommands.BOOTLOAD_SEGMENTED_BLOCK_DATA, 0xFF, 0, 0, 0, 0, 0, 0 };
            System.Buffer.BlockCopy(BitConverter.GetBytes(dataCRC), 0, blockEnd, 2, 2);
            Thread.Sleep(DELAY_BOOTLOAD_BLOCK_BURST);
            SendMCBootloadMessage(blockEnd);
        }

        private void SendLargeBlock(UInt32 startAddress, UInt16 length, UInt16 dataCRC, Byte[] blob)
        {
            // One frame: command byte, four-byte address, data, two-byte CRC; 234 data bytes give
            // 241 bytes.
            Byte[] bootloadBlock = new Byte[length + 1 + 4 + 2];
            // Address and CRC use BitConverter byte order, as in the segmented path.
            bootloadBlock[0] = (byte)BootloaderCommands.BOOTLOAD_LARGE_BLOCK_DATA;
            System.Buffer.BlockCopy(BitConverter.GetBytes(startAddress), 0, bootloadBlock, 1, 4);
            System.Buffer.BlockCopy(blob, 0, bootloadBlock, 5, length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(dataCRC), 0, bootloadBlock, 5 + length, 2);
            Thread.Sleep(DELAY_BOOTLOAD_BLOCK_BURST);
            SendMCBootloadMessage(bootloadBlock);
        }

        /// <summary>
        /// Reads the bytes at index and index + 1 as a signed value. A reply shorter than index + 2
        /// throws, which the retry loops treat as a failed attempt.
        /// </summary>
        private Int16 getResult(Byte[] responseData, int index)
        {
            return System.BitConverter.ToInt16(responseData, index);
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked; it stops early at the end
        /// of the stream and returns the count actually read.
        /// </summary>
        private int ReadWholeArray(Stream stream, byte[] data, int numberOfBytes, int offsetInTargetArray)
        {
            int i = offsetInTargetArray;
            int num = numberOfBytes;
            while (num > 0)
            {
                int num2 = stream.Read(data, i, num);
                if (num2 <= 0)
                {
                    break;
                }
                num -= num2;
                i += num2;
            }
            return i - offsetInTargetArray;
        }

        /// <summary>
        /// Sums bytes into a UInt16 that wraps on overflow; for example, 0xFF and 0x02 give 0x0101.
        /// </summary>
        private UInt16 calculateChecksum(Byte[] data, UInt16 offset, UInt16 dataLength)
        {
            UInt16 checksum = 0;
            for (int i = offset; i < dataLength + offset; i++)
            {
                checksum += data[i];
            }
            return checksum;
        }

        /// <summary>
        /// Every bootloader frame is sent as the data of a parameter request built with identifier
        /// arguments 0x171 and 0xFFFF, so it goes through the transaction controller's queue and
        /// transmit path.
        /// </summary>
        private void SendMCBootloadMessage(Byte[] data)
        {
            String logData = "";
            if (data != null)
            {
                logData += " Payload: ";
                for (int i = 0; i < data.Length; i++)
                    logData += " 0x" + data[i].ToString("X2");
            }
            else
                logData += " Payload: Null";

            // The hex dump is written to the console for every frame, including each segment of a
            // block.
            Console.WriteLine("MCBootload Send:" + logData);
            _bike._transactionController.SendParameterRequest(new Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier.SelravoParameterIdentifier(0x171, 0xFFFF, null), data);
        }

        /// <summary>
        /// Bitwise CRC-16, most significant bit first, with no final XOR; the seed lets calls chain
        /// across blocks.
        /// </summary>
        public UInt16 CRC_Calculate16BitCRC(UInt16 seed, UInt16 polynomial, Byte[] data, UInt32 numberOfBytes, UInt32 startOffset = 0)
        {
            UInt32 i;
            Byte j;
            UInt16 remainder = seed;

            // Processes numberOfBytes bytes from startOffset; DoBootload passes blockSize, so
            // zeroed padding at the end of the buffer is not included.
            for (i = startOffset; i < startOffset + numberOfBytes; i++)
            {
                remainder ^= (UInt16)((data[i] & 0xFF) << 8);

                for (j = 0; j < 8; j++)
                {
                    // The top bit is tested before the shift that discards it; for example, seed 0
                    // and the byte 0x80 give 0x9188.
                    if ((remainder & 0x8000) > 0)
                    {
                        remainder <<= 1;
                        remainder ^= polynomial;
                    }
                    else
                    {
                        remainder <<= 1;
                    }
                }
            }
            return remainder;
        }

    }

}
