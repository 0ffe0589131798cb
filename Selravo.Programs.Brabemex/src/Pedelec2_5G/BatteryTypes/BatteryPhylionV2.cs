/*
 * Builds the read-only parameter set for one battery variant on top of Battery. The constructor
 * registers each device parameter under a BATTERY_PARAMETERS key, with every identifier sharing
 * the values 0x152 and 320 + 34. It then attaches conversion or decoding callbacks to some of them
 * and builds a charge-log list reader from two of them. Last, it starts the refresher. Order
 * matters: each callback and the list reader look parameters up by key, so those parameters must
 * already be added.
 */
using System;
using System.Linq;
using Selravo.DataTypes;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.ParameterOperation;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.BatteryTypes
{
    /// <summary>
    /// Members used here but not declared, such as AddParameter, GetParameterByID, AddList,
    /// ParentParameterInterfaceController, ChargeInformationLog and ParameterRefresher, come from
    /// Battery.
    /// </summary>
    class BatteryPhylionV2 : Battery
    {
        #region Variables

        #region Lists
        #endregion
        /// <summary>
        /// Overrides the base property so that callers get this variant's own first-charge
        /// parameter, registered further down in the constructor. The lookup runs on every get, so
        /// it returns whatever is registered under that key at the time.
        /// </summary>
        public override Parameter FirstChargeInfo
        {
            get
            {
                return GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor runs first, so the controller and the parameter registry it
        /// provides exist before any AddParameter call below.
        /// </summary>
        public BatteryPhylionV2(Pedelec parentPedelec, ParameterInterfaceController parameterProtocol) :
            base(parentPedelec, parameterProtocol)
        {
            // Parameters differ only by the key passed as the third identifier argument; the first
            // two values are identical for all of them, so adding a parameter means reusing 0x152
            // and 320 + 34 with a new key.
            AddParameter(
                BATTERY_PARAMETERS.VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            // Current is the only numeric value read as signed Int16; the others use UInt16. A raw
            // value above 0x7FFF therefore comes out negative, for example 0xFFFF reads as -1.
            AddParameter(
                BATTERY_PARAMETERS.CURRENT,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CURRENT), Parameter.Access.READONLY, typeof(Int16))
            );

            AddParameter(
                BATTERY_PARAMETERS.RSOC,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.RSOC), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.REMAINING_CAPACITY,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.REMAINING_CAPACITY), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.FULL_CHARGE_CAPACITY,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.FULL_CHARGE_CAPACITY), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.DESIGN_CAPACITY,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.DESIGN_CAPACITY), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.RAW_CYCLE_COUNT,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.RAW_CYCLE_COUNT), Parameter.Access.READONLY, typeof(UInt16))
            );

            // Cell voltages one to ten are registered the same way and differ only in their key.
            AddParameter(
                BATTERY_PARAMETERS.CELL1_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL1_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL2_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL2_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL3_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL3_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL4_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL4_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL5_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL5_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL6_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL6_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL7_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL7_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );
            AddParameter(
                BATTERY_PARAMETERS.CELL8_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL8_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );
            AddParameter(
                BATTERY_PARAMETERS.CELL9_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL9_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL10_VOLTAGE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL10_VOLTAGE), Parameter.Access.READONLY, typeof(UInt16))
            );

            // Temperature passes the extra arguments -1 and 1, as do the other three temperature
            // parameters; keep them in step if one changes.
            AddParameter(
                BATTERY_PARAMETERS.TEMPERATURE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.TEMPERATURE), Parameter.Access.READONLY, typeof(UInt16), -1, 1)
            );

            // The parameter is fetched only after AddParameter, because the lookup needs it
            // registered. KelvinToCelcius then supplies the "celcius" format on request.
            var temperatureParameter = GetParameterByID(BATTERY_PARAMETERS.TEMPERATURE);
            temperatureParameter.DeviceToUnitConversion += KelvinToCelcius;

            // The raw value is read as UInt16 but presented through the BATTERY_STATUS_FLAGS type,
            // with the extra arguments true, 0 and 0xFFFFFFFF.
            AddParameter(
                BATTERY_PARAMETERS.SAFETY_STATUS,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.SAFETY_STATUS), Parameter.Access.READONLY, typeof(UInt16), typeof(BATTERY_STATUS_FLAGS), true, 0, 0xFFFFFFFF)
            );

            AddParameter(
                BATTERY_PARAMETERS.BATTERY_NOW_TIME,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.BATTERY_NOW_TIME), Parameter.Access.READONLY, typeof(String))
            );

            // Replaces the byte decoding for the current battery time. A four-byte payload becomes
            // a formatted timestamp, and printable bytes become text.
            GetParameterByID(BATTERY_PARAMETERS.BATTERY_NOW_TIME).BytesToObjectHandle += BatteryTime_BytesToObjectCallback;

            AddParameter(
                BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION), Parameter.Access.READONLY, typeof(ChargeInfo))
            );

            AddParameter(
                BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL), Parameter.Access.READONLY, typeof(UInt16))
            );

            // The "days" format returns the raw value unchanged. Any other specifier returns null.
            GetParameterByID(BATTERY_PARAMETERS.LONGEST_UNCHARGED_INTERVAL).DeviceToUnitConversion +=
                    (string formatSpecifier, object value) =>
                    {
                        if (formatSpecifier == "days")
                        {
                            return value;
                        }
                        return null;
                    };

            AddParameter(
                BATTERY_PARAMETERS.SERIAL_NUMBER,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.SERIAL_NUMBER), Parameter.Access.READONLY, typeof(String))
            );

            AddParameter(
                BATTERY_PARAMETERS.BATTERY_TYPE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.BATTERY_TYPE), Parameter.Access.READONLY, typeof(String))
            );

            AddParameter(
                BATTERY_PARAMETERS.CHARGE_LOG_SIZE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CHARGE_LOG_SIZE), Parameter.Access.READONLY, typeof(UInt16))
            );

            AddParameter(
                BATTERY_PARAMETERS.CHARGE_LOG_ENTRY,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CHARGE_LOG_ENTRY), Parameter.Access.READONLY, typeof(byte[]))
            );

            // The reader indexes the log with UInt16 and decodes each entry as ChargeInfo. Each
            // operation gets a timeout of 1000 and up to 3 retries. The log is marked as not
            // erasable and as growing in one direction only.
            ParameterInterface.Device.Function.ListReader.ListReaderConfig ChargeInformationLogReaderConfig = new ParameterInterface.Device.Function.ListReader.ListReaderConfig();
            ChargeInformationLogReaderConfig.ListName = "Charge info log";
            ChargeInformationLogReaderConfig.IndexDataType = typeof(UInt16);
            ChargeInformationLogReaderConfig.EntryDataType = typeof(ChargeInfo);
            ChargeInformationLogReaderConfig.OperationTimeout = 1000;
            ChargeInformationLogReaderConfig.OperationRetryCount = 3;
            ChargeInformationLogReaderConfig.IsDeviceEraseable = false;
            ChargeInformationLogReaderConfig.IsGrowingIncremental = true; //Log grows in one direction

            // The entry and size parameters must be added before this point, since the reader
            // receives them by lookup. AddList then registers the reader with the battery.
            ChargeInformationLog = new ParameterInterface.Device.Function.ListReader(
                ChargeInformationLogReaderConfig,
                GetParameterByID(BATTERY_PARAMETERS.CHARGE_LOG_ENTRY),
                GetParameterByID(BATTERY_PARAMETERS.CHARGE_LOG_SIZE),
                this
            );
            AddList(ChargeInformationLog);

            AddParameter(
                BATTERY_PARAMETERS.MANUFACTURE_DATE,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.MANUFACTURE_DATE), Parameter.Access.READONLY, typeof(EpochTimestamp32Bit))
            );

            AddParameter(
                BATTERY_PARAMETERS.MANUFACTURE_ID,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.MANUFACTURE_ID), Parameter.Access.READONLY, typeof(String))
            );

            AddParameter(
                BATTERY_PARAMETERS.FIRMWARE_VERSION,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.FIRMWARE_VERSION), Parameter.Access.READONLY, typeof(BatteryVersionData))
            );

            AddParameter(
                BATTERY_PARAMETERS.HARDWARE_VERSION,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.HARDWARE_VERSION), Parameter.Access.READONLY, typeof(BatteryVersionData))
            );

            AddParameter(
                BATTERY_PARAMETERS.CELL_TYPE_STRING,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.CELL_TYPE_STRING), Parameter.Access.READONLY, typeof(string))
            );

            AddParameter(
                BATTERY_PARAMETERS.TEMPERATURE_2,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.TEMPERATURE_2), Parameter.Access.READONLY, typeof(UInt16), -1, 1)
            );

            var temperature2Parameter = GetParameterByID(BATTERY_PARAMETERS.TEMPERATURE_2);
            temperature2Parameter.DeviceToUnitConversion += KelvinToCelcius;

            AddParameter(
                BATTERY_PARAMETERS.TEMPERATURE_3,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.TEMPERATURE_3), Parameter.Access.READONLY, typeof(UInt16), -1, 1)
            );
            var temperature3Parameter = GetParameterByID(BATTERY_PARAMETERS.TEMPERATURE_3);
            temperature3Parameter.DeviceToUnitConversion += KelvinToCelcius;

            AddParameter(
                BATTERY_PARAMETERS.TEMPERATURE_4,
                new Parameter(ParentParameterInterfaceController, this, new SelravoParameterIdentifier(0x152, 320 + 34, BATTERY_PARAMETERS.TEMPERATURE_4), Parameter.Access.READONLY, typeof(UInt16), -1, 1)
            );

            var temperature4Parameter = GetParameterByID(BATTERY_PARAMETERS.TEMPERATURE_4);
            temperature4Parameter.DeviceToUnitConversion += KelvinToCelcius;

            // This value is not read from the device. It is a simulated parameter with a null
            // identifier, and ForceValue on the next line fixes it to one manufacturer enum value,
            // so this class always reports that manufacturer.
            AddParameter(
                BATTERY_PARAMETERS.BATTERY_MANUFACTURER,
                new SimulatedParameter(this, BATTERY_PARAMETERS.BATTERY_MANUFACTURER, null, Parameter.Access.READONLY, typeof(BATTERY_MANUFACTURERS))
            );
            GetParameterByID(BATTERY_PARAMETERS.BATTERY_MANUFACTURER).ForceValue(BATTERY_MANUFACTURERS.PHYLION);

            // The refresher is configured with a delay of 200 between refresh cycles. It must be
            // initialised after all parameters are added, so the priority calls below can find
            // them.
            ParameterInterface.ParameterOperation.ParameterRefresher.ParameterRefresherConfig refresherConfig = new ParameterInterface.ParameterOperation.ParameterRefresher.ParameterRefresherConfig();
            refresherConfig.BetweenRefreshCycleDelay = 200;
            ParameterRefresher_InitializeRefresher(refresherConfig, true, true);

            // Serial number and first-charge info get priority 50 with the remaining arguments 0
            // and 0. Every other parameter keeps whatever priority the refresher assigns by
            // default.
            ParameterRefresher.SetRefreshPriority(GetParameterByID(BATTERY_PARAMETERS.SERIAL_NUMBER), 50, 0, 0);
            ParameterRefresher.SetRefreshPriority(GetParameterByID(BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION), 50, 0, 0);
        }
        #endregion

        /// <summary>
        /// Checks the whole array length, not the length from offset. Exactly four bytes are always
        /// read as seconds since the Unix epoch in the machine's byte order, even when those bytes
        /// are printable text. For example, 86400 gives "02-01-1970 00:00:00".
        /// </summary>
        private object BatteryTime_BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset)
        {
            if (newValueData.Length == 4)
            {
                var timestamp = BitConverter.ToUInt32(newValueData, offset);
                DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                epoch = epoch.AddSeconds(timestamp);
                return epoch.ToString("dd-MM-yyyy HH:mm:ss");
            }
            else if (newValueData.All(b => (b >= 0x20 && b <= 0x7E) || b == 0x00))
            {
                // Used when every byte is printable ASCII (0x20 to 0x7E) or zero. The whole array
                // is decoded regardless of offset, and trailing zero padding is trimmed, so
                // 'A','B',0,0 gives "AB".
                return System.Text.Encoding.ASCII.GetString(newValueData).TrimEnd('\x00');
            }
            // Any other payload, such as one with control bytes other than zero, yields null.
            return null;
        }

        /// <summary>
        /// Only the exact specifier "celcius" converts. It subtracts a whole 273 from the value as
        /// a double, so 298 gives 25.0. Any other specifier returns null.
        /// </summary>
        private object KelvinToCelcius(string formatSpecifier, object value)
        {
            if (formatSpecifier == "celcius")
            {
                return (Convert.ToDouble(value) - 273d);
            }
            return null;
        }
    }
}
