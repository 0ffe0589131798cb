/*
 * Models an e-bike battery as a parameter device. Readings are looked up by BATTERY_PARAMETERS
 * keys, and the constructor registers four simulated parameters whose callbacks derive cell
 * imbalance, state of health, a simplified status and a compensated cycle count from other
 * registered parameters. DeviceStatus, the warranty properties and BatteryAgeInMonths build on
 * those values, with age taken from the date in the FirstChargeInfo record. ChargeInfo is the
 * charge-log entry type, converting between a 10-byte binary form, a display string and named
 * properties. Most getters catch exceptions and fall back to UNKNOWN, 0 or null, so a missing or
 * unreadable parameter gives a degraded result rather than an exception.
 */
using Selravo.DataTypes;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function;
using Device = Selravo.ParameterInterface.Device;
using System;
using System.Reflection;

namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    /// <summary>
    /// This class does not register the raw readings that its callbacks and properties depend on,
    /// such as cell voltages, capacities, manufacturer, safety status and cycle count. Those must
    /// already be on the device before any derived value is read.
    /// </summary>
    public abstract class Battery : ParameterInterfaceDevice
    {
        /// <summary>
        /// Keys used with GetParameterByID. CELL_IMBALANCE, STATE_OF_HEALTH,
        /// SIMPLIFIED_BATTERY_STATUS and COMPENSATED_CYCLE_COUNT are filled by the callbacks
        /// registered in this class's constructor, and this class registers none of the other keys.
        /// </summary>
        public enum BATTERY_PARAMETERS
        {
            VOLTAGE = 0,
            CURRENT = 1,
            RSOC = 2,
            REMAINING_CAPACITY = 3,
            FULL_CHARGE_CAPACITY = 4,
            DESIGN_CAPACITY = 5,
            RAW_CYCLE_COUNT = 6,
            CELL1_VOLTAGE = 7,
            CELL2_VOLTAGE = 8,
            CELL3_VOLTAGE = 9,
            CELL4_VOLTAGE = 10,
            CELL5_VOLTAGE = 11,
            CELL6_VOLTAGE = 12,
            CELL7_VOLTAGE = 13,
            CELL8_VOLTAGE = 14,
            CELL9_VOLTAGE = 15,
            CELL10_VOLTAGE = 16,
            TEMPERATURE = 17,
            SAFETY_STATUS = 18,
            BATTERY_NOW_TIME = 19,
            FIRST_CHARGE_TIME_AND_STATUS_METCO = 20,
            FIRST_CHARGE_TIME_AND_STATUS_PHYLION = 21,
            LONGEST_UNCHARGED_INTERVAL = 22,
            SERIAL_NUMBER = 23,
            FIRST_CHARGE_YEAR = 24,
            SECOND_CHARGE_YEAR_OFFSET = 25,
            SECOND_CHARGE_OFFSET_CYCLECOUNT = 26,
            BATTERY_TYPE = 27,
            CHARGE_LOG_SIZE = 0x20,
            CHARGE_LOG_ENTRY = 0x21,
            MANUFACTURE_DATE = 0x30,
            MANUFACTURE_ID = 0x31,
            FIRMWARE_VERSION = 0x32,
            HARDWARE_VERSION = 0x33,
            CELL_TYPE_STRING = 0x34,
            TEMPERATURE_2 = 0x41,
            TEMPERATURE_3 = 0x42,
            TEMPERATURE_4 = 0x43,
            CELL_IMBALANCE = 0x44,
            STATE_OF_HEALTH = 0x45,
            SIMPLIFIED_BATTERY_STATUS = 0x46,
            BATTERY_MANUFACTURER = 0x47,
            COMPENSATED_CYCLE_COUNT = 0x48,
        }

        /// <summary>
        /// Bit positions matter here. DeviceStatus masks the status word by position, and
        /// getGlobalBatteryState tests individual flags, so moving a flag changes both results.
        /// </summary>
        [Flags]
        public enum BATTERY_STATUS_FLAGS
        {
            PERMANENT_FAILURE = 1 << 8,
            PF_MOS = 1 << 9,
            PF_UNBALANCE = 1 << 10,
            DISCHARGE_FET_ACTIVE = 1 << 13,
            CHARGE_FET_ACTIVE = 1 << 14,
            PRECHARGE_FET_ACTIVE = 1 << 15,
            OVER_VOLTAGE = 1 << 0,
            UNDER_VOLTAGE = 1 << 1,
            OVER_TEMPERATURE = 1 << 2,
            UNDER_TEMPERATURE = 1 << 3,
            SHORT_CIRCUIT = 1 << 4,
            CHARGE_OVER_CURRENT = 1 << 5,
            DISCHARGE_OVER_CURRENT = 1 << 6,
            RV = 1 << 7
        }

        /// <summary>
        /// UNKNOWN is 0, so a manufacturer value of 0 casts to UNKNOWN, which getCalculatedSOH
        /// corrects the same way as PHYLION.
        /// </summary>
        public enum BATTERY_MANUFACTURERS
        {
            UNKNOWN,
            PHYLION,
            METCO,
        }

        /// <summary>
        /// One charge-log record, 10 bytes in BitConverter byte order: 4 bytes of seconds since the
        /// Unix epoch, then 2-byte initial voltage, 2-byte termination voltage and 2-byte duration.
        /// A separate 2-byte header in front holds the entry index.
        /// </summary>
        public class ChargeInfo : ListReader.ListReaderEntry, ISelravoDatatype
        {
            [System.ComponentModel.Browsable(false)]
            public DateTime Date { get { return _date; } }
            [System.ComponentModel.DisplayName("Date")]
            public string DateString { get { return _date.ToString("yyyy-MM-dd"); } }
            [System.ComponentModel.DisplayName("Initial voltage (mV)")]
            public double InitialChargeVoltage { get { return _initalChargeVoltage; } }
            [System.ComponentModel.DisplayName("Termination voltage (mV)")]
            public double TerminationVoltage { get { return _terminationVoltage; } }
            [System.ComponentModel.DisplayName("Charge duration (min)")]
            public int ChargeDuration { get { return _chargeDuration; } }


            internal DateTime _date;
            internal double _initalChargeVoltage;
            internal double _terminationVoltage;
            internal int _chargeDuration;

            /// <summary>
            /// Reads the 2-byte entry index at index and records it with status NONE. The returned
            /// offset, index + 2, is where the record body starts.
            /// </summary>
            protected override int ParseEntryHeaderFromByteArray(byte[] data, int index = 0)
            {
                int dataIndex = index;
                SetEntryHeaderValues(BitConverter.ToUInt16(data, dataIndex), StandardResultCode.ErrorNumbers.NONE);
                dataIndex += 2;

                return (dataIndex);
            }

            public override void ParseByteArray(byte[] data, int index)
            {
                int dataIndex = index;

                // The body must run exactly to the end of the array. For example, a 12-byte buffer
                // with index 2 passes, while a trailing byte or a short buffer throws.
                if (data.Length - index != 10)
                {
                    throw new Exception("ChargeInfo: Invalid size");
                }

                UInt32 valueDate = BitConverter.ToUInt32(data, dataIndex);
                dataIndex += 4;
                // The stored value counts seconds from the Unix epoch, so the result is a UTC
                // DateTime.
                _date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(valueDate);
                // Voltages and duration are unsigned 16-bit values, so they lie in 0–65535 even
                // though the fields are double and int.
                _initalChargeVoltage = BitConverter.ToUInt16(data, dataIndex);
                dataIndex += 2;
                _terminationVoltage = BitConverter.ToUInt16(data, dataIndex);
                dataIndex += 2;
                _chargeDuration = BitConverter.ToUInt16(data, dataIndex);

            }

            public override byte[] ToByteArray()
            {
                byte[] writeData = null;
                int index = 0;
                // Only a record whose EntryIndex is long.MinValue and whose EntryStatus is
                // STATUS_IGNORE is serialized. Any other combination throws
                // NotImplementedException.
                if (EntryIndex != long.MinValue || EntryStatus != StandardResultCode.ErrorNumbers.STATUS_IGNORE)
                    throw new NotImplementedException();

                writeData = new byte[10];

                //we don't need to write the index and the entry reader, because those fields are only used by the reader itself


                Buffer.BlockCopy(new EpochTimestamp32Bit(Date).ToByteArray(), 0, writeData, index, 4); index += 4;
                // The double voltages are cast to ushort, which drops any fractional part, so the
                // bytes hold whole values only.
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)_initalChargeVoltage), 0, writeData, index, 2); index += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)_terminationVoltage), 0, writeData, index, 2); index += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)_chargeDuration), 0, writeData, index, 2); index += 2;


                return writeData;
            }

            /// <summary>
            /// Expects four '|'-separated fields. The first is a date with hour: " hrs " is removed
            /// and the rest is read as yyyy-MM-dd HH. For each of the other three, the first three
            /// characters and the unit suffix are removed before the number is parsed.
            /// </summary>
            public override void Parse(string value)
            {
                try
                {
                    string[] splittedValue = value.Split('|');
                    _date = DateTime.ParseExact(splittedValue[0].Replace(" hrs ", ""), "yyyy-MM-dd HH", null);
                    _initalChargeVoltage = Double.Parse(splittedValue[1].Substring(3).Replace(" mV", ""));
                    _terminationVoltage = Double.Parse(splittedValue[2].Substring(3).Replace(" mV", ""));
                    _chargeDuration = int.Parse(splittedValue[3].Substring(3).Replace(" min", ""));
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing field, is written to the console and
                    // rethrown as a bare FormatException, so the original message appears only in
                    // the console output.
                    Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
                    throw new FormatException();
                }
            }

            public override string GetDocumentation()
            {
                return "ChargeInfo type";
            }

            public override string ToString()
            {
                return DateString + " | I:" + InitialChargeVoltage.ToString() + " mV | T: " + TerminationVoltage.ToString() + " mV | D: " + ChargeDuration.ToString() + " min";
            }
        }

        /// <summary>
        /// None of these flags is set in this class. humanRejected or loadTestFailed forces
        /// DeviceStatus to ERRORS before any parameter is read, and humanVerified makes
        /// DeviceStatus honour ImbalanceAlarm.
        /// </summary>
        public bool humanVerified = false;
        public bool humanRejected = false;
        public bool loadTestFailed = false;

        public Device.Function.ListReader ChargeInformationLog;

        /// <summary>
        /// Null unless a derived class overrides it. BatteryAgeInMonths expects its value to be a
        /// ChargeInfo.
        /// </summary>
        public virtual Parameter FirstChargeInfo { get; }

        protected Pedelec _parentPedelec;
        /// <summary>
        /// Checks run in a fixed order and the first match wins: rejection or a failed load test,
        /// unstable communication, a null safety status (UNKNOWN), error bits in the safety status,
        /// then ImbalanceAlarm, which is consulted only after human verification. Anything that
        /// throws on the way yields UNKNOWN.
        /// </summary>
        public Pedelec.PedelecPartStatus DeviceStatus
        {
            get
            {
                if (humanRejected || loadTestFailed)
                    return Pedelec.PedelecPartStatus.ERRORS;

                try
                {
                    if (ParameterRefresher.Statistics.CommunicationStable == false)
                        return Pedelec.PedelecPartStatus.ERRORS;

                    if (GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).Get("") != null)
                    {
                        var status = (BATTERY_STATUS_FLAGS)GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).Get("");

                        // Warnings should be subtracted first, before looking at Errors
                        ushort WARNINGS = 0xF801;
                        // 0xF801 sets bits 0 and 11–15, so the inverted mask keeps bits 1–10.
                        // UNDER_VOLTAGE through PF_UNBALANCE therefore count as errors, while
                        // OVER_VOLTAGE and the FET-active bits do not. Example: 0x6000 (both FETs
                        // active) masks to 0 and passes, while 0x0010 (SHORT_CIRCUIT) returns
                        // ERRORS.
                        WARNINGS = (ushort)~WARNINGS;

                        if ((((ushort)status & WARNINGS) != 0))
                        {
                            return Pedelec.PedelecPartStatus.ERRORS;
                        }
                    }
                    else
                    {
                        return Pedelec.PedelecPartStatus.UNKNOWN;
                    }
                    if (humanVerified)
                    {
                        if (ImbalanceAlarm)
                        {
                            return Pedelec.PedelecPartStatus.ERRORS;
                        }
                        else
                        {
                            return Pedelec.PedelecPartStatus.OK;
                        }
                    }
                    else
                    {
                        return Pedelec.PedelecPartStatus.OK;
                    }
                }
                catch
                {
                    return Pedelec.PedelecPartStatus.UNKNOWN;
                }
            }
        }


        /// <summary>
        /// Whole 30-day months since the first-charge date, truncated, so 400 days gives 13.
        /// Returns 0 when FirstChargeInfo is null, when its value is not a ChargeInfo, or when
        /// reading throws, so an unknown age is treated as age zero by the warranty checks.
        /// </summary>
        public int BatteryAgeInMonths
        {
            get 
            {
                try
                {
                    if (FirstChargeInfo != null)
                    {
                        DateTime time1 = ((ChargeInfo)FirstChargeInfo.Get("")).Date;
                        TimeSpan span = DateTime.Now - time1;
                        return (int)(span.TotalDays / 30);
                    }
                }
            catch { }
            return 0; 
            }
        }

        /// <summary>
        /// Warranty tiers by battery age in months. Up to each tier's month limit, state of health
        /// must stay at or above that tier's minimum, and past the third tier the battery is out of
        /// warranty.
        /// </summary>
        private const int WARRANTY_LEVEL1_MONTHS      = 15; private const int WARRANTY_LEVEL1_MINIMUM_SOH = 85;
        private const int WARRANTY_LEVEL2_MONTHS      = 27; private const int WARRANTY_LEVEL2_MINIMUM_SOH = 70;
        private const int WARRANTY_LEVEL3_MONTHS      = 39; 
        private const int WARRANTY_LEVEL3_MINIMUM_SOH = 53;
        /// <summary>
        /// Cell spread limit, in the units of the cell voltage readings. Only WarrantyStatus
        /// applies it, and only during the third tier.
        /// </summary>
        private const int WARRANTY_LEVEL3_MAX_CELL_IMBALANCE = 250;
        // OUT_OF_WARRANTY

        private const int WARRANTY_EXPIRED_MINIMUM_SOH = 0;

        /// <summary>
        /// Tier lookup where the first match wins: ages 0–15 give 85, 16–27 give 70, 28–39 give 53
        /// and older ages give 0. Example: 20 months fails the first test and returns 70, and an
        /// unknown age, read as 0, gives 85.
        /// </summary>
        public int BatterySOHNotOKThreshold
        {
            get
            {
                try
                {
                    if (BatteryAgeInMonths <= WARRANTY_LEVEL1_MONTHS) { return WARRANTY_LEVEL1_MINIMUM_SOH; }
                    if (BatteryAgeInMonths <= WARRANTY_LEVEL2_MONTHS) { return WARRANTY_LEVEL2_MINIMUM_SOH; }
                    if (BatteryAgeInMonths <= WARRANTY_LEVEL3_MONTHS) { return WARRANTY_LEVEL3_MINIMUM_SOH; }
                    return WARRANTY_EXPIRED_MINIMUM_SOH;
                }
            catch { }
                return 0;
            }
        }

        public enum WarrantyState
        {
            OK,
            NOK,
            OUT_OF_WARRANTY,
            UNKNOWN
        }

        /// <summary>
        /// Age is checked before any parameter is read, so an out-of-warranty battery never reads
        /// SOH. SOH is then compared with the age tier's minimum, and the imbalance limit applies
        /// only at 28–38 months. Example: 30 months with SOH 60 (at least 53) and imbalance 300
        /// (over 250) gives NOK. Any exception gives UNKNOWN.
        /// </summary>
        public WarrantyState WarrantyStatus
        {
            get {
                try
                {
                    if (BatteryAgeInMonths > WARRANTY_LEVEL3_MONTHS) { return WarrantyState.OUT_OF_WARRANTY; }
                    // STATE_OF_HEALTH is registered by the constructor with getCalculatedSOH as
                    // its callback.
                    int SOH = Convert.ToInt32(GetParameterByID(BATTERY_PARAMETERS.STATE_OF_HEALTH).Get(""));

                    if (SOH < BatterySOHNotOKThreshold) { return WarrantyState.NOK; }

                    if (BatteryAgeInMonths > WARRANTY_LEVEL2_MONTHS && BatteryAgeInMonths < WARRANTY_LEVEL3_MONTHS)
                    {
                        // The unboxing cast to Int32 matches getCellImbalance, which returns a
                        // boxed Int32. A value of another boxed type throws and ends in UNKNOWN.
                        if ((Int32)GetParameterByID(BATTERY_PARAMETERS.CELL_IMBALANCE).Get("") > WARRANTY_LEVEL3_MAX_CELL_IMBALANCE) { return WarrantyState.NOK; }
                    }
                    return WarrantyState.OK;
                }
                catch { }
                return WarrantyState.UNKNOWN;
            }
        }

        

        public enum SimplifiedBatteryStatus
        {
            EXCELLENT,
            GOOD,
            POOR,
            DAMAGE,
            ERROR,
            UNDEFINED
        }

        /// <summary>
        /// Not set in this class. DeviceStatus consults it only when humanVerified is true.
        /// </summary>
        public bool ImbalanceAlarm { get; set; }

        /// <summary>
        /// Registers the four derived parameters as read-only simulated parameters backed by the
        /// callbacks below. Each callback looks up other parameters by ID, so those must be
        /// registered before a derived value is read.
        /// </summary>
        public Battery(Pedelec parentPedelec, ParameterInterfaceController parameterProtocol) : base(parameterProtocol, "Battery")
        {
            _parentPedelec = parentPedelec;

            this.AddParameter(BATTERY_PARAMETERS.CELL_IMBALANCE, new SimulatedParameter(this, BATTERY_PARAMETERS.CELL_IMBALANCE, getCellImbalance, Parameter.Access.READONLY, typeof(UInt16)));
            this.AddParameter(BATTERY_PARAMETERS.STATE_OF_HEALTH, new SimulatedParameter(this, BATTERY_PARAMETERS.STATE_OF_HEALTH, getCalculatedSOH, Parameter.Access.READONLY, typeof(UInt16)));
            this.AddParameter(BATTERY_PARAMETERS.SIMPLIFIED_BATTERY_STATUS, new SimulatedParameter(this, BATTERY_PARAMETERS.SIMPLIFIED_BATTERY_STATUS, getGlobalBatteryState, Parameter.Access.READONLY, typeof(UInt16)));
            this.AddParameter(BATTERY_PARAMETERS.COMPENSATED_CYCLE_COUNT, new SimulatedParameter(this, BATTERY_PARAMETERS.COMPENSATED_CYCLE_COUNT, getCompensatedCycleCount, Parameter.Access.READONLY, typeof(UInt16)));
        }

        /// <summary>
        /// Spread between the highest and lowest of ten cell readings: cells between 3900 and 3950
        /// give 50. Convert.ToUInt16 turns a null reading into 0, which then becomes the minimum,
        /// and a value outside 0–65535 throws. The result is a boxed Int32 even though the
        /// parameter is declared UInt16.
        /// </summary>
        private object getCellImbalance(object readParameter)
        {
            UInt16[] cellVoltages = new ushort[10];

            UInt16 maxCellVoltage = 0;
            // Both start values are UInt16 extremes so that the first cell replaces both, which
            // keeps the difference from going negative.
            UInt16 minCellVoltage = 65535;

            cellVoltages[0] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL1_VOLTAGE).Get(""));
            cellVoltages[1] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL2_VOLTAGE).Get(""));
            cellVoltages[2] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL3_VOLTAGE).Get(""));
            cellVoltages[3] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL4_VOLTAGE).Get(""));
            cellVoltages[4] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL5_VOLTAGE).Get(""));
            cellVoltages[5] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL6_VOLTAGE).Get(""));
            cellVoltages[6] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL7_VOLTAGE).Get(""));
            cellVoltages[7] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL8_VOLTAGE).Get(""));
            cellVoltages[8] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL9_VOLTAGE).Get(""));
            cellVoltages[9] = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL10_VOLTAGE).Get(""));
            
            
            foreach (UInt16 value in cellVoltages)
            {
                if(value < minCellVoltage)
                {
                    minCellVoltage = value;
                }
                if (value > maxCellVoltage)
                {
                    maxCellVoltage = value;
                }
            }

            return (Int32)(maxCellVoltage - minCellVoltage);
        }

        /// <summary>
        /// State of health as a whole percentage of design capacity, truncated. For UNKNOWN or
        /// PHYLION batteries, the listed design capacities are first replaced by smaller ones.
        /// Example: full charge 7110 with design 8800 becomes 7110 / 7900 = 0.9, giving 90, whereas
        /// the unchanged design would give 80.
        /// </summary>
        private object getCalculatedSOH(object readParameter)
        {
            UInt16 fullChargeCapacity = 0;
            UInt16 designCapacity = 0;
        
            fullChargeCapacity = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.FULL_CHARGE_CAPACITY).Get(""));
            designCapacity = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.DESIGN_CAPACITY).Get(""));

            // The manufacturer value must be boxed as BATTERY_MANUFACTURERS or its underlying int.
            // Otherwise the cast throws, and this method does not catch it.
            BATTERY_MANUFACTURERS batteryManufacturer = (BATTERY_MANUFACTURERS)GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Get("");
            if((batteryManufacturer == BATTERY_MANUFACTURERS.UNKNOWN) || (batteryManufacturer == BATTERY_MANUFACTURERS.PHYLION))
            {
                // Since the phylion batteries report a higher capacity than their true values, report the corrected SOH instead
                switch (designCapacity)
                {
                    case 8700:
                    case 8800:
                        designCapacity = 7900;
                        break;
                    case 11600:
                        designCapacity = 10500;
                        break;
                    case 14000:
                        designCapacity = 12600;
                        break;
                    default:
                        break;
                }
            }

            // The division is done in double, so a full-charge value above design capacity gives
            // more than 100.
            return (UInt16)(((double)fullChargeCapacity / designCapacity) * 100);
        }

        /// <summary>
        /// Six safety flags force ERROR before any tier is tried, and the tiers are then tested in
        /// order with the first match winning. Example: SOH 95 with imbalance 120 misses EXCELLENT
        /// and GOOD (imbalance not below 100) and returns POOR. Combinations no tier covers, such
        /// as SOH 30 with imbalance 200, return UNDEFINED.
        /// </summary>
        private object getGlobalBatteryState(object readParameter)
        {
            UInt16 SOH = 0;
            UInt16 CellImbalance = 0;
            
            SOH = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.STATE_OF_HEALTH).Get(""));
            CellImbalance = Convert.ToUInt16(GetParameterByID(BATTERY_PARAMETERS.CELL_IMBALANCE).Get(""));

            // OVER_VOLTAGE, CHARGE_OVER_CURRENT, RV, PF_MOS and PF_UNBALANCE are not part of this
            // test.
            if (GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.DISCHARGE_OVER_CURRENT)
                || GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.SHORT_CIRCUIT)
                || GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.UNDER_TEMPERATURE)
                || GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.OVER_TEMPERATURE)
                || GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.UNDER_VOLTAGE)
                || GetParameterByID(BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(BATTERY_STATUS_FLAGS.PERMANENT_FAILURE))
            {
                return SimplifiedBatteryStatus.ERROR;
            }

            if(SOH > 90 && CellImbalance < 50)
            {
                return SimplifiedBatteryStatus.EXCELLENT;
            }

            if (SOH > 80 && CellImbalance < 100)
            {
                return SimplifiedBatteryStatus.GOOD;
            }

            if (SOH > 40 && CellImbalance < 500)
            {
                return SimplifiedBatteryStatus.POOR;
            }

            if (SOH < 40 && CellImbalance > 500)
            {
                return SimplifiedBatteryStatus.DAMAGE;
            }
       
            return SimplifiedBatteryStatus.UNDEFINED;
        }

        /// <summary>
        /// PHYLION counts are divided by 0.8 and rounded half up, so 100 raw cycles give 125 and
        /// 101 give floor(126.75) = 126. Other manufacturers get the raw count. The PHYLION branch
        /// returns a boxed double and the other branch a boxed UInt16, and any exception, such as a
        /// raw count not boxed as UInt16, gives null.
        /// </summary>
        private object getCompensatedCycleCount(object readParameter)
        {
            try
            {
                UInt16 originalCycleCount = (UInt16)GetParameterByID(BATTERY_PARAMETERS.RAW_CYCLE_COUNT).Get("");
                BATTERY_MANUFACTURERS batteryManufacturer = (BATTERY_MANUFACTURERS)GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).Get("");
                if (batteryManufacturer == BATTERY_MANUFACTURERS.PHYLION)
                {
                    // Since the phylion batteries run 25% more cycles than their counterparts, report a compensated cycle count.
                    return (Math.Floor(originalCycleCount / 0.8 + 0.5));
                }
                return originalCycleCount;
            }
            catch{  }
            return null;
        }
    }
}
