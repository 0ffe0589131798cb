/*
 * Drives a device bootloader through one byte-array parameter. Command frames are written into the
 * parameter, and reply frames come back through its new-value event into a blocking queue. An
 * upload runs on a background thread as a fixed series of stages: open file, optional switch to
 * bootloader, connect ping, start, block upload, verify and upgrade. Each stage allows up to
 * RetryCount+1 attempts and ends the run with an ERROR status when the last one fails. A readback
 * thread reuses the switch and ping stages, then copies device memory into a file block by block.
 * Progress goes through NewStatus, which stores the status for GetStatus and raises
 * NewFirmwareUpgradeStatus.
 */
using CymeVio;
using MelroVel.Component;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using MelroVel.Diagnostic;
using System.ComponentModel;
using System.IO;


namespace Selravo.ParameterInterface.Device.Function
{
    /// <summary>
    /// Owns one firmware parameter and runs upload or readback sessions through it. Debug text goes
    /// out through OnDebugNewOutput from the base class.
    /// </summary>
    public class FirmwareUpgrade : ObjectDebugOutput
    {
        /// <summary>
        /// Timeouts, retry counts, block sizes and readback limits read by both worker threads. The
        /// constructor fills it with defaults when none is passed.
        /// </summary>
        public FirmwareUpgradeConfig FirmwareUpgradeConfiguration;
        /// <summary>
        /// Per-stage switches and the repeat loop setting. The workers read these flags each time
        /// they reach a stage, so a change made during a run applies from the next stage check on.
        /// </summary>
        public AdvancedUpgradeProcessControl AdvancedProcessControl = new AdvancedUpgradeProcessControl();

        /// <summary>
        /// Progress checkpoints reported in PercentageComplete: -1 marks an error and 0 idle. 1 to
        /// 3 cover the setup stages, 6 to 80 the block transfer and 81 verify. 98 and 99 cover the
        /// upgrade command and the post-upgrade ping, and 100 completion.
        /// </summary>
        private readonly int PERECENTAGE_COMPLETE_IDLE = 0;
        private readonly int PERECENTAGE_COMPLETE_ERROR = -1;
        private readonly int PERECENTAGE_COMPLETE_OPEN_FIRMARE_FILE = 1;
        private readonly int PERECENTAGE_COMPLETE_SWITCH_TO_BOOTLOADER = 2;
        private readonly int PERECENTAGE_COMPLETE_START = 3;
        private readonly int PERECENTAGE_COMPLETE_UPLOAD_START = 6;
        /// <summary>
        /// The upload and readback loops map their byte progress linearly onto the range from
        /// UPLOAD_START up to this value.
        /// </summary>
        private readonly int PERECENTAGE_COMPLETE_UPLOAD_COMPLETE = 80;
        private readonly int PERECENTAGE_COMPLETE_VERIFY_START = 81;
        private readonly int PERECENTAGE_COMPLETE_BOOTLOAD_START = 98;
        private readonly int PERECENTAGE_COMPLETE_BOOTLOAD_IN_PROGRESS = 99;
        private readonly int PERECENTAGE_COMPLETE_BOOTLOAD_COMPLETE = 100;

        /// <summary>
        /// Single byte-array parameter used in both directions: SendBootloaderCommand writes frames
        /// into it, and its NewValueEvent delivers reply frames.
        /// </summary>
        private Parameter _firmwareUpgradeParameter;

        /// <summary>
        /// Latest status, replaced by NewStatus from whichever thread reports. It starts as IDLE at
        /// 0 percent, so isActive is false before any run.
        /// </summary>
        private FirmwareUpgradeStatus _firmwareUpgradeStatus = new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.IDLE, 0);
        /// <summary>
        /// Shared by StartFirmwareUpdate and StartFirmwareReadback. Each start overwrites it, so
        /// Abort acts on whichever thread was started last.
        /// </summary>
        private Thread _bootloadThread;
        /// <summary>
        /// Filled by the parameter event handler and drained by WaitForResponse on the worker
        /// thread. ClearResponseBuffer empties it before most commands.
        /// </summary>
        private BlockingCollection<BootloadCommandResponse> _bootloaderResponseQueue = new BlockingCollection<BootloadCommandResponse>();

        /// <summary>
        /// Verify result code that keeps the verify retries going; any other negative verify result
        /// ends the verify stage at once.
        /// </summary>
        private readonly int ERRORRESPONSE_VERIFY_READ_ERROR = -4;

        public Parameter FirmwareUpgradeParameter
        {
            get
            {
                return _firmwareUpgradeParameter;
            }
        }


        /// <summary>
        /// Requires a parameter whose ValueType is byte[]. With any other type it throws before
        /// subscribing to the event, so a rejected object leaves no handler attached. A null config
        /// becomes a default FirmwareUpgradeConfig.
        /// </summary>
        public FirmwareUpgrade(Parameter firmwareUpgradeParameter, FirmwareUpgradeConfig upgradeConfig = null)
        {
            if (upgradeConfig == null)
            {
                this.FirmwareUpgradeConfiguration = new FirmwareUpgradeConfig();
            }
            else
            {
                this.FirmwareUpgradeConfiguration = upgradeConfig;
            }
            this._firmwareUpgradeParameter = firmwareUpgradeParameter;
            if (this._firmwareUpgradeParameter.ValueType != typeof(byte[]))
            {
                throw new System.Exception("Invalid parameter type");
            }
            // From here on every byte[] value the parameter receives is parsed and queued for
            // WaitForResponse, even while no run is active.
            this._firmwareUpgradeParameter.NewValueEvent += new Parameter.NewValue(this._firmwareUpgradeParameter_NewValueEvent);
        }

        /// <summary>
        /// Detaches the response handler. Removal works with a fresh delegate instance because
        /// delegate equality compares target and method. Any exception during removal is swallowed,
        /// and a running worker thread is not stopped here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this._firmwareUpgradeParameter.NewValueEvent -= new Parameter.NewValue(this._firmwareUpgradeParameter_NewValueEvent);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns a new list holding the firmware parameter, or an empty list when the field is
        /// null.
        /// </summary>
        internal List<Parameter> GetUsedParameters()
        {
            List<Parameter> parameterList = new List<Parameter>();
            if (this._firmwareUpgradeParameter != null)
            {
                parameterList.Add(this._firmwareUpgradeParameter);
            }
            return parameterList;
        }

        public FirmwareUpgradeStatus GetStatus()
        {
            return this._firmwareUpgradeStatus;
        }

        /// <summary>
        /// A run counts as active in every state except IDLE, ERROR and COMPLETED, so
        /// OPENING_FIRMARE_FILE through BOOTLOADING, and READING_DATA, all return true.
        /// </summary>
        public bool isActive()
        {
            if (this._firmwareUpgradeStatus.State == FIRMWARE_UPGRADE_STATUS.IDLE || this._firmwareUpgradeStatus.State == FIRMWARE_UPGRADE_STATUS.ERROR || this._firmwareUpgradeStatus.State == FIRMWARE_UPGRADE_STATUS.COMPLETED)
            {
                return false;
            }
            return true;

        }


        /// <summary>
        /// Checks only that the file exists. Reading and parsing happen on the worker, so a file it
        /// cannot parse shows up as an ERROR status rather than an exception here. The worker is a
        /// background thread and does not keep the process alive.
        /// </summary>
        public void StartFirmwareUpdate(string upgradeFile)
        {
            if (!File.Exists(upgradeFile))
            {
                throw new Exception("File does not exist");
            }
            Console.WriteLine("                                       " + upgradeFile);
            this._bootloadThread = new Thread(new ParameterizedThreadStart(this.DoBootloadingThread));
            this._bootloadThread.IsBackground = true;
            this._bootloadThread.Priority = ThreadPriority.Normal;
            this._bootloadThread.Name = "Bootloadthread";
            this._bootloadThread.Start(upgradeFile);
        }

        /// <summary>
        /// Starts the readback worker with the output path. No check is made here; the worker
        /// creates or truncates the file itself.
        /// </summary>
        public void StartFirmwareReadback(string outputFile)
        {
            this._bootloadThread = new Thread(new ParameterizedThreadStart(this.DoFirmwareReadbackThread));
            this._bootloadThread.IsBackground = true;
            this._bootloadThread.Priority = ThreadPriority.Normal;
            this._bootloadThread.Name = "Bootloadthread";
            this._bootloadThread.Start(outputFile);
        }


        /// <summary>
        /// Any exception from aborting the thread is swallowed, and IDLE at 0 percent is reported
        /// whatever state the thread was in. Both workers catch ThreadAbortException: the upload
        /// worker reports ERROR from its handler, while the readback worker only closes its file.
        /// </summary>
        public void Abort()
        {
            try
            {
                if (this._bootloadThread != null)
                {
                    this._bootloadThread.Abort();
                }
            }
            catch
            {

            }
            this.NewStatus(new FirmwareUpgradeStatus(FirmwareUpgrade.FIRMWARE_UPGRADE_STATUS.IDLE, PERECENTAGE_COMPLETE_IDLE));
        }

        /// <summary>
        /// Worker for StartFirmwareUpdate; data is the file path. A stage that runs out of attempts
        /// throws, and the catch blocks at the end turn that into a single ERROR status, so no
        /// exception leaves the thread.
        /// </summary>
        private void DoBootloadingThread(object data)
        {
            FirmwareFile inputFirmware = null;
            // Per-block CRC, started again from 0xFFFF for every block and sent with that block.
            UInt16 CommulatedBlockCRC = 0xFFFF;
            // Running CRC chained over every block's bytes in upload order, later sent in the
            // verify payload.
            UInt16 CommulatedDataCRC = 0xFFFF;

            uint tryCounter;
            uint retryMinute;
            uint dataWriteCounter;
            uint dataTotalCounter;
            string filePath = (string)data;

            BootloadCommandResponse response;

            try
            {
                AdvancedProcessControl.CurrentProcessRepetition = 0;
                // Runs at least once because CurrentProcessRepetition starts at 0, then keeps
                // going while RepeatProcess is set. Each finished pass increments the counter at
                // its end.
                while (AdvancedProcessControl.CurrentProcessRepetition == 0 || AdvancedProcessControl.RepeatProcess)
                {
                    tryCounter = 0;
                    retryMinute = 0;
                    dataTotalCounter = 0;
                    dataWriteCounter = 0;
                    // One start time for the whole pass, so every status of this pass carries the
                    // Duration elapsed since the pass began.
                    DateTime startTime = DateTime.Now;

                    NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.OPENING_FIRMARE_FILE, PERECENTAGE_COMPLETE_OPEN_FIRMARE_FILE));
                    inputFirmware = new FirmwareFile();
                    // FirmwareFile does the parsing. The total size it reports is the denominator
                    // for upload progress and the size sent in the verify payload.
                    inputFirmware.AddFileData(filePath);

                    dataTotalCounter = inputFirmware.GetStorageSize();

                    OnDebugNewOutput(DebugOutputLevel.INFO, "Opened file " + filePath + " containing " + inputFirmware.FileSections.Count.ToString() + " sections with a total of " + dataTotalCounter.ToString() + " bytes of firmare data");
                    foreach (var fileSection in inputFirmware.FileSections)
                    {
                        OnDebugNewOutput(DebugOutputLevel.INFO, " - Section - Start address: 0x" + fileSection.SectionStartAddress.ToString("X8") + " length: " + fileSection.SectionData.Length);
                    }

                    // The switch command is sent only when both the per-run flag and the
                    // configuration flag are set; if either is off, the stage is skipped.
                    if (AdvancedProcessControl.DoSwitchToBootloaderCommand)
                    {
                        if (FirmwareUpgradeConfiguration.SwitchToBootloaderEnable)
                        {
                            // Inclusive bound: with the default SwitchToBootloaderRetryCount of 30
                            // there are up to 31 attempts, and only the failure of the last one is
                            // rethrown.
                            for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount; tryCounter++)
                            {
                                try
                                {
                                    NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.SWITCH_TO_BOOTLOADER, PERECENTAGE_COMPLETE_SWITCH_TO_BOOTLOADER, "", startTime, FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount, tryCounter, dataTotalCounter, 0));
                                    ClearResponseBuffer();
                                    SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_SWITCH_TO_BOOTLOADER);
                                    // The same timeout serves for both the acknowledge wait and
                                    // the result wait. The result code is not checked, so any
                                    // matching result frame counts as success.
                                    response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_SWITCH_TO_BOOTLOADER, BootloaderCommandCodes.BOOTLOAD_ACK_SWITCH_TO_BOOTLOADER, FirmwareUpgradeConfiguration.SwitchToBootloaderTimeout, FirmwareUpgradeConfiguration.SwitchToBootloaderTimeout);
                                    break; //Success
                                }
                                catch (Exception ex)
                                {
                                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Switch to bootloader exception: " + ex.Message);
                                    if (tryCounter >= FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount)
                                    {
                                        throw new System.Exception("Switch to bootloader exception: " + ex.Message);
                                    }
                                }
                            }
                        }
                    }


                    // This connect stage has no skip flag and runs on every pass.
                    // SwitchToBootloaderEnable picks the ping: the bootloader ping when set,
                    // otherwise the application ping.
                    for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount; tryCounter++)
                    {
                        try
                        {
                            NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.CONNECTING, PERECENTAGE_COMPLETE_START, "", startTime, FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount, tryCounter));
                            if (FirmwareUpgradeConfiguration.SwitchToBootloaderEnable)
                            {
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_BOOTLOADER_PING);
                                // NULL as acknowledge code makes WaitForResponse wait only for the
                                // result frame, within the ping timeout.
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_BOOTLOADER_PING, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.ConnectToDevicePingTimeout);
                            }
                            else
                            {
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_APPLICATION_PING);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_APPLICATION_PING, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.ConnectToDevicePingTimeout);
                            }

                            break; //Success
                        }
                        catch (Exception ex)
                        {
                            OnDebugNewOutput(DebugOutputLevel.ERROR, "Bootloader connecting failed: " + ex.Message);
                            if (tryCounter >= FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount)
                            {
                                throw new System.Exception("Connect: " + ex.Message);
                            }
                        }
                    }



                    if (AdvancedProcessControl.DoStartCommand)
                    {
                        for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.StartRetryCount; tryCounter++)
                        {
                            try
                            {
                                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.STARTING, PERECENTAGE_COMPLETE_START, "", startTime, FirmwareUpgradeConfiguration.StartRetryCount, tryCounter));
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_START);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_START, BootloaderCommandCodes.BOOTLOAD_ACK_START, FirmwareUpgradeConfiguration.StartResultTimeout, FirmwareUpgradeConfiguration.StartAckTimeout);
                                // A negative result code from the device is final. Setting
                                // tryCounter to Int32.MaxValue makes the limit test in the catch
                                // block true, so the error is rethrown instead of retried.
                                // Timeouts and other exceptions are still retried.
                                if (response.resultCode < 0)
                                {
                                    tryCounter = (uint)System.Int32.MaxValue;
                                    throw new System.Exception("Error response (" + response.resultCode.ToString() + ")");
                                }
                                break; //Success
                            }
                            catch (Exception ex)
                            {
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Start exception: " + ex.Message);
                                if (tryCounter >= FirmwareUpgradeConfiguration.StartRetryCount)
                                {
                                    throw new System.Exception("Start: " + ex.Message);
                                }
                            }
                        }
                    }


                    if (AdvancedProcessControl.DoDataSending)
                    {
                        // One reusable buffer of BlockDataSize bytes. It is cleared before every
                        // block, so a short last block is padded with zeros.
                        byte[] blockDataSubBuffer = new byte[FirmwareUpgradeConfiguration.BlockDataSize];

                        foreach (var fileSection in inputFirmware.FileSections)
                        {
                            // i is the offset into the current section. It advances by the length
                            // actually copied, so blocks tile the section without gaps.
                            for (int i = 0; i < fileSection.SectionLength;)
                            {
                                UInt16 blockWriteLength;
                                UInt32 sectionAddress;

                                Array.Clear(blockDataSubBuffer, 0, blockDataSubBuffer.Length);
                                // Block lengths, e.g. a 600-byte section with BlockDataSize 252
                                // gives blocks of 252, 252 and 96. With FirstBlockDataSize 200 it
                                // gives 200, 252 and 148. The first-block size applies only at
                                // offset 0 and only when at least BlockDataSize bytes remain.
                                if ((fileSection.SectionLength - i) >= FirmwareUpgradeConfiguration.BlockDataSize)
                                {
                                    if ((FirmwareUpgradeConfiguration.FirstBlockDataSize != 0) && (i == 0))
                                    {
                                        blockWriteLength = FirmwareUpgradeConfiguration.FirstBlockDataSize;
                                    }
                                    else
                                    {
                                        blockWriteLength = FirmwareUpgradeConfiguration.BlockDataSize;
                                    }
                                }
                                else
                                {
                                    blockWriteLength = (UInt16)(fileSection.SectionLength - (UInt64)i);
                                }
                                // Device address of this block: section start plus the offset,
                                // taken before i is advanced.
                                sectionAddress = (UInt32)fileSection.SectionStartAddress + (uint)i;

                                Buffer.BlockCopy(fileSection.SectionData, i, blockDataSubBuffer, 0, blockWriteLength);
                                i = i + blockWriteLength;// increment i by size per packet

                                // Counts only file bytes, before any padding is added below, so
                                // progress ends exactly at the total size.
                                dataWriteCounter = dataWriteCounter + blockWriteLength; //Counter for uploaded data
                                // When smaller blocks are not allowed, the sent length is set back
                                // to BlockDataSize. The zero padding from the cleared buffer is
                                // then sent and covered by both CRCs.
                                if (!FirmwareUpgradeConfiguration.BlockDataAllowSmallerBlocks)
                                {
                                    blockWriteLength = FirmwareUpgradeConfiguration.BlockDataSize;
                                }
                                // Both CRCs use the same arguments and cover the sent length,
                                // padding included. The data CRC carries its value from block to
                                // block, while the block CRC restarts from 0xFFFF.
                                CommulatedBlockCRC = DataIntegrity.Calculate16BitCRC(0xFFFF, (UInt16)0x1021, blockDataSubBuffer, blockWriteLength);
                                CommulatedDataCRC = DataIntegrity.Calculate16BitCRC(CommulatedDataCRC, (UInt16)0x1021, blockDataSubBuffer, blockWriteLength);

                                for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.BlockDataRetryCount; tryCounter++)
                                {
                                    try
                                    {
                                        // Maps bytes written onto 6..80 percent: 300 of 600 bytes
                                        // gives 0.5 * 74 + 6 = 43.
                                        double percentage = (double)dataWriteCounter / (double)dataTotalCounter;
                                        int doubleToInt = (int)(((PERECENTAGE_COMPLETE_UPLOAD_COMPLETE - PERECENTAGE_COMPLETE_UPLOAD_START) * percentage) + PERECENTAGE_COMPLETE_UPLOAD_START);
                                        NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.UPLOADING_DATA, doubleToInt, "", startTime, FirmwareUpgradeConfiguration.BlockDataRetryCount, tryCounter, dataTotalCounter, dataWriteCounter));
                                        // Segmented mode splits the block into small frames
                                        // through SendSegmentedBlock; otherwise SendBlock sends
                                        // one frame. The queue is not cleared here. Instead, the
                                        // reply is tied to this block by requiring its payload to
                                        // start with the four address bytes.
                                        if (FirmwareUpgradeConfiguration.BlockDataUseSegmentedBlocks)
                                        {
                                            SendSegmentedBlock(sectionAddress, blockWriteLength, CommulatedBlockCRC, blockDataSubBuffer);
                                            response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_SEGMENTED_BLOCK_DATA, BootloaderCommandCodes.BOOTLOAD_ACK_SEGMENTED_BLOCK_DATA, FirmwareUpgradeConfiguration.BlockDataResultTimeout, FirmwareUpgradeConfiguration.BlockDataAckTimeout, BitConverter.GetBytes(sectionAddress));
                                        }
                                        else
                                        {
                                            SendBlock(sectionAddress, blockWriteLength, CommulatedBlockCRC, blockDataSubBuffer);
                                            response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_BLOCK_DATA, BootloaderCommandCodes.BOOTLOAD_ACK_BLOCK_DATA, FirmwareUpgradeConfiguration.BlockDataResultTimeout, FirmwareUpgradeConfiguration.BlockDataAckTimeout, BitConverter.GetBytes(sectionAddress));
                                        }
                                        // Unlike Start, a negative block result is retried up to
                                        // BlockDataRetryCount times. The CRCs were computed before
                                        // this loop, so each retry resends identical bytes and
                                        // CRC.
                                        if (response.resultCode < 0)
                                        {
                                            throw new System.Exception("Error response (" + response.resultCode.ToString() + ")");
                                        }
                                        break; //Success
                                    }
                                    catch (Exception ex)
                                    {
                                        OnDebugNewOutput(DebugOutputLevel.ERROR, "Data exception: " + ex.Message);
                                        if (tryCounter >= FirmwareUpgradeConfiguration.BlockDataRetryCount)
                                        {
                                            throw new Exception("Upload: " + ex.Message + " on address: 0x" + (i - blockWriteLength).ToString("X8"));
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (AdvancedProcessControl.DoVerify)
                    {
                        // Verify payload of six bytes: bytes 0-1 hold the running data CRC and
                        // bytes 2-5 the total size from GetStorageSize, both in BitConverter's
                        // byte order.
                        byte[] commandPayload = new byte[6];

                        Array.Copy(BitConverter.GetBytes(CommulatedDataCRC), 0, commandPayload, 0, 2);
                        Array.Copy(BitConverter.GetBytes(inputFirmware.GetStorageSize()), 0, commandPayload, 2, 4);

                        for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.VerifyDataRetryCount; tryCounter++)
                        {
                            try
                            {
                                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.VERIFIYING_DATA_ON_TARGET, PERECENTAGE_COMPLETE_VERIFY_START, "", startTime, FirmwareUpgradeConfiguration.VerifyDataRetryCount, tryCounter));

                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_VERIFY_IMAGE, commandPayload);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_VERIFY_IMAGE, BootloaderCommandCodes.BOOTLOAD_ACK_VERIFY_IMAGE, FirmwareUpgradeConfiguration.VerifyDataResultTimeout, FirmwareUpgradeConfiguration.VerifyDataAckTimeout);
                                // A negative result ends verify at once. The exception is
                                // ERRORRESPONSE_VERIFY_READ_ERROR, which leaves tryCounter
                                // unchanged and so is retried like a timeout.
                                if (response.resultCode < 0)
                                {
                                    if (response.resultCode != ERRORRESPONSE_VERIFY_READ_ERROR)
                                    {
                                        tryCounter = (uint)System.Int32.MaxValue;
                                    }
                                    throw new System.Exception("Error response (" + response.resultCode.ToString() + ")");
                                }
                                break; //Success
                            }
                            catch (Exception ex)
                            {
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Verify exception: " + ex.Message);
                                if (tryCounter >= FirmwareUpgradeConfiguration.VerifyDataRetryCount)
                                {
                                    throw new System.Exception("Verify: " + ex.Message);
                                }
                            }
                        }
                    }


                    // Runs only when both the configuration and the per-run flag allow it;
                    // otherwise the pass goes straight to COMPLETED.
                    if (FirmwareUpgradeConfiguration.UpgradeCommandEnable && AdvancedProcessControl.DoBootload)
                    {
                        // Upper bound in milliseconds for tolerated connection loss; with defaults
                        // it is 3 * 3000 + 30 * 3000 = 99000. The ping share is added only when
                        // post-upgrade pinging is enabled.
                        uint maximumTimeForUpgrade = FirmwareUpgradeConfiguration.UpgradeCommandRetryCount * FirmwareUpgradeConfiguration.UpgradeCommandResultTimeout + (FirmwareUpgradeConfiguration.UpgradeCommandPingUntilOnlineEnable ? FirmwareUpgradeConfiguration.UpgradeCommandResultPingRetryCount * FirmwareUpgradeConfiguration.UpgradeCommandResultPingTimeout : 0);
                        // Takes effect only when UpgradeCommandAllowConnectionFailures is set,
                        // which is false by default.
                        SetAllowingConnectionFailuresDuringUpgrade(true, maximumTimeForUpgrade);
                        for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.UpgradeCommandRetryCount; tryCounter++)
                        {
                            try
                            {
                                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.BOOTLOADING, PERECENTAGE_COMPLETE_BOOTLOAD_START, "", startTime, FirmwareUpgradeConfiguration.UpgradeCommandRetryCount, tryCounter));
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_UPGRADE);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_UPGRADE, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.UpgradeCommandResultTimeout);
                                // Only a result code of exactly 0 counts as success. Any other
                                // value, positive or negative, ends the retries through the
                                // Int32.MaxValue setting below.
                                if (response.resultCode == 0)
                                {
                                    if (FirmwareUpgradeConfiguration.UpgradeCommandPingUntilOnlineEnable)
                                    {
                                        // retryMinute counts post-upgrade pings, inclusive like
                                        // the other loops, so there are 31 by default. Running out
                                        // of pings throws into the outer catch, which resends the
                                        // upgrade command if upgrade attempts remain.
                                        for (retryMinute = 0; retryMinute <= FirmwareUpgradeConfiguration.UpgradeCommandResultPingRetryCount; retryMinute++)
                                        {
                                            try
                                            {
                                                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.BOOTLOADING, PERECENTAGE_COMPLETE_BOOTLOAD_IN_PROGRESS, "", startTime, FirmwareUpgradeConfiguration.UpgradeCommandResultPingRetryCount, tryCounter));
                                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_APPLICATION_PING);
                                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_APPLICATION_PING, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.UpgradeCommandResultPingTimeout);
                                                break; 
                                            }
                                            catch (Exception ex)
                                            {
                                                OnDebugNewOutput(DebugOutputLevel.INFO, "Upgrade confirmation exception: " + ex.Message);
                                                if (retryMinute >= FirmwareUpgradeConfiguration.UpgradeCommandResultPingRetryCount)
                                                {
                                                    throw new System.Exception("Upgrade: " + ex.Message);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    tryCounter = (uint)System.Int32.MaxValue;
                                    throw new System.Exception("Upgrade command failed: " + response.resultCode.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Upgrade exception: " + ex.Message);
                                if (tryCounter >= FirmwareUpgradeConfiguration.UpgradeCommandRetryCount)
                                {
                                    throw new System.Exception("Upgrade: " + ex.Message);
                                }
                            }
                        }
                        // Switches the allowance off after the upgrade loop; the call below
                        // repeats this for passes that skip the upgrade. Both calls do nothing
                        // unless the configuration flag is set.
                        SetAllowingConnectionFailuresDuringUpgrade(false);
                    }


                    SetAllowingConnectionFailuresDuringUpgrade(false);
                    // COMPLETED at 100 percent ends one pass. With RepeatProcess set, the loop
                    // starts the next pass at once, beginning again with opening the file.
                    NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.COMPLETED, PERECENTAGE_COMPLETE_BOOTLOAD_COMPLETE, "", startTime));
                    AdvancedProcessControl.CurrentProcessRepetition++;
                }

            }
            catch (ThreadAbortException)
            {
                // Reached when Abort stops the thread; reports ERROR at -1 percent with a fixed
                // message.
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Firmware update aborted");
                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.ERROR, PERECENTAGE_COMPLETE_ERROR, "Upgrade aborted"));
            }
            catch (Exception ex)
            {
                // The exception that ends a stage lands here. Its message, already prefixed with
                // the stage name, becomes the status message.
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Fatal exception: " + ex.Message);
                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.ERROR, PERECENTAGE_COMPLETE_ERROR, ex.Message));
            }
        }

        /// <summary>
        /// Worker for StartFirmwareReadback; data is the output path. It shares the switch and
        /// connect stages with the upload worker, then reads ReadbackMaximumSize bytes from
        /// ReadbackStartAddress into the file.
        /// </summary>
        private void DoFirmwareReadbackThread(object data)
        {
            FileStream fileStream = null;
            uint tryCounter;
            uint dataTotalCounter;
            string filePath = (string)data;
            BootloadCommandResponse response;

            try
            {
                AdvancedProcessControl.CurrentProcessRepetition = 0;
                while (AdvancedProcessControl.CurrentProcessRepetition == 0 || AdvancedProcessControl.RepeatProcess)
                {
                    tryCounter = 0;
                    dataTotalCounter = 0;
                    DateTime startTime = DateTime.Now;

                    // FileMode.Create makes a new file or truncates an existing one. Position
                    // therefore starts at 0 and serves both as the byte count read and as the
                    // address offset.
                    fileStream = new FileStream(filePath, FileMode.Create);

                    // The loop below ends only when the file holds this many bytes; the default
                    // 65536 bytes in 256-byte blocks means 256 requests.
                    dataTotalCounter = FirmwareUpgradeConfiguration.ReadbackMaximumSize;


                    if (AdvancedProcessControl.DoSwitchToBootloaderCommand)
                    {
                        if (FirmwareUpgradeConfiguration.SwitchToBootloaderEnable)
                        {
                            for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount; tryCounter++)
                            {
                                try
                                {
                                    NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.SWITCH_TO_BOOTLOADER, PERECENTAGE_COMPLETE_SWITCH_TO_BOOTLOADER, "", startTime, FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount, tryCounter));
                                    ClearResponseBuffer();
                                    SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_SWITCH_TO_BOOTLOADER);
                                    response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_SWITCH_TO_BOOTLOADER, BootloaderCommandCodes.BOOTLOAD_ACK_SWITCH_TO_BOOTLOADER, FirmwareUpgradeConfiguration.SwitchToBootloaderTimeout, FirmwareUpgradeConfiguration.SwitchToBootloaderTimeout);
                                    break; //Success
                                }
                                catch (Exception ex)
                                {
                                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Switch to bootloader exception: " + ex.Message);
                                    if (tryCounter >= FirmwareUpgradeConfiguration.SwitchToBootloaderRetryCount)
                                    {
                                        throw new System.Exception("Switch to bootloader exception: " + ex.Message);
                                    }
                                }
                            }
                        }
                    }


                    for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount; tryCounter++)
                    {
                        try
                        {
                            NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.CONNECTING, PERECENTAGE_COMPLETE_START, "", startTime, FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount, tryCounter));
                            if (FirmwareUpgradeConfiguration.SwitchToBootloaderEnable)
                            {
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_BOOTLOADER_PING);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_BOOTLOADER_PING, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.ConnectToDevicePingTimeout);
                            }
                            else
                            {
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_APPLICATION_PING);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_APPLICATION_PING, BootloaderCommandCodes.NULL, FirmwareUpgradeConfiguration.ConnectToDevicePingTimeout);
                            }

                            break; //Success
                        }
                        catch (Exception ex)
                        {
                            OnDebugNewOutput(DebugOutputLevel.ERROR, "Readback connecting failed: " + ex.Message);
                            if (tryCounter >= FirmwareUpgradeConfiguration.ConnectToDevicePingRetryCount)
                            {
                                throw new System.Exception("Connect: " + ex.Message);
                            }
                        }
                    }


                    // Position advances only by the data bytes actually written. If a reply is
                    // short, the next request starts where that reply ended.
                    while (fileStream.Position < dataTotalCounter)
                    {
                        UInt16 readbackBlockSize;
                        // The last block is trimmed: a 1000-byte target with 256-byte blocks gives
                        // requests of 256, 256, 256 and 232.
                        if (dataTotalCounter - fileStream.Position >= FirmwareUpgradeConfiguration.ReadbackBlockSize)
                        {
                            readbackBlockSize = (UInt16)FirmwareUpgradeConfiguration.ReadbackBlockSize;
                        }
                        else
                        {
                            readbackBlockSize = (UInt16)(dataTotalCounter - fileStream.Position);
                        }
                        // Device address is ReadbackStartAddress plus the bytes already stored.
                        UInt32 sectionAddress = (UInt32)fileStream.Position + FirmwareUpgradeConfiguration.ReadbackStartAddress;

                        for (tryCounter = 0; tryCounter <= FirmwareUpgradeConfiguration.BlockDataRetryCount; tryCounter++)
                        {
                            try
                            {
                                // Uses the same 6..80 percent mapping as the upload, based on
                                // bytes already stored.
                                double percentage = (double)fileStream.Position / (double)dataTotalCounter;
                                int doubleToInt = (int)(((PERECENTAGE_COMPLETE_UPLOAD_COMPLETE - PERECENTAGE_COMPLETE_UPLOAD_START) * percentage) + PERECENTAGE_COMPLETE_UPLOAD_START);
                                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.READING_DATA, doubleToInt, "", startTime, FirmwareUpgradeConfiguration.BlockDataRetryCount, tryCounter, dataTotalCounter, (uint)fileStream.Position));
                                // Read request payload: bytes 0-3 hold the address and bytes 4-5
                                // the requested length, in BitConverter's byte order.
                                byte[] commandPayload = new byte[6];
                                Array.Copy(BitConverter.GetBytes(sectionAddress), 0, commandPayload, 0, 4);
                                Array.Copy(BitConverter.GetBytes(readbackBlockSize), 0, commandPayload, 4, 2);
                                ClearResponseBuffer();
                                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_READ_IMAGE, commandPayload);
                                response = WaitForResponse(BootloaderCommandCodes.BOOTLOAD_RESULT_READ_IMAGE, BootloaderCommandCodes.BOOTLOAD_ACK_READ_IMAGE, FirmwareUpgradeConfiguration.BlockDataResultTimeout, FirmwareUpgradeConfiguration.BlockDataAckTimeout, BitConverter.GetBytes(sectionAddress));
                                if (response.resultCode < 0)
                                {
                                    throw new System.Exception("Readback: error response (" + response.resultCode.ToString() + ")");
                                }
                                // customData layout: bytes 0-3 echo the address, already checked
                                // by WaitForResponse; bytes 4-5 hold the CRC; data starts at byte
                                // 6. A reply with fewer than six customData bytes throws here and
                                // is retried.
                                UInt16 receivedCRC = BitConverter.ToUInt16(response.customData, 4);
                                // Computed with seed 0xFFFF over customData.Length - 6 bytes
                                // starting at index 6, the data part only.
                                UInt16 calculatedCRC = DataIntegrity.Calculate16BitCRC(0xFFFF, (UInt16)0x1021, response.customData, (uint)response.customData.Length - 6, 6);
                                if (calculatedCRC != receivedCRC)
                                {
                                    throw new System.Exception("Readback CRC fail (Received: " + receivedCRC.ToString("X4") + " Calculated: " + calculatedCRC.ToString("X4") + ")");
                                }
                                // A reply with no data bytes passes the CRC check but writes
                                // nothing, so Position stays where it was.
                                if (response.customData.Length - 6 > 0)
                                {
                                    fileStream.Write(response.customData, 6, response.customData.Length - 6);
                                }
                                break; //Success
                            }
                            catch (Exception ex)
                            {
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Readback data exception: " + ex.Message);
                                if (tryCounter >= FirmwareUpgradeConfiguration.BlockDataRetryCount)
                                {
                                    throw new Exception("Readback: " + ex.Message + " 0x" + fileStream.Position.ToString("X8"));
                                }
                            }
                        }
                    }
                    // Completion is reported before the file is closed, and errors from closing
                    // are ignored.
                    NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.COMPLETED, PERECENTAGE_COMPLETE_BOOTLOAD_COMPLETE, "", startTime));
                    try
                    {
                        fileStream.Close();
                    }
                    catch
                    {

                    }
                    AdvancedProcessControl.CurrentProcessRepetition++;
                }

            }
            catch (ThreadAbortException)
            {
                // Unlike the upload worker, no status is sent from this handler; only the file is
                // closed and the abort logged.
                fileStream.Close();
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Firmware readback aborted");
            }
            catch (Exception ex)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Firmware readback fatal exception: " + ex.Message);
                NewStatus(new FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS.ERROR, PERECENTAGE_COMPLETE_ERROR, ex.Message));
            }
            // Runs on every exit path. Closing an already closed FileStream has no effect, and a
            // null stream left by a failed file creation throws inside this try and is ignored.
            try
            {
                fileStream.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sends one block as several frames under the same command code, told apart by their first
        /// payload byte. 0 opens the block with address and length, 1..253 carry data, and 0xFF
        /// closes it with CRC and address. No reply is awaited between frames; the caller waits
        /// once afterwards.
        /// </summary>
        private void SendSegmentedBlock(UInt32 startAddress, UInt16 length, UInt16 dataCRC, byte[] blockData)
        {
            int commanded = 0;
            int commandLength = 0;

            OnDebugNewOutput(DebugOutputLevel.INFO, "SendSegmentedBlock - Addr: 0x" + startAddress.ToString("X8") + " Len:" + length.ToString());

            // Opening frame: byte 0 stays 0, bytes 1-4 hold the address and bytes 5-6 the length.
            byte[] initCommand = new byte[7];
            Array.Copy(BitConverter.GetBytes(startAddress), 0, initCommand, 1, 4);
            Array.Copy(BitConverter.GetBytes(length), 0, initCommand, 5, 2);
            SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_SEGMENTED_BLOCK_DATA, initCommand);

            //If not enough data left send the rest and stop
            //If more is available send a fixed large number of segments and catch segments left - Faster execution for full blocks
            for (byte i = 1; i < 254; i++)
            {
                // Stops once length bytes have been sent; e.g. 252 bytes at 6 per segment take 42
                // segments, numbered 1 to 42. At most 253 segments fit, so one block can carry up
                // to 253 times BlockDataBytesPerSegment bytes.
                if (length <= commanded)
                {
                    break;
                }
                if ((length - commanded) < FirmwareUpgradeConfiguration.BlockDataBytesPerSegment)
                {
                    commandLength = length - commanded;
                }
                else
                {
                    commandLength = FirmwareUpgradeConfiguration.BlockDataBytesPerSegment;
                }
                // Each segment frame is its index byte followed by up to BlockDataBytesPerSegment
                // data bytes; the last one may be shorter.
                byte[] segmentCommand = new byte[commandLength + 1];
                segmentCommand[0] = i;
                Array.Copy(blockData, commanded, segmentCommand, 1, commandLength);
                commanded = commanded + commandLength;
                SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_SEGMENTED_BLOCK_DATA, segmentCommand);
            }

            // Closing frame: byte 0 is 0xFF, bytes 1-2 hold the block CRC and bytes 3-6 the
            // address.
            byte[] finishCommand = new byte[7];
            finishCommand[0] = 0xFF;

            Array.Copy(BitConverter.GetBytes(dataCRC), 0, finishCommand, 1, 2);
            Array.Copy(BitConverter.GetBytes(startAddress), 0, finishCommand, 3, 4);

            SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_SEGMENTED_BLOCK_DATA, finishCommand);
        }

        /// <summary>
        /// Sends the whole block in one frame: CRC at bytes 0-1, address at bytes 2-5, then length
        /// data bytes. The payload is therefore length + 6 bytes.
        /// </summary>
        private void SendBlock(UInt32 startAddress, UInt16 length, UInt16 dataCRC, byte[] blockData)
        {
            OnDebugNewOutput(DebugOutputLevel.INFO, "SendBlock - Addr: 0x" + startAddress.ToString("X8") + " Len:" + length.ToString());

            byte[] payloadData = new byte[(length + 6)];
            Array.Copy(BitConverter.GetBytes(dataCRC), 0, payloadData, 0, 2);
            Array.Copy(BitConverter.GetBytes(startAddress), 0, payloadData, 2, 4);
            Array.Copy(blockData, 0, payloadData, 6, length);

            SendBootloaderCommand(BootloaderCommandCodes.BOOTLOAD_CMD_BLOCK_DATA, payloadData);
        }

        /// <summary>
        /// Each value is the first byte of a frame. Commands come as CMD, ACK and RESULT triples,
        /// while the two pings have no ACK. NULL tells WaitForResponse that no acknowledge is
        /// expected.
        /// </summary>
        enum BootloaderCommandCodes
        {
            NULL = 0x00,
            BOOTLOAD_CMD_START = 0xB0,
            BOOTLOAD_ACK_START = 0xB1,
            BOOTLOAD_RESULT_START = 0xB2,
            BOOTLOAD_CMD_SEGMENTED_BLOCK_DATA = 0xB3,
            BOOTLOAD_ACK_SEGMENTED_BLOCK_DATA = 0xB4,
            BOOTLOAD_RESULT_SEGMENTED_BLOCK_DATA = 0xB5,
            BOOTLOAD_CMD_VERIFY_IMAGE = 0xB6,
            BOOTLOAD_ACK_VERIFY_IMAGE = 0xB7,
            BOOTLOAD_RESULT_VERIFY_IMAGE = 0xB8,
            BOOTLOAD_CMD_UPGRADE = 0xB9,
            BOOTLOAD_ACK_UPGRADE = 0xBA,
            BOOTLOAD_RESULT_UPGRADE = 0xBB,
            BOOTLOAD_CMD_READ_IMAGE = 0xBC,
            BOOTLOAD_ACK_READ_IMAGE = 0xBD,
            BOOTLOAD_RESULT_READ_IMAGE = 0xBE,
            BOOTLOAD_CMD_SWITCH_TO_BOOTLOADER = 0xBF,
            BOOTLOAD_ACK_SWITCH_TO_BOOTLOADER = 0xE0,
            BOOTLOAD_RESULT_SWITCH_TO_BOOTLOADER = 0xE1,
            BOOTLOAD_CMD_BLOCK_DATA = 0xE2,
            BOOTLOAD_ACK_BLOCK_DATA = 0xE3,
            BOOTLOAD_RESULT_BLOCK_DATA = 0xE4,
            BOOTLOAD_CMD_BOOTLOADER_PING = 0xEC,
            BOOTLOAD_RESULT_BOOTLOADER_PING = 0xED,
            BOOTLOAD_CMD_APPLICATION_PING = 0xEE,
            BOOTLOAD_RESULT_APPLICATION_PING = 0xEF,
        }

        private class BootloadCommandResponse
        {
            /// <summary>
            /// Frame layout: byte 0 is the command code, bytes 1-2 a signed result code, bytes 3
            /// onward customData. An empty array throws. One or two bytes give Int16.MinValue,
            /// which callers read as an error. Exactly three bytes leave customData null. E.g.
            /// [code, 0, 0, x] gives result 0 and customData [x].
            /// </summary>
            public static BootloadCommandResponse fromByteArray(byte[] dataArray)
            {
                if (dataArray.Length < 1)
                {
                    throw new System.Exception("Invalid response length");
                }
                BootloadCommandResponse response = new BootloadCommandResponse();
                // Byte values outside the enum are cast as they are; they never match an expected
                // code in WaitForResponse, so such frames are discarded there.
                response.commandCode = (BootloaderCommandCodes)dataArray[0];
                if (dataArray.Length >= 3)
                {
                    response.resultCode = BitConverter.ToInt16(dataArray, 1);
                }
                else
                {
                    response.resultCode = Int16.MinValue;
                }
                if (dataArray.Length > 3)
                {
                    response.customData = new byte[dataArray.Length - 3];
                    Buffer.BlockCopy(dataArray, 3, response.customData, 0, dataArray.Length - 3);
                }
                else
                {
                    response.customData = null;
                }
                return response;
            }
            internal BootloaderCommandCodes commandCode;
            internal Int16 resultCode;
            internal byte[] customData;
        }

        /// <summary>
        /// Stages reported through FirmwareUpgradeStatus. Only the readback worker uses
        /// READING_DATA. IDLE, ERROR and COMPLETED are the states isActive treats as not running.
        /// </summary>
        public enum FIRMWARE_UPGRADE_STATUS
        {
            IDLE,
            OPENING_FIRMARE_FILE,
            SWITCH_TO_BOOTLOADER,
            CONNECTING,
            STARTING,
            UPLOADING_DATA,
            READING_DATA,
            VERIFIYING_DATA_ON_TARGET,
            BOOTLOADING,
            COMPLETED,
            ERROR
        }

        /// <summary>
        /// Snapshot of one progress report; NewStatus receives a new instance for every change, not
        /// an updated one.
        /// </summary>
        public class FirmwareUpgradeStatus
        {
            public FIRMWARE_UPGRADE_STATUS State;
            public int PercentageComplete;
            public string StatusMessage;
            public uint TryNumber;
            public uint MaximumTries;
            public uint BytesTransferred;
            public uint TotalBytes;
            public TimeSpan Duration;


            /// <summary>
            /// Duration is measured at construction as now minus startTime. Without a start time it
            /// is zero, and ToString then leaves the duration out.
            /// </summary>
            public FirmwareUpgradeStatus(FIRMWARE_UPGRADE_STATUS State, int PercentageComplete, string StatusMessage = "", DateTime? startTime = null, uint MaximumTries = 0, uint TryNumber = 0, uint TotalBytes = 0, uint BytesTransferred = 0)
            {
                this.State = State;
                this.PercentageComplete = PercentageComplete;
                this.StatusMessage = StatusMessage;
                this.TryNumber = TryNumber;
                this.MaximumTries = MaximumTries;
                this.BytesTransferred = BytesTransferred;
                this.TotalBytes = TotalBytes;
                if (startTime != null)
                {
                    this.Duration = DateTime.Now - (DateTime)startTime;
                }
                else
                {
                    this.Duration = new TimeSpan();
                }
            }
            /// <summary>
            /// E.g. "43% Completed - State: UPLOADING_DATA ... RetryCounter: 0/3 BytesTransferred:
            /// 300/600". MaximumTries holds the retry count, so the final attempt shows 3/3.
            /// </summary>
            public override string ToString()
            {
                return PercentageComplete.ToString() + "% Completed - State: " + State.ToString() + " StatusMessage: \"" + StatusMessage + "\"" + ((Duration != new TimeSpan(0)) ? (" Duration: " + Duration.ToString()) : "") + " RetryCounter: " + TryNumber.ToString() + "/" + MaximumTries.ToString() + " BytesTransferred: " + BytesTransferred.ToString() + "/" + TotalBytes.ToString();
            }
        }

        /// <summary>
        /// Settings carry System.ComponentModel Category and Description attributes for grouping in
        /// property editors. Timeouts are in milliseconds, and each retry count allows up to count
        /// + 1 attempts.
        /// </summary>
        public class FirmwareUpgradeConfig
        {
            [Category("1 - Switch to bootloader"), Description("The send switch to bootloader command")]
            public bool SwitchToBootloaderEnable { get; set; }
            /// <summary>
            /// Used both as the acknowledge timeout and as the result timeout of the switch
            /// command.
            /// </summary>
            [Category("1 - Switch to bootloader"), Description("The switch to bootloader timeout (Also used for acknowledge)")]
            public uint SwitchToBootloaderTimeout { get; set; } = 10000; //ms
            [Category("1 - Switch to bootloader"), Description("Number of retries to switch to bootloader")]
            public uint SwitchToBootloaderRetryCount { get; set; } = 30;

            [Category("2 - Connect ping"), Description("Connect to device ping timeout")]
            public uint ConnectToDevicePingTimeout { get; set; } = 3000; //ms
            [Category("2 - Connect ping"), Description("Connect to device maximum pings (Number of failed pings to declare not connected")]
            public uint ConnectToDevicePingRetryCount { get; set; } = 30;

            [Category("3 - Start"), Description("Start command received acknowledge")]
            public uint StartAckTimeout { get; set; } = 3000; //ms
            [Category("3 - Start"), Description("Result of start command (usually includes flash erase, so it can take a long time")]
            public uint StartResultTimeout { get; set; } = 60000; //ms
            [Category("3 - Start"), Description("Maximum number of retries for Start command")]
            public uint StartRetryCount { get; set; } = 3;

            /// <summary>
            /// Also sets the size of the upload buffer, which every block is copied into.
            /// </summary>
            [Category("4 - Data"), Description("The datablock size")]
            public UInt16 BlockDataSize { get; set; } = 252; //bytes
            /// <summary>
            /// 0, the default, turns the special first block off. Any other value replaces
            /// BlockDataSize for the first block of each section that has at least BlockDataSize
            /// bytes.
            /// </summary>
            [Category("4 - Data"), Description("The first datablock size (Set if you want to have an different size than normal block size), Use this to align to flash page borders")]
            public UInt16 FirstBlockDataSize { get; set; } //bytes
            /// <summary>
            /// Data bytes per segment frame in segmented mode. With 252-byte blocks and 6 bytes per
            /// segment, a block takes 42 data frames plus an opening and a closing frame.
            /// </summary>
            [Category("4 - Data"), Description("The datablock segment size (Number of databytes send in one message)")]
            public UInt16 BlockDataBytesPerSegment { get; set; } = 6; //bytes
            /// <summary>
            /// When false, every block is sent padded to BlockDataSize.
            /// </summary>
            [Category("4 - Data"), Description("Allow smaller datablocks")]
            public bool BlockDataAllowSmallerBlocks { get; set; } = true;
            [Category("4 - Data"), Description("Block data command received acknowledge")]
            public uint BlockDataAckTimeout { get; set; } = 3000; //ms
            [Category("4 - Data"), Description("Block data result (contains flash programming cycle, can take longer time)")]
            public uint BlockDataResultTimeout { get; set; } = 10000; //ms
            [Category("4 - Data"), Description("Maximum number of retries for block data")]
            public uint BlockDataRetryCount { get; set; } = 3;
            [Category("4 - Data"), Description("Use segmented blocks or send as one piece")]
            public bool BlockDataUseSegmentedBlocks { get; set; } = true;

            [Category("5 - Verify"), Description("Verify data command received acknowledge")]
            public uint VerifyDataAckTimeout { get; set; } = 3000; //ms
            [Category("5 - Verify"), Description("Verify data result (read all flash and calculate CRC, can take long time)")]
            public uint VerifyDataResultTimeout { get; set; } = 60000; //ms
            [Category("5 - Verify"), Description("Maximum number of retries for verify data")]
            public uint VerifyDataRetryCount { get; set; } = 3;

            [Category("6 - Upgrade"), Description("Upgrade command (Reboot) enabling")]
            public bool UpgradeCommandEnable { get; set; } = true;
            /// <summary>
            /// Gates SetAllowingConnectionFailuresDuringUpgrade; while false, both the enabling and
            /// the disabling calls do nothing.
            /// </summary>
            [Category("6 - Upgrade"), Description("Allow connection failures during upgrade command")]
            public bool UpgradeCommandAllowConnectionFailures { get; set; } = false;
            /// <summary>
            /// Applies only to the upgrade result frame, since the upgrade command waits for no
            /// acknowledge.
            /// </summary>
            [Category("6 - Upgrade"), Description("Upgrade command received acknowledge")]
            public uint UpgradeCommandResultTimeout { get; set; } = 3000; //ms
            [Category("6 - Upgrade"), Description("Maximum number of retries for upgrade command")]
            public uint UpgradeCommandRetryCount { get; set; } = 3;

            [Category("7 - Post Upgrade ping"), Description("Enable pinging application to see if it is online again after upgrade")]
            public bool UpgradeCommandPingUntilOnlineEnable { get; set; } = true;
            [Category("7 - Post Upgrade ping"), Description("Upgrade command result (Time to respond to ping)")]
            public uint UpgradeCommandResultPingTimeout { get; set; } = 3000; //ms
            [Category("7 - Post Upgrade ping"), Description("Upgrade command result maximum pings (Number of failed pings to declare faulty upgrade)")]
            public uint UpgradeCommandResultPingRetryCount { get; set; } = 30;

            /// <summary>
            /// Readback keeps requesting blocks until the file holds at least this many bytes.
            /// </summary>
            [Category("99 - Readback"), Description("Maximum readback size (maximum application size)")]
            public uint ReadbackMaximumSize { get; set; } = 65536; //bytes
            [Category("99 - Readback"), Description("Readback start address")]
            public uint ReadbackStartAddress { get; set; } = 0;
            [Category("99 - Readback"), Description("Maximum readback block size")]
            public uint ReadbackBlockSize { get; set; } = 256; //bytes

            /// <summary>
            /// Filter string in the "description|pattern" form used by file dialogs.
            /// </summary>
            [Category("0 - File type"), Description("Set a (custom) filter for the file section (dialog)")]
            public string FileSelectionFilter { get; set; } = "Binary Firmware File|*.bin"; 
        }
        /// <summary>
        /// Per-run stage switches read by the workers. The connect ping and the readback transfer
        /// have no switch and run on every pass.
        /// </summary>
        public class AdvancedUpgradeProcessControl
        {
            /// <summary>
            /// RepeatProcess makes a worker start another full pass after each COMPLETED.
            /// CurrentProcessRepetition is reset to 0 when a worker starts and counts finished
            /// passes.
            /// </summary>
            public bool RepeatProcess = false;
            public uint CurrentProcessRepetition = 0;

            public bool DoSwitchToBootloaderCommand = true;
            public bool DoStartCommand = true;
            public bool DoDataSending = true;
            public bool DoVerify = true;
            public bool DoBootload = true;
        }

        /// <summary>
        /// Raised by NewStatus on the thread that reported the status, mostly the worker thread. UI
        /// handlers therefore need to marshal to their own thread.
        /// </summary>
        public delegate void FirmwareUpgradeStatusEvent(FirmwareUpgrade sender, FirmwareUpgradeStatus e);
        public event FirmwareUpgradeStatusEvent NewFirmwareUpgradeStatus;


        /// <summary>
        /// Runs on whatever thread delivers parameter values. Only byte[] values are queued, and
        /// frames that fromByteArray rejects are dropped silently. Frames that arrive while no run
        /// is active stay queued until the next ClearResponseBuffer.
        /// </summary>
        void _firmwareUpgradeParameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            if (e.newValue.GetType() == typeof(byte[]))
            {
                try
                {
                    OnDebugNewOutput(DebugOutputLevel.INFO, "FW Response: " + BitConverter.ToString((byte[])e.newValue));
                    _bootloaderResponseQueue.Add(BootloadCommandResponse.fromByteArray((byte[])e.newValue));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Drains replies left from earlier commands, so a late reply to a previous attempt cannot
        /// satisfy the next wait. Take does not block, because the count was checked first and only
        /// this thread removes items.
        /// </summary>
        private void ClearResponseBuffer()
        {
            while (_bootloaderResponseQueue.Count > 0)
            {
                _bootloaderResponseQueue.Take();
            }
        }

        /// <summary>
        /// Waits for a matching reply and returns it. It does not look at resultCode; callers do
        /// that. Frames that match neither expected code are dequeued and discarded.
        /// </summary>
        private BootloadCommandResponse WaitForResponse(BootloaderCommandCodes responseTypeResult, BootloaderCommandCodes responseTypeAcknowledge, uint resultTimeout, uint acknowledgeTimeout = 0, byte[] expectedResponsePayload = null)
        {
            DebugOutputLevel outputValue = DebugOutputLevel.INFO;
            OnDebugNewOutput(outputValue, "Waiting for " + ((acknowledgeTimeout > 0) ? ("Command acknowledge " + ((byte)responseTypeAcknowledge).ToString("X") + " (" + acknowledgeTimeout.ToString() + " ms) or ") : "") + "Command response " + ((byte)responseTypeResult).ToString("X") + " (" + resultTimeout.ToString() + "ms)" + ((expectedResponsePayload != null) ? ByteArrayToString(expectedResponsePayload, " ExpectedResponsePayload") : ""));

            DateTime startTime = DateTime.Now;
            bool acknowledgeReceived = false;
            BootloadCommandResponse response;
            while (true)
            {
                int timeout;

                // Two deadlines are measured from the same start: while an acknowledge is still
                // expected, the limit is acknowledgeTimeout, afterwards resultTimeout. E.g. ack
                // 3000 and result 10000 with the ack at 500 ms leaves 9500 ms for the result.
                if ((responseTypeAcknowledge != BootloaderCommandCodes.NULL) && (acknowledgeTimeout > 0) && !acknowledgeReceived)
                {
                    timeout = (int)acknowledgeTimeout - (int)((int)(DateTime.Now - startTime).TotalMilliseconds);
                    if (timeout < 0)
                    {
                        throw new System.TimeoutException("Command acknowledge timeout");
                    }
                }
                else
                {
                    timeout = (int)resultTimeout - (int)((int)(DateTime.Now - startTime).TotalMilliseconds);
                    if (timeout < 0)
                    {
                        throw new System.TimeoutException("Command response timeout");
                    }
                }
                // TryTake waits at most the remaining milliseconds; when none arrives it throws
                // the same timeout as the deadline check above.
                if (!_bootloaderResponseQueue.TryTake(out response, timeout))
                {
                    if ((responseTypeAcknowledge != BootloaderCommandCodes.NULL) && (acknowledgeTimeout > 0) && !acknowledgeReceived)
                    {
                        throw new System.TimeoutException("Command acknowledge timeout");
                    }
                    else
                    {
                        throw new System.TimeoutException("Command response timeout");
                    }
                }
                // An acknowledge is accepted once. With an expected payload, its customData must
                // begin with those bytes, e.g. the four address bytes of the block being sent;
                // otherwise it is logged and ignored.
                if ((responseTypeAcknowledge != BootloaderCommandCodes.NULL) && (acknowledgeTimeout > 0) && (responseTypeAcknowledge == response.commandCode) && !acknowledgeReceived)
                {
                    if (expectedResponsePayload != null)
                    {
                        if (response.customData != null && (expectedResponsePayload.Length <= response.customData.Length))
                        {
                            int i = 0;
                            for (i = 0; i < expectedResponsePayload.Length; i++)
                            {
                                if (expectedResponsePayload[i] != response.customData[i])
                                {
                                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Command acknowledge - Expected payload mismatch: " + ByteArrayToString(expectedResponsePayload, "ExpectedPayload") + " != " + ByteArrayToString(response.customData, "ReceivedPayload"));
                                    break;
                                }
                            }
                            // i reaches the payload length only when the comparison loop ran
                            // without hitting a mismatch break.
                            if (i == expectedResponsePayload.Length)
                            {
                                acknowledgeReceived = true;
                                OnDebugNewOutput(DebugOutputLevel.INFO, "Command acknowledge received: " + responseTypeAcknowledge.ToString() + ((response.customData != null) ? " with payload: " + BitConverter.ToString(response.customData) : ""));
                            }
                        }
                        else
                        {
                            OnDebugNewOutput(DebugOutputLevel.ERROR, "Command acknowledge - Expected payload not present: " + ByteArrayToString(expectedResponsePayload, "ExpectedPayload") + " != " + ByteArrayToString(response.customData, "ReceivedPayload"));
                        }

                    }
                    else
                    {
                        acknowledgeReceived = true;
                        OnDebugNewOutput(DebugOutputLevel.INFO, "Command acknowledge received: " + responseTypeAcknowledge.ToString());
                    }
                }
                // A result frame is accepted even if the acknowledge never came; that case is only
                // logged. With resultTimeout 0 no result is accepted and the wait ends in a
                // timeout.
                if (responseTypeResult != BootloaderCommandCodes.NULL)
                {
                    if (resultTimeout > 0)
                    {
                        if (responseTypeResult == response.commandCode)
                        {
                            if ((responseTypeAcknowledge != BootloaderCommandCodes.NULL) && (acknowledgeTimeout > 0) && !acknowledgeReceived)
                            {
                                OnDebugNewOutput(DebugOutputLevel.INFO, "Command response: " + responseTypeResult.ToString() + " received before command acknowledge: " + responseTypeAcknowledge.ToString());
                            }
                            // Without an expected payload the loop is left and the return below
                            // hands back the frame. With one, a matching frame returns directly
                            // and a mismatch keeps waiting.
                            if (expectedResponsePayload == null)
                            {
                                break;
                            }
                            else if (response.customData != null && (expectedResponsePayload.Length <= response.customData.Length))
                            {
                                int i = 0;
                                for (i = 0; i < expectedResponsePayload.Length; i++)
                                {
                                    if (expectedResponsePayload[i] != response.customData[i])
                                    {
                                        OnDebugNewOutput(DebugOutputLevel.ERROR, "Command response - Expected payload mismatch: " + ByteArrayToString(expectedResponsePayload, "ExpectedPayload") + " != " + ByteArrayToString(response.customData, "ReceivedPayload"));
                                        break;
                                    }
                                }
                                if (i == expectedResponsePayload.Length)
                                {
                                    OnDebugNewOutput(DebugOutputLevel.INFO, "Command response received: " + responseTypeResult.ToString() + ((response.customData != null) ? " with payload: " + BitConverter.ToString(response.customData) : ""));
                                    return response;
                                }
                            }
                            else
                            {
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Command response - Expected payload not present: " + ByteArrayToString(expectedResponsePayload, "ExpectedPayload") + " != " + ByteArrayToString(response.customData, "ReceivedPayload"));
                            }

                        }
                    }
                }
            }
            OnDebugNewOutput(DebugOutputLevel.INFO, "Command response received: " + responseTypeResult.ToString());
            return response;
        }

        /// <summary>
        /// A frame is one command byte followed by the optional payload, so a verify command
        /// becomes 7 bytes. It is passed to _firmwareUpgradeParameter.Read, the outgoing path in
        /// this class; replies arrive later through NewValueEvent.
        /// </summary>
        private void SendBootloaderCommand(BootloaderCommandCodes commandCode, byte[] commandPayload = null)
        {
            byte[] commandDataArray;
            if (commandPayload != null)
            {
                commandDataArray = new byte[commandPayload.Length + 1];
            }
            else
            {
                commandDataArray = new byte[1];
            }
            commandDataArray[0] = (byte)commandCode;
            // An empty payload array gives a one-byte frame, the same as null.
            if ((commandPayload != null) && (commandPayload.Length > 0))
            {
                Buffer.BlockCopy(commandPayload, 0, commandDataArray, 1, commandPayload.Length);
            }

            _firmwareUpgradeParameter.Read(commandDataArray);
            OnDebugNewOutput(DebugOutputLevel.INFO, "FW Command: " + commandDataArray[0].ToString("X2") + " Payload bytes: " + (commandDataArray.Length - 1).ToString());
        }

        /// <summary>
        /// Stores the status before raising the event, so GetStatus already returns it inside
        /// handlers. The event runs on the calling thread, so the worker waits until the handlers
        /// return.
        /// </summary>
        private void NewStatus(FirmwareUpgradeStatus newStatus)
        {
            this._firmwareUpgradeStatus = newStatus;
            OnDebugNewOutput(DebugOutputLevel.INFO, "New Status: " + newStatus.ToString());
            if (this.NewFirmwareUpgradeStatus != null)
            {
                this.NewFirmwareUpgradeStatus(this, this._firmwareUpgradeStatus);
            }
        }

        /// <summary>
        /// Does nothing unless UpgradeCommandAllowConnectionFailures is set. Only a
        /// UniversalDataInterface supports the call. Any other interface, or a failure while
        /// getting it, is logged as an error and the upgrade goes on. The millisecond timeout is
        /// cast to int.
        /// </summary>
        private void SetAllowingConnectionFailuresDuringUpgrade(bool enable, uint timeout = 0)
        {
            if (FirmwareUpgradeConfiguration.UpgradeCommandAllowConnectionFailures)
            {
                try
                {
                    var dataInterface = _firmwareUpgradeParameter.ParameterInterface.TransactionController.GetDataInterface();

                    if (typeof(MelroVel.DataInterface.UniversalDataInterface).IsAssignableFrom(dataInterface.GetType()))
                    {
                        ((MelroVel.DataInterface.UniversalDataInterface)dataInterface).IgnoreExpectedConnectionDisruptions(enable, (int)timeout);
                    }
                    else
                    {
                        throw new Exception("DataInterface does not support connection disruptancy recovery");
                    }
                }
                catch (Exception e)
                {
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Failed to set connection failure allowance: " + e.Message);
                }
            }
        }

    }
}
