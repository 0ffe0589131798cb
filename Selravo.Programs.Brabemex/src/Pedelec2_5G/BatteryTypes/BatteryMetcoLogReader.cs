/*
 * Reads charge log entries from a Metco BMS over the CAN parameter protocol by adding two
 * simulated read-only parameters to the battery: one for the log size and one for single entries.
 * Reading an entry sends a five-byte EEPROM read request and arms a timeout timer. The reply comes
 * back asynchronously through NewParameterValueReceived, which turns the page bits and page
 * address back into an entry index, stops the timer, and then either writes the entry parameter or
 * aborts the charge log operation. MetcoChargeInfo turns a five-byte entry into a date, two
 * voltages and a duration, using cycle-count parameters of the parent battery.
 */
using Selravo.DataTypes;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;
using System;
using System.Timers;
using static Selravo.DataTypes.StandardResultCode;
using Object = System.Object;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.BatteryTypes
{
    class BatteryMetcoLogReader
    {
        private const int BATTERY_LOG_SIZE = 300; // BMS supports up to 300 entries
        private const int BATTERY_LOG_START_ADDRESS = 5; // Data starts at address 5
        private const int BATTERY_LOG_ENTRY_SIZE = 5; // Every entry consists of 5 Bytes in the metco BMS

        private const int EEPROM_PAGE_SIZE = 256; // bytes
        /// <summary>
        /// A reply whose data byte 2 or 3 has this value is taken as an unwritten entry, which ends
        /// the reading.
        /// </summary>
        private const int EEPROM_ERASED_BYTE_VALUE = 255;

        private ParameterInterfaceController _parameterIntefaceController;
        private BatteryMetco _metcoBattery;

        private Pedelec _parentPedelec;

        /// <summary>
        /// Entry parameter whose value is written by the reply handler and whose status is set by
        /// the timeout handler.
        /// </summary>
        private SimulatedParameter _logEntryParameter;

        /// <summary>
        /// Restarted for each request; if no matching reply stops it before the interval passes,
        /// the entry parameter gets READ_TIMEOUT.
        /// </summary>
        private System.Timers.Timer _readEntryTimeoutTimer;

        public BatteryMetcoLogReader(BatteryMetco metcoBattery, Pedelec parentPedelec, ParameterInterfaceController parameterProtocol)
        {
            _metcoBattery = metcoBattery;
            _parentPedelec = parentPedelec;
            _parameterIntefaceController = parameterProtocol;

            _readEntryTimeoutTimer = new System.Timers.Timer();
            _readEntryTimeoutTimer.Elapsed += _readEntryTimeoutTimer_Elapsed;

            // create simulated parameter to get the amount of log entries that metco BMS supports
            metcoBattery.AddParameter(Battery.BATTERY_PARAMETERS.CHARGE_LOG_SIZE, new SimulatedParameter(metcoBattery, Battery.BATTERY_PARAMETERS.CHARGE_LOG_SIZE, getLogSizeCount, Parameter.Access.READONLY, typeof(ushort)));

            // create simulated parameter to read single charge log entries
            _logEntryParameter = new SimulatedParameter(metcoBattery, Battery.BATTERY_PARAMETERS.CHARGE_LOG_ENTRY, getLogEntry, Parameter.Access.READONLY, typeof(byte[]));
            metcoBattery.AddParameter(Battery.BATTERY_PARAMETERS.CHARGE_LOG_ENTRY, _logEntryParameter);

            // Receives every incoming value; the handler itself filters for Metco identifiers.
            _parameterIntefaceController.TransactionController.NewParameterValueReceived += TransactionController_NewParameterValueReceived;
        }

        /// <summary>
        /// Returns the fixed capacity of 300 as a ushort, matching the type declared for
        /// CHARGE_LOG_SIZE.
        /// </summary>
        public object getLogSizeCount(object readParameter)
        {
            try
            {
                return (ushort)BATTERY_LOG_SIZE; ;

            }
            catch { }

            return null;
        }

        /// <summary>
        /// Only starts the request and always returns null; the value arrives later through Write
        /// in the reply handler. A null argument does nothing, and a failed conversion or an index
        /// of 300 or more is swallowed by the catch.
        /// </summary>
        public Object getLogEntry(Object readParameter)
        {
            if (readParameter != null)
            {
                try
                {
                    ushort entryIndex = Convert.ToUInt16(readParameter);

                    readChargeLog(entryIndex);
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Valid indices are 0 to 299; any other index throws.
        /// </summary>
        public void readChargeLog(int entryIndex = 0)
        {

            if (entryIndex < BATTERY_LOG_SIZE)
            {
                logEntryAddress logEntry = getLogEntryAddressing(entryIndex);
                byte[] logEntryMessage = new byte[5];

                logEntryMessage[0] = 1; // {Address Bits} OR {Start Bit / Stop Bit}
                logEntryMessage[1] = (byte)(0xA0 | logEntry.pageBits);  // 0xA0 = 1010 0000 
                // Requests five bytes, which is exactly one entry.
                logEntryMessage[2] = BATTERY_LOG_ENTRY_SIZE;
                // For index 0: virtual address 5, page 1, page bits 2, so byte 1 is 0xA2 and the
                // page address is 5. For index 299: address 1500, page 6, byte 1 is 0xAC, and the
                // page address is 220.
                logEntryMessage[3] = logEntry.pageAddress;
                logEntryMessage[4] = 9; // CRC for Read-Message, gets attached by the peakCAN adapter so doesnt really matter

                // The lock keeps this restart from interleaving with the Elapsed handler or with
                // the Stop in the reply handler.
                lock (this)
                {
                    _readEntryTimeoutTimer.Stop();
                    _readEntryTimeoutTimer.Interval = _logEntryParameter.ReadTimeout;
                    _readEntryTimeoutTimer.Start();
                }

                _parentPedelec._transactionController.SendParameterRequest(new MetcoParameterIdentifier(Pedelec.PedelecProtocolID.CANID_METCO_BATTERY_PARAMETER_REQUEST, logEntryMessage, null));
            }
            else
            {
                throw new Exception("Log index out of bounds");
            }
        }


        /// <summary>
        /// Timer AutoReset is true by default, so Stop keeps the timeout from firing again on every
        /// interval.
        /// </summary>
        private void _readEntryTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (this)
            {
                _readEntryTimeoutTimer.Stop();
                _logEntryParameter.SetStatus(Parameter.ParameterStatus.READ_TIMEOUT, "MetcoLogEntryRead Timeout");
            }
        }


        private void TransactionController_NewParameterValueReceived(ParameterInterface.TransactionController.ITransactionController sender, ParameterInterface.TransactionController.ParameterValueEventArgs args)
        {
            // Values from other identifier types belong to other parameters and are ignored.
            if (!typeof(MetcoParameterIdentifier).IsAssignableFrom(args.ParameterIdentifier.GetType()))
            {
                return;
            }

            MetcoParameterIdentifier paramIdentifier = (MetcoParameterIdentifier)args.ParameterIdentifier;

            // Bits 1 to 3 of the first payload byte carry the page, and the decoder below masks
            // out all other bits.
            if (paramIdentifier.messagePayload[0] >= (0xA0 | 0x02) && paramIdentifier.messagePayload[0] <= (0xA0 | 0x0E) && args.ParameterData.Length == 5) //0xA2 to 0xAE i.e. addressBits is 2 to 14 and every bit is set
            {
                // Reverse of the request mapping: 0xA2 with address 5 gives page 1, virtual
                // address 5 and entry 0; 0xAC with 220 gives address 1500 and entry 299.
                logEntryAddress logEntry = getLogEntryAddressing(paramIdentifier.messagePayload[0], paramIdentifier.messagePayload[1]);

                // Replies that point before the log start address are ignored and leave the timer
                // running.
                if (logEntry.virtualAddress >= BATTERY_LOG_START_ADDRESS
                    && logEntry.entryIndex >= 0
                    && logEntry.entryIndex <= BATTERY_LOG_SIZE)
                {
                    lock (this)
                    {
                        // A matching reply ends the wait, so the timeout can no longer mark the
                        // parameter.
                        _readEntryTimeoutTimer.Stop();
                    }

                    try
                    {
                        // log entry from memory is valid
                        if (args.ParameterData.Length == 5 && args.ParameterData[2] != EEPROM_ERASED_BYTE_VALUE && args.ParameterData[3] != EEPROM_ERASED_BYTE_VALUE)
                        {
                            // only set the parameter value once. Otherwise other parameters could loose their status i.e. switch from NEW to UPDATED
                            _logEntryParameter.Write(paramIdentifier.messagePayload, false);
                        }
                        else
                        {
                            // end reading process when invalid entry is found
                            _metcoBattery.ChargeInformationLog.AbortOperation();
                        }
                    }
                    catch
                    {
                        // Any failure while writing the value also ends the log read.
                        _metcoBattery.ChargeInformationLog.AbortOperation();
                    }
                }
            }
        }

        /// <summary>
        /// Holds both the linear view of an entry's location (index and virtual address) and the
        /// EEPROM view (page bits and address within the page).
        /// </summary>
        private class logEntryAddress
        {
            public UInt32 entryIndex;
            public byte pageBits;
            public byte pageAddress;
            public int virtualAddress;
        }

        /// <summary>
        /// Each entry takes five bytes after a five-byte header area, so the virtual address is
        /// index * 5 + 5.
        /// </summary>
        private static logEntryAddress getLogEntryAddressing(int entryIndex)
        {
            logEntryAddress logEntry = new logEntryAddress();
            logEntry.entryIndex = (UInt32)entryIndex;
            logEntry.virtualAddress = entryIndex * BATTERY_LOG_ENTRY_SIZE + BATTERY_LOG_START_ADDRESS;

            // Pages are counted from 1, so the first 256 bytes use page bits 2 (binary 010).
            int page = (logEntry.virtualAddress / EEPROM_PAGE_SIZE) + 1;
            // The page is shifted into bits 1 to 3, and the mask keeps only those three bits.
            logEntry.pageBits = (byte)((page << 1) & 0b0000_1110);
            // Subtracting a full page more than needed gives a negative value for in-range
            // addresses; the byte cast keeps only the low eight bits, which equal the address
            // modulo 256.
            logEntry.pageAddress = (byte)(logEntry.virtualAddress - (EEPROM_PAGE_SIZE * page));

            return logEntry;
        }

        /// <summary>
        /// Drops bit 0 and the 0xA0 prefix from pageBits before decoding the page.
        /// </summary>
        private static logEntryAddress getLogEntryAddressing(byte pageBits, byte pageAddress)
        {
            logEntryAddress logEntry = new logEntryAddress();
            logEntry.pageBits = (byte)(pageBits & (0b0000_1110));
            logEntry.pageAddress = pageAddress;

            int page = logEntry.pageBits >> 1;
            logEntry.virtualAddress = ((page - 1) * EEPROM_PAGE_SIZE) + pageAddress;
            // Integer division rounds down, so an address inside an entry maps to that entry's
            // index.
            logEntry.entryIndex = (UInt32)((logEntry.virtualAddress - BATTERY_LOG_START_ADDRESS) / BATTERY_LOG_ENTRY_SIZE);

            return logEntry;
        }

        /// <summary>
        /// The parent battery must be set, through OnParentListReaderSet or SetParentBattery,
        /// before ParseByteArray is called, or parsing throws.
        /// </summary>
        public class MetcoChargeInfo : Battery.ChargeInfo
        {
            private BatteryMetco _parentMetcoBattery = null;

            public override void OnParentListReaderSet(ListReader parentListReader)
            {
                // A parent that is not a BatteryMetco leaves the parent battery null.
                if (typeof(BatteryMetco).IsAssignableFrom(parentListReader.ParentDevice.GetType()))
                {
                    SetParentBattery((BatteryMetco)parentListReader.ParentDevice);
                }
            }

            public void SetParentBattery(BatteryMetco parentBattery)
            {
                _parentMetcoBattery = parentBattery;
            }

            public void SetEntryIndex(UInt32 index)
            {
                SetEntryHeaderValues(index, ErrorNumbers.NO_ERROR);
            }

            protected override int ParseEntryHeaderFromByteArray(byte[] data, int index = 0)
            {
                int i = index;
                // The first two bytes are the page byte and page address from the request payload,
                // decoded into the entry index.
                logEntryAddress log = getLogEntryAddressing(data[0], data[1]);
                SetEntryHeaderValues(log.entryIndex, ErrorNumbers.NO_ERROR);
                return i + 3; // 3 Bytes = [2 Byte] PagaingBits + PageAdress, [2 Bit] EntryIndex
            }

            public override void ParseByteArray(byte[] data, int index)
            {
                // the supported metco 7 and 8 series protocol does not support dates in the charge log entries, but they can be calculated from the life time counter

                if (data.Length - index != 5)
                {
                    throw new Exception("Invalid ChargeInfo data");
                }

                if (_parentMetcoBattery == null)
                {
                    throw new Exception("No Parent battery!");
                }

                int year, month, day, hour;
                ushort date_pre2005, date_post2004, lifeTimeCount_post2004;


                // Stays 0 if the cycle count cannot be read.
                ushort currentLifeTimeCount = 0;

                try
                {
                    currentLifeTimeCount = (ushort)_parentMetcoBattery.GetParameterByID(Battery.BATTERY_PARAMETERS.RAW_CYCLE_COUNT).Get();
                }
                catch
                {

                }

                try
                {
                    // Base years are stored as offsets from 2000. If neither can be read, the year
                    // is only the two-bit value, and a year of 0 makes the DateTime constructor
                    // throw.
                    date_pre2005 = (ushort)(Convert.ToUInt16(_parentMetcoBattery.GetParameterByID(Battery.BATTERY_PARAMETERS.FIRST_CHARGE_YEAR).Get()) + 2000);
                }
                catch
                {
                    date_pre2005 = 0;
                }

                try
                {
                    date_post2004 = (ushort)(Convert.ToUInt16(_parentMetcoBattery.GetParameterByID(Battery.BATTERY_PARAMETERS.SECOND_CHARGE_YEAR_OFFSET).Get()) + 2000);
                }
                catch
                {
                    date_post2004 = 0;
                }
                try
                {
                    lifeTimeCount_post2004 = Convert.ToUInt16(_parentMetcoBattery.GetParameterByID(Battery.BATTERY_PARAMETERS.SECOND_CHARGE_OFFSET_CYCLECOUNT).Get());
                }
                catch
                {
                    lifeTimeCount_post2004 = 0;
                }

                // The top two bits of byte 0 give a year offset from 0 to 3.
                year = (data[index + 0] & 0xC0) >> 6;
                // A switch cycle count of 0 or 0xFFFF means there is no second base year.
                // Otherwise the second base is used only once the current count is past the switch
                // count.
                switch (lifeTimeCount_post2004)
                {
                    case 0x00:
                    case 0xFFFF:
                        year += date_pre2005;
                        break;
                    default:
                        if (currentLifeTimeCount > lifeTimeCount_post2004)
                        {
                            year += date_post2004;
                        }
                        else
                        {
                            year += date_pre2005;
                        }
                        break;
                }
                // The layout is byte 0 = YYMMMMDD and byte 1 = DDDHHHHH. For example, 0x4A, 0x6E
                // gives year offset 1, month 2, day 19 and hour 14; with a base of 2010 that is
                // 2011-02-19 14:00.
                month = (data[index + 0] & 0x3C) >> 2;
                day = ((data[index + 0] & 0x03) << 3) | ((data[index + 1] & 0xE0) >> 5);
                hour = (data[index + 1] & 0x1F);
                _date = new DateTime(year, month, day, hour, 0, 0);

                // The raw bytes are scaled by 0.25, so 168 becomes 42.0. The duration byte is
                // scaled by 5, so 24 becomes 120.
                _initalChargeVoltage = data[index + 2] * 0.25;
                _terminationVoltage = data[index + 3] * 0.25;
                _chargeDuration = data[index + 4] * 5;
            }

        }
    }
}
