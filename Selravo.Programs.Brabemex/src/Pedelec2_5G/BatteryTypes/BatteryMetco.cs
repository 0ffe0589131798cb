/*
 * Models one battery type whose values are read through MetcoParameterIdentifier requests, and
 * decodes the raw replies into numbers, strings and charge-info objects. The constructor registers
 * every read-only parameter, attaches unit conversions and byte-to-object callbacks, builds the
 * charge info log reader, adds a simulated manufacturer parameter forced to UNKNOWN, and only then
 * starts the parameter refresher. When a new serial number arrives, its handler classifies it and
 * writes the manufacturer, and FirstChargeInfo reads that value to pick which first-charge
 * parameter to expose. Until a serial number has been read, the manufacturer stays UNKNOWN and
 * FirstChargeInfo returns null.
 */
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;
using System;
using System.Text;
using ParmeterIdentifierInterface = Selravo.ParameterInterface.IParameterIdentifier;
using Parameter = Selravo.ParameterInterface.Parameter;
using AccessType = Selravo.ParameterInterface.Parameter.Access;
using ParameterInterfaceController = Selravo.ParameterInterface.ParameterInterfaceController;
using Device = Selravo.ParameterInterface.Device;
using SimulatedParameter = Selravo.ParameterInterface.SimulatedParameter;
using ListReader = Selravo.ParameterInterface.Device.Function.ListReader;
using ParameterRefresher = Selravo.ParameterInterface.ParameterOperation.ParameterRefresher;
using System.Text.RegularExpressions;
using Selravo.ParameterInterface.ParameterOperation;
using MelroVel.FormatDictionary;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.BatteryTypes
{
   /// <summary>
   /// Holds no state of its own between calls beyond the log reader. Everything else lives in the
   /// registered parameters, chiefly the simulated manufacturer value that links the serial number
   /// handler to FirstChargeInfo.
   /// </summary>
   class BatteryMetco : Battery
    {
        /// <summary>
        /// Built in the constructor from this battery, the parent pedelec and the controller.
        /// </summary>
        BatteryMetcoLogReader metcoLogReader;
        /// <summary>
        /// Chooses one of two first-charge parameters from the simulated BATTERY_MANUFACTURER
        /// value, which the serial number handler maintains.
        /// </summary>
        public override Parameter FirstChargeInfo
        {
            get
            {
                // Get is called once per comparison, so the manufacturer value is read up to twice
                // in a single access.
                if ((BATTERY_MANUFACTURERS)(GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Get()) == BATTERY_MANUFACTURERS.PHYLION)
                {
                    return GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION);
                }
                else
                if ((BATTERY_MANUFACTURERS)(GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Get()) == BATTERY_MANUFACTURERS.METCO)
                {
                    return GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_METCO);
                }
                // Reached while the manufacturer is still UNKNOWN, its forced initial value, so
                // callers must handle null until a serial number has been classified.
                return null;
            }
        }

        /// <summary>
        /// Registration order matters: parameters are added first, the manufacturer parameter is
        /// then forced to UNKNOWN, and the refresher starts last with everything in place.
        /// </summary>
        public BatteryMetco(Pedelec parentPedelec, ParameterInterfaceController parameterProtocol) : base(parentPedelec, parameterProtocol)
        {
            // In every entry here, the second array repeats bytes 1 and 3 of the request array.
            // For RSOC, { 0x01, 0x16, 0x02, 0x0D, 0x09 } gives { 0x16, 0x0D }. Keep the two arrays
            // in step when adding or editing an entry.
            AddParameter(BATTERY_PARAMETERS.RSOC, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.RSOC, new byte[] { 0x01, 0x16, 0x02, 0x0D, 0x09 } // in % (double)(0x0D)
                , new byte[] { 0x16, 0x0D }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.FIRST_CHARGE_YEAR, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.FIRST_CHARGE_YEAR, new byte[] { 0x01, 0xA2, 0x05, 0x00, 0x09 } // Distinguish metco or phylion
                , new byte[] { 0xA2, 0x00 }
               ) { }, AccessType.READONLY, typeof(byte)));
            AddParameter(BATTERY_PARAMETERS.SECOND_CHARGE_YEAR_OFFSET, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.SECOND_CHARGE_YEAR_OFFSET, new byte[] { 0x01, 0xAC, 0x01, 0xE3, 0x09 } // Distinguish if a 2nd charge has happened (value must be 0!)
                , new byte[] { 0xAC, 0xE3 }
               ) { }, AccessType.READONLY, typeof(byte)));
         
          
            AddParameter(BATTERY_PARAMETERS.SECOND_CHARGE_OFFSET_CYCLECOUNT, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.SECOND_CHARGE_OFFSET_CYCLECOUNT, new byte[] { 0x01, 0xAC, 0x02, 0xE4, 0x09 } // For Metco & Phylion both 0xXX00
                , new byte[] { 0xAC, 0xE4 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x09, 0x09 } // in mV
                , new byte[] { 0x16, 0x09 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CURRENT, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CURRENT, new byte[] { 0x01, 0x16, 0x02, 0x0A, 0x09 } // in 100mA
                , new byte[] { 0x16, 0x0A }
               ) { }, AccessType.READONLY, typeof(Int16)));
            AddParameter(BATTERY_PARAMETERS.REMAINING_CAPACITY, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.REMAINING_CAPACITY, new byte[] { 0x01, 0x16, 0x02, 0x0F, 0x09 } // in mAh
                , new byte[] { 0x16, 0x0F }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.FULL_CHARGE_CAPACITY, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.FULL_CHARGE_CAPACITY, new byte[] { 0x01, 0x16, 0x02, 0x10, 0x09 } // in mAh
                , new byte[] { 0x16, 0x10 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.DESIGN_CAPACITY, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.DESIGN_CAPACITY, new byte[] { 0x01, 0x16, 0x02, 0x18, 0x09 } // in mAh
                , new byte[] { 0x16, 0x18 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.RAW_CYCLE_COUNT, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.RAW_CYCLE_COUNT, new byte[] { 0x01, 0x16, 0x02, 0x17, 0x09 }
                , new byte[] { 0x16, 0x17 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL1_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL1_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x3C, 0x09 } // in mV
                , new byte[] { 0x16, 0x3C }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL2_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL2_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x3D, 0x09 } // in mV
                , new byte[] { 0x16, 0x3D }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL3_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL3_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x3E, 0x09 } // in mV
                , new byte[] { 0x16, 0x3E }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL4_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL4_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x3F, 0x09 } // in mV
                , new byte[] { 0x16, 0x3F }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL5_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL5_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x40, 0x09 } // in mV
                , new byte[] { 0x16, 0x40 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL6_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL6_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x41, 0x09 } // in mV
                , new byte[] { 0x16, 0x41 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL7_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL7_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x42, 0x09 } // in mV
                , new byte[] { 0x16, 0x42 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL8_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL8_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x43, 0x09 } // in mV
                , new byte[] { 0x16, 0x43 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL9_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL9_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x44, 0x09 } // in mV
                , new byte[] { 0x16, 0x44 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            AddParameter(BATTERY_PARAMETERS.CELL10_VOLTAGE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.CELL10_VOLTAGE, new byte[] { 0x01, 0x16, 0x02, 0x45, 0x09 } // in mV
                , new byte[] { 0x16, 0x45 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            // Unlike the others, this constructor call passes two extra arguments, -1 and 1.
            AddParameter(BATTERY_PARAMETERS.TEMPERATURE,
                new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.TEMPERATURE, new byte[] { 0x01, 0x16, 0x02, 0x4A, 0x09 } // in 0.1 Kelvin
                , new byte[] { 0x16, 0x4A }
               ) { }, AccessType.READONLY, typeof(UInt16), -1, 1));
            // The "celcius" conversion returns the raw value minus 273 as an int, so 298 gives 25
            // and values below 273 go negative. Any other format string, including the correctly
            // spelled "celsius", gets null, so callers must use this exact spelling.
            GetParameterByID(BATTERY_PARAMETERS.TEMPERATURE).DeviceToUnitConversion += (conversionFormat, value) => { if (conversionFormat == "celcius") { return (Convert.ToUInt16(value) - 273); } else { return null; } };

            // Passes the BATTERY_STATUS_FLAGS enum type, a true flag and a range of 0 to
            // uint.MaxValue beyond the UInt16 storage type.
            AddParameter(BATTERY_PARAMETERS.SAFETY_STATUS, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.SAFETY_STATUS, new byte[] { 0x01, 0x16, 0x02, 0x1F, 0x09 } // Bitwise
                , new byte[] { 0x16, 0x1F }
               ) { }, AccessType.READONLY, typeof(UInt16), typeof(BATTERY_STATUS_FLAGS), true, 0u, uint.MaxValue));

            // This request has four bytes instead of five. Its reply is turned into a date-time
            // string by BatteryTime_BytesToObjectCallback.
            AddParameter(BATTERY_PARAMETERS.BATTERY_NOW_TIME, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.BATTERY_NOW_TIME, new byte[] { 0x03, 0x65, 0x07, 0x09 } // Get time now of the battery
                , new byte[] { 0x65, 0x09 }
               ) { }, AccessType.READONLY, typeof(string))
            { });
            // The handler is added with +=, while the two first-charge parameters below assign
            // theirs with =, which replaces any handler already set.
            GetParameterByID(BATTERY_PARAMETERS.BATTERY_NOW_TIME).BytesToObjectHandle += new Parameter.BytesToObjectCallback(BatteryTime_BytesToObjectCallback);
            AddParameter(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_METCO, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_METCO, new byte[] { 0x01, 0xA2, 0x05, 0x0F, 0x09 }
                , new byte[] { 0xA2, 0x0F }
               ) { }, AccessType.READONLY, typeof(BatteryMetcoLogReader.MetcoChargeInfo))
            { });
            // The METCO and PHYLION first-charge parameters share the same parser and differ only
            // in their request bytes.
            GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_METCO).BytesToObjectHandle = new Parameter.BytesToObjectCallback(LogEntry_BytesToObjectCallback);
            AddParameter(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION, new byte[] { 0x01, 0xA2, 0x05, 0x05, 0x09 }
                , new byte[] { 0xA2, 0x05 }
               ) { }, AccessType.READONLY, typeof(BatteryMetcoLogReader.MetcoChargeInfo))
            { });
            GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION).BytesToObjectHandle = new Parameter.BytesToObjectCallback(LogEntry_BytesToObjectCallback);
            // The raw reply is decoded by LongestUnchargedInterval_BytesToObjectCallback, which
            // reads it high byte first.
            AddParameter(BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL, new byte[] { 0x01, 0xA2, 0x02, 0x03, 0x09 }
                , new byte[] { 0xA2, 0x03 }
               ) { }, AccessType.READONLY, typeof(UInt16)));
            GetParameterByID(BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL).BytesToObjectHandle += new Parameter.BytesToObjectCallback(LongestUnchargedInterval_BytesToObjectCallback);
            // The "days" conversion uses integer division by 24, so 300 gives 12 and any remainder
            // is dropped. Other formats get null.
            GetParameterByID(BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL).DeviceToUnitConversion += (conversionFormat, value) => { if (conversionFormat == "days") { return Convert.ToUInt16(value) / 24; } else { return null; } };

            AddParameter(BATTERY_PARAMETERS.SERIAL_NUMBER, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.SERIAL_NUMBER, new byte[] { 0x01, 0xA0, 0x14, 0x00, 0x09 }
                , new byte[] { 0xA0, 0x00 }
               ) { }, AccessType.READONLY, typeof(string)));
            // Each new serial number value runs the manufacturer classification, which is the only
            // code here that moves BATTERY_MANUFACTURER away from UNKNOWN.
            GetParameterByID(BATTERY_PARAMETERS.SERIAL_NUMBER).NewValueEvent += Battery_NewSerialNumberValueEvent;
            // Serial number values are limited to between 15 and 21 characters.
            GetParameterByID(BATTERY_PARAMETERS.SERIAL_NUMBER).MinimumValueLength = 15;
            GetParameterByID(BATTERY_PARAMETERS.SERIAL_NUMBER).MaximumValueLength = 21;
            AddParameter(BATTERY_PARAMETERS.BATTERY_TYPE, new Parameter(ParentParameterInterfaceController, this,
                new MetcoParameterIdentifier(BATTERY_PARAMETERS.BATTERY_TYPE, new byte[] { 0x01, 0xA0, 0x0F, 0x20, 0x09 }
                , new byte[] { 0xA0, 0x20 }
               ) { }, AccessType.READONLY, typeof(string)));

            // Created before the list reader config. Its MetcoChargeInfo type is also the entry
            // type of the charge info log.
            metcoLogReader = new BatteryMetcoLogReader(this, parentPedelec, ParentParameterInterfaceController);
            // One-second timeout with three retries per operation. An unreadable entry ends the
            // read, and that ending is flagged to be ignored as an error.
            ListReader.ListReaderConfig chargeInfoLogConfig = new ListReader.ListReaderConfig
            {
                ListName = "Charge info log",
                IndexDataType = typeof(UInt16),
                EntryDataType = typeof(BatteryMetcoLogReader.MetcoChargeInfo),
                OperationTimeout = 1000,
                OperationRetryCount = 3,
                IsDeviceEraseable = false,
                IsGrowingIncremental = false,
                UnreadableEntryEndsReading = true,
                UnreadableEntryEndingReadIgnoreError = true
            };
            // The reader is driven by the CHARGE_LOG_ENTRY and CHARGE_LOG_SIZE parameters looked
            // up by ID on this battery, and is registered as a list so the battery owns it.
            ChargeInformationLog = new ListReader(chargeInfoLogConfig, GetParameterByID(BATTERY_PARAMETERS.CHARGE_LOG_ENTRY), GetParameterByID(BATTERY_PARAMETERS.CHARGE_LOG_SIZE), this);
            AddList(ChargeInformationLog);
            // Simulated parameter for marking the battery as METCO or PHYLION:
            AddParameter(BATTERY_PARAMETERS.BATTERY_MANUFACTURER, new SimulatedParameter(this, BATTERY_PARAMETERS.BATTERY_MANUFACTURER, (Func<object, object>)null, AccessType.READONLY, typeof(BATTERY_MANUFACTURERS)));
            // Forced rather than written, so UNKNOWN is in place before the refresher starts and
            // before any serial number event can fire.
            GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).ForceValue(BATTERY_MANUFACTURERS.UNKNOWN); // initial value, unknown manufacturer
            // 200 is the delay between refresh cycles. The two true flags are passed to the base
            // class initializer.
            ParameterRefresher.ParameterRefresherConfig refresherConfig = new ParameterRefresher.ParameterRefresherConfig();
            refresherConfig.BetweenRefreshCycleDelay = 200;
            ParameterRefresher_InitializeRefresher(refresherConfig,true,true);
            // The serial number and both first-charge parameters get priority 50, so the
            // manufacturer can be classified and the first-charge info read early.
            ParameterRefresher.SetRefreshPriority(GetParameterByID(BATTERY_PARAMETERS.SERIAL_NUMBER), 50, 0, 0);
            ParameterRefresher.SetRefreshPriority(GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION), 50, 0, 0);
            ParameterRefresher.SetRefreshPriority(GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_METCO), 50, 0, 0);
        }

        /// <summary>
        /// Classifies the manufacturer from the serial number text and writes the result into the
        /// simulated BATTERY_MANUFACTURER parameter.
        /// </summary>
        private void Battery_NewSerialNumberValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            // Repeated reads of an unchanged serial number do nothing, so the manufacturer is only
            // rewritten when the value actually changes.
            if(e.valueChanged)
            {
                string serialNumberString = (string)e.newValue;
                // A '-' at index 2 means METCO, for example "AB-…". Substring throws
                // ArgumentOutOfRangeException for strings shorter than 3 characters.
                if (serialNumberString.Substring(2, 1) == "-")
                {
                    GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Write(BATTERY_MANUFACTURERS.METCO);
                    return;
                }
                // The first five characters must all be ASCII letters, for example "ABCDE…" gives
                // PHYLION. Strings shorter than 5 characters throw here.
                if(Regex.IsMatch(serialNumberString.Substring(0, 5), @"^[a-zA-Z]+$"))
                {
                    GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Write(BATTERY_MANUFACTURERS.PHYLION);
                    return;
                }
                // Anything else, such as "12345…", resets the manufacturer to UNKNOWN, so
                // FirstChargeInfo returns null again.
                GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Write(BATTERY_MANUFACTURERS.UNKNOWN);
            }
        }

        /// <summary>
        /// Builds a MetcoChargeInfo bound to this battery. Shared by both first-charge parameters.
        /// </summary>
        private object LogEntry_BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset)
        {
            BatteryMetcoLogReader.MetcoChargeInfo logEntry = new BatteryMetcoLogReader.MetcoChargeInfo();
            logEntry.SetParentBattery(this);
            // Parsing starts at index 0 of newValueData, not at the offset argument.
            logEntry.ParseByteArray(newValueData, 0);
            return logEntry;
        }
        /// <summary>
        /// Turns a 7-byte BCD time reply into a "dd-MM-yyyy HH:mm:ss" string. Any other length
        /// yields null.
        /// </summary>
        private object BatteryTime_BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset)
        {
            byte[] data = (byte[])newValueData;
            if (data.Length == 7)
            {
                // The year byte holds only the last two digits, so the BCD value 0x23 becomes
                // 2023.
                int year = decodeBCD(data[0]) + 2000;
                int month = decodeBCD(data[1]);
                int date = decodeBCD(data[2]);
                int day = decodeBCD(data[3]);
                // Bits 0 and 1 are cleared before the hour byte is decoded. Bit 1 then adds 12
                // hours, so 0x32 with bit 1 set gives 30 & 0xFC decoded, plus 12.
                int hour = decodeBCD((byte)(data[4] & 0b_1111_1100));
                if ((data[4] & 2) > 0 )
                { hour += 12; }
                int minute = decodeBCD(data[5]);
                int second = decodeBCD(data[6]);
                // Fields are zero-padded, for example day 5, month 3, year 2023, 14:07:09 gives
                // "05-03-2023 14:07:09".
                return date.ToString("D2") + "-" + month.ToString("D2") + "-" + year.ToString("D4") +" " + hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + second.ToString("D2");
            }
            return null;
        }
        /// <summary>
        /// Converts one BCD byte to its integer value.
        /// </summary>
        private int decodeBCD(byte bcd)
        {
            byte davBCD = (byte)((long)(bcd * 8623620610ul & 1136090292240ul) % 1023L);
            // Reads the intermediate byte as two decimal digits, tens in the high nibble and units
            // in the low nibble, so 0x25 gives 25.
            return 10 * (davBCD >> 4) + (davBCD & 0x0F);

        }
        /// <summary>
        /// Reads the two bytes at offset as a big-endian UInt16.
        /// </summary>
        private object LongestUnchargedInterval_BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset)
        {
            // Swapping the bytes before BitConverter gives big-endian decoding on little-endian
            // machines, so 0x01, 0x2C becomes 0x012C = 300.
            return BitConverter.ToUInt16(new byte[] { newValueData[offset + 1], newValueData[offset] }, 0);
        }

        /// <summary>
        /// Decodes a string whose first byte gives its length.
        /// </summary>
        private object StringWithLengthPrefix_BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset)
        {
            // Reads newValueData[0] as the count and decodes that many ASCII bytes from index 1,
            // ignoring offset. { 3, 'A', 'B', 'C' } gives "ABC", and a count longer than the
            // remaining bytes throws ArgumentException.
            return Encoding.ASCII.GetString(newValueData, 1, newValueData[0]);
        }

    }
}
