/*
 * Models the bike's motor controller as a parameter device. The constructor registers each
 * parameter with its access, wire type and scaling on one request/reply CAN ID pair, hooks value
 * events that mark parts as seen working, builds the error log reader and the support modes, and
 * only then sets up polling. Error status bytes pass through StatusErrors_BytesToObject into
 * UpdateActiveErrors, which rebuilds the active error list and flag field under a lock and then
 * derives the part statuses from the flags. Part status setters raise their event only on a real
 * change, and ActualErrorStateChangeEvent fires only when the error list differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravo.DataTypes;
using Selravo.Datainterfaces.PEAKCANInterface;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function;
using Selravo.ParameterInterface.ParameterOperation;
using Selravo.Programs.Brabemex.Pedelec2_5G.Controller;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;

namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    /// <summary>
    /// The motor controller of the bike: its parameters on the 0x131/0x141 parameter channel, its
    /// error status and error log, its support curves, and the status of the bike parts that it
    /// watches (sensors, motor, battery, buttons and light).
    /// </summary>
    public class MotorController : ParameterInterfaceDevice
    {
        #region Constants and enums
        /// <summary>
        /// Values written to MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT: back to the factory
        /// configuration, or re-initialise with the configuration written.
        /// </summary>
        public const UInt16 CONFIGCOMMAND_DEFAULT = 0x0001;
        public const UInt16 CONFIGCOMMAND_REINIT = 0x0002;

        /// <summary>
        /// Parameter IDs as sent in the first two payload bytes. A name ending in a number has that
        /// number as its ID. Where one parameter stands under several names, the later names are
        /// aliases of the first one.
        /// </summary>
        public enum MOTORCONTROLLER_PARAMETERS : int
        {
            // Device information
            CAN_GENERIC_HARDWARE_REVISION = 0x0001,
            /// <summary>
            /// An alias has the same numeric value as its first name, so GetParameterByID with
            /// either name finds the same parameter. Enum.ToString on such a value may return any
            /// of its names. Register each value under one name only.
            /// </summary>
            HARDWARE_REVISION_RAW = CAN_GENERIC_HARDWARE_REVISION,
            MotorControllerhardwarerevision = CAN_GENERIC_HARDWARE_REVISION,
            CAN_GENERIC_APP_SOFTWARE_VERSION_NUMBER = 0x0002,
            SOFTWARE_VERSION_RAW = CAN_GENERIC_APP_SOFTWARE_VERSION_NUMBER,
            MotorControllersoftwareversion = CAN_GENERIC_APP_SOFTWARE_VERSION_NUMBER,
            BOOTLOADER_SOFTWARE_VERSION_RAW = 0x0003,
            SERIALNUMBER = 0x0004,
            MotorControllerserialnumber = SERIALNUMBER,
            IDENTIFICATION_FRAME = 0x0005,
            GeneratedFrameNumber = IDENTIFICATION_FRAME,
            HardwareVersionChanged = 0x0006,
            /// <summary>
            /// 262 is 0x0106, which puts it between WalkAssistPower (0x0105) and
            /// THEORETICAL_MAXIMUM_POWER (0x0107) in the ID range of the bike configuration
            /// entries.
            /// </summary>
            MotorController_CONFIGURATION_NUMBER_262 = 262,
            CAN_GENERIC_CONFIGURATION_NAME = MotorController_CONFIGURATION_NUMBER_262,
            ConfigurationID = MotorController_CONFIGURATION_NUMBER_262,

            // Odometer
            ODOMETER_FULL = 0x0010,
            ODO = ODOMETER_FULL,
            ODOMETER_MANUFACTURER = 0x0011,
            ODOMETER_SERVICE = 0x0012,
            PULSES_SINCE_LAST_SERVICE_ODO_RESET_RAW = 0x0013,

            // Status
            statuserrors = 0x0020,
            operatingmode = 0x0021,
            SensorTypes = 0x0022,
            BBpulseforwardrotationcount = 0x0023,
            Motorcurrent = 0x0024,
            CAN_MOTOR_CONTROL_INFO_EST_STATE = 0x0025,
            /// <summary>
            /// 5120 is 0x1400. That is above the motor model block, which starts at 4097 (0x1001).
            /// </summary>
            MotorController_MOTOR_CONTROL_STATE_5120 = 5120,
            CAN_MOTOR_CONTROL_INFO_MAIN_STATE = MotorController_MOTOR_CONTROL_STATE_5120,

            // Error log
            ERROR_LOG_SIZE = 0x0030,
            ERROR_LOG_ENTRY = 0x0031,

            // Bike configuration
            WheelCircumference = 0x0100,
            LimitationMaximumVelocity = 0x0101,
            MAXIMUM_SPEED = LimitationMaximumVelocity,
            SupportType1ID = 0x0102,
            DynamicPower = 0x0103,
            WalkAssistSpeed = 0x0104,
            WalkAssistPower = 0x0105,
            THEORETICAL_MAXIMUM_POWER = 0x0107,
            GearRatio = 0x0108,
            KRPMCUTOFF_FACTOR = 0x0109,
            MaxCurrent = 0x010A,
            MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_NUMBER = 0x0110,
            MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_DATA = 0x0111,
            /// <summary>
            /// This ID comes from the protocol's ID table and not from a literal, so it follows
            /// that table. If it ever equals another member here, it silently becomes an alias of
            /// that member.
            /// </summary>
            MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT = (int)Pedelec.PedelecProtocolID.MOTORCONTROLLER_PARAMETER_FACTORY_RESET,

            // Motor control
            CAN_MOTOR_CONTROL_FLAGS_ENABLE = 0x0200,
            CAN_MOTOR_CONTROL_FLAGS_ID = 0x0201,
            /// <summary>
            /// In hex, 519, 524, 555, 558, 559 and 576 are 0x0207, 0x020C, 0x022B, 0x022E, 0x022F
            /// and 0x0240, inside the 0x02xx block of the two flag IDs above. Likewise 784 and 785
            /// are 0x0310 and 0x0311, and 6163 is 0x1813.
            /// </summary>
            MotorController_MOTOR_PERCENT_CUT_OFF_519 = 519,
            MotorController_MOTOR_COMMAND_524 = 524,
            MotorController_MOTOR_BOOST_ENABLE_555 = 555,
            MotorController_HFI_FILTER_LOW_PASS_558 = 558,
            MotorController_HFI_FILTER_LOW_PASS_559 = 559,
            MotorController_DIRECT_MOTOR_CONTROL_576 = 576,
            MotorController_MOTOR_BOOST_CURRENT_784 = 784,
            MotorController_MOTOR_BOOST_TIME_785 = 785,
            MotorController_HFI_FILTER_HIGH_PASS_6163 = 6163,

            // Motor model
            MotorController_MOTOR_FLUX_4097 = 4097,
            Flux = MotorController_MOTOR_FLUX_4097,
            MotorController_ESTIMATED_MOTOR_FLUX_4098 = 4098,
            MotorController_ESTIMATED_MOTOR_LD_4099 = 4099,
            MotorController_HFI_THRESHOLD_4100 = 4100,
            MotorController_ESTIMATED_MOTOR_LQ_4101 = 4101,
            MotorController_MOTOR_TARGET_SPEED_4102 = 4102,
            MotorController_MOTOR_LD_4103 = 4103,
            LD = MotorController_MOTOR_LD_4103,
            MotorController_MOTOR_LQ_4104 = 4104,
            LQ = MotorController_MOTOR_LQ_4104,
            MotorController_MOTOR_NUMBER_POLE_PAIRS_4105 = 4105,
            ControlPoles = MotorController_MOTOR_NUMBER_POLE_PAIRS_4105,
            MotorController_MOTOR_SPEED_KI_4106 = 4106,
            IQ_SPEED_KI = MotorController_MOTOR_SPEED_KI_4106,
            MotorController_MOTOR_SPEED_KP_4107 = 4107,
            IQ_SPEED_KP = MotorController_MOTOR_SPEED_KP_4107,
            MotorController_MOTOR_ESTIMATOR_KP_4108 = 4108,
            RS = 0x1010,
            IQ_CURRENT_KP = 0x1011,
            IQ_CURRENT_KI = 0x1012,
            ID_CURRENT_KP = 0x1013,
            ID_CURRENT_KI = 0x1014,
            /// <summary>
            /// The six bias values are registered read only and as Single in the constructor,
            /// unlike the FixedPoint24 gains above them.
            /// </summary>
            IBIAS_VALUE_1 = 0x1020,
            IBIAS_VALUE_2 = 0x1021,
            IBIAS_VALUE_3 = 0x1022,
            VBIAS_VALUE_1 = 0x1023,
            VBIAS_VALUE_2 = 0x1024,
            VBIAS_VALUE_3 = 0x1025,
        }

        public enum MOTOR_POSITION : int
        {
            ARDENT = 0,
            VIRIDORE = 1,
        }

        public enum BATTERY_POSITION : int
        {
            INTEGRATED = 0,
        }

        public enum SUPPORT_TYPE : int
        {
            NO_SUPPORT = 0,
            NORMAL = 1,
        }

        /// <summary>
        /// Flags because SensorTypes is shown through this type. A raw 3 reads as STANDARD |
        /// TORQUE, and UpdateTorqueSensorStatus tests only the TORQUE bit.
        /// </summary>
        [Flags]
        public enum SUPPORT_SENSOR_TYPE : int
        {
            STANDARD = 0x01,
            TORQUE = 0x02,
        }

        /// <summary>
        /// This is the display type of the main state parameter (5120). Raw values above 2 have no
        /// name here.
        /// </summary>
        public enum MOTOR_STATE : int
        {
            MTR_STATE_OFF = 0,
            MTR_STATE_ID = 1,
            MTR_STATE_ERROR = 2,
        }

        /// <summary>
        /// This is the display type of MOTOR_COMMAND_524. A raw 0x05 reads as PCB_TEMPERATURE |
        /// BICYCLE_SPEED.
        /// </summary>
        [Flags]
        public enum MOTOR_LIMIT : int
        {
            PCB_TEMPERATURE = 0x01,
            MOTOR_TEMPERATURE = 0x02,
            BICYCLE_SPEED = 0x04,
            BATTERY_CURRENT = 0x08,
        }

        /// <summary>
        /// The states of the motor estimator while it learns the motor, in the order it passes
        /// them (14 values, as MotorLearning counts them).
        /// </summary>
        public enum MOTOR_ESTIMATOR_STATE : int
        {
            /// <summary>
            /// Raw values of CAN_MOTOR_CONTROL_INFO_EST_STATE map onto these names. A read of 0
            /// therefore means the error state, not an unset value.
            /// </summary>
            EST_State_Error = 0,
            EST_State_Idle = 1,
            EST_State_RoverL = 2,
            EST_State_Rs = 3,
            EST_State_RampUp = 4,
            EST_State_IdRated = 5,
            EST_State_RatedFlux_OL = 6,
            EST_State_RatedFlux = 7,
            EST_State_RampDown = 8,
            EST_State_LockRotor = 9,
            EST_State_Ls = 10,
            EST_State_Rr = 11,
            EST_State_MotorIdentified = 12,
            EST_State_OnLine = 13,
        }

        /// <summary>
        /// ErrorValue.ToString picks one of these sub type tables by error flag. A sub type number
        /// only has meaning together with its flag: 1 is VoltageTooHigh under Supply_Error but
        /// MotorTemperature under Temperature_Error.
        /// </summary>
        public enum MotorSupplyErrorSubTypes : int { VoltageTooHigh = 1, VoltageTooLow = 2 }
        public enum MotorTemperatureErrorSubTypes : int { MotorTemperature = 1, MosFetTemperature = 2 }
        public enum MotorSystemSettingErrorSubTypes : int { MemoryCRC = 1 }
        public enum MotorMotorErrorSubTypes : int { FirmwarePhaseCurrrentSampling = 1, FakeUSymmetryDCbusResistance = 2, FakeForwardReverseBackwash = 3, PhaseMismatch = 4 }
        public enum MotorBBsetErrorSubTypes : int { Redundancy = 1, CentralPositionSpecific = 2 }
        public enum MotorSpeedSensorErrorSubTypes : int { Disturbance = 1, LostOfSignal = 2 }
        /// <summary>
        /// This is the only table with a 0 entry. Light_Error and the sensor safety flag have no
        /// table at all.
        /// </summary>
        public enum HmiErrorSubTypes : int { Unknown = 0, NoHmiAvailable = 1 }
        #endregion

        #region Error types
        /// <summary>
        /// One active error: its type flag and the sub type that the controller reported for it.
        /// </summary>
        public class ErrorValue
        {
            /// <summary>
            /// These bits match the first UInt16 of the error status and the two bytes at offset 4
            /// of a log entry. For example, 0x0012 would be Temperature_Error | Speed_Sensor_Error.
            /// </summary>
            [Flags]
            public enum Error : UInt16
            {
                Supply_Error = 0x0001,
                Temperature_Error = 0x0002,
                Motor_Error = 0x0004,
                BB_set_Error = 0x0008,
                Speed_Sensor_Error = 0x0010,
                System_Setting_Error = 0x0020,
                Hmi_Error = 0x0040,
                Light_Error = 0x0080,
                DESCRIPTION_MOTOR_START_SUPPORTED_SENSOR_SAFETY = 0x0100,
            }

            /// <summary>
            /// UpdateActiveErrors builds values from single flags one at a time. A log entry casts
            /// its two bytes directly, so it may hold a combination.
            /// </summary>
            public Error ErrorType { get; private set; }
            public int ErrorSubType { get; private set; }

            public ErrorValue(Error errorType, int errorSubType)
            {
                ErrorType = errorType;
                ErrorSubType = errorSubType;
            }

            /// <summary>
            /// Equality by value lets SequenceEqual in UpdateActiveErrors compare a rebuilt list
            /// with the stored one. New objects with equal fields do not count as a change.
            /// </summary>
            public override bool Equals(object obj)
            {
                ErrorValue other = obj as ErrorValue;
                return other != null && other.ErrorType == ErrorType && other.ErrorSubType == ErrorSubType;
            }

            public override int GetHashCode()
            {
                // The type goes into the upper 16 bits and the sub type is XORed into the lower
                // ones. Motor_Error (0x0004) with sub type 4 gives 0x00040004.
                return ((int)ErrorType << 16) ^ ErrorSubType;
            }

            public override string ToString()
            {
                // Combined flags, Light_Error and the safety flag match no case and leave subTypes
                // null.
                Type subTypes = null;
                switch (ErrorType)
                {
                    case Error.Supply_Error: subTypes = typeof(MotorSupplyErrorSubTypes); break;
                    case Error.Temperature_Error: subTypes = typeof(MotorTemperatureErrorSubTypes); break;
                    case Error.Motor_Error: subTypes = typeof(MotorMotorErrorSubTypes); break;
                    case Error.BB_set_Error: subTypes = typeof(MotorBBsetErrorSubTypes); break;
                    case Error.Speed_Sensor_Error: subTypes = typeof(MotorSpeedSensorErrorSubTypes); break;
                    case Error.System_Setting_Error: subTypes = typeof(MotorSystemSettingErrorSubTypes); break;
                    case Error.Hmi_Error: subTypes = typeof(HmiErrorSubTypes); break;
                }
                // A sub type without a name is shown as its number.
                string subType = (subTypes != null && Enum.IsDefined(subTypes, ErrorSubType)) ? Enum.GetName(subTypes, ErrorSubType) : ErrorSubType.ToString();
                // For example, (Supply_Error, 2) gives "Supply_Error: VoltageTooLow", while
                // (Light_Error, 3) gives "Light_Error: 3".
                return ErrorType.ToString() + ": " + subType;
            }
        }

        /// <summary>
        /// One entry of the controller's error log: a 4-byte Unix timestamp, the 2-byte error type
        /// flag and the 2-byte sub type, after the usual entry header.
        /// </summary>
        public class ErrorLogEntry : ListReader.ListReaderEntry
        {
            /// <summary>
            /// ParseByteArray demands exactly this many bytes from index to the end of the buffer,
            /// so trailing bytes after an entry are rejected.
            /// </summary>
            public const int ENTRY_SIZE = 8;

            public DateTime Time { get; private set; }
            public ErrorValue Error { get; private set; }

            public override void ParseByteArray(byte[] data, int index)
            {
                // This checks the remaining length, not a minimum. Index 2 in a 10-byte buffer
                // passes, but index 2 in an 11-byte buffer throws.
                if (data.Length - index != ENTRY_SIZE)
                {
                    throw new Exception("ErrorLogEntry: Invalid size");
                }
                // The value is seconds since the Unix epoch, read with BitConverter in the
                // machine's byte order and kept as UTC. A raw 86400 gives one day after the epoch.
                Time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(BitConverter.ToUInt32(data, index));
                // The type is cast without a range check, so bits with no name still reach
                // ErrorValue. The sub type is widened from UInt16 to int.
                Error = new ErrorValue((ErrorValue.Error)BitConverter.ToUInt16(data, index + 4), BitConverter.ToUInt16(data, index + 6));
            }

            public override byte[] ToByteArray()
            {
                byte[] writeData = new byte[ENTRY_SIZE];
                // This is the inverse of ParseByteArray: whole seconds as a UInt32, then the type
                // and the sub type as UInt16, in the same byte order. An entry that was parsed
                // therefore writes back to the same 8 bytes.
                Buffer.BlockCopy(BitConverter.GetBytes((UInt32)(Time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds), 0, writeData, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes((UInt16)Error.ErrorType), 0, writeData, 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes((UInt16)Error.ErrorSubType), 0, writeData, 6, 2);
                return writeData;
            }

            /// <summary>
            /// Entries have no text form, so any caller of Parse must expect NotSupportedException.
            /// </summary>
            public override void Parse(string value)
            {
                throw new NotSupportedException();
            }

            public override string GetDocumentation()
            {
                return "Motor controller error log entry";
            }

            public override string ToString()
            {
                // Time is formatted with the current culture but is not converted; it stays in UTC
                // as ParseByteArray made it.
                return Time.ToString() + " | " + Error;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handlers receive the new status first and the old one second, the order in which
        /// SetPartStatus passes them.
        /// </summary>
        public delegate void PartStatusChanged(Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus);
        public delegate void ActualErrorStateChange();

        /// <summary>
        /// These events are raised synchronously inside the status setters, on whichever thread set
        /// the status. Handlers that touch controls have to marshal to the UI thread themselves.
        /// </summary>
        public event PartStatusChanged FagSensorStatusChanged;
        public event PartStatusChanged batteryStatusChanged;
        public event PartStatusChanged TorqueSensorStatusChanged;
        public event PartStatusChanged SpeedSensorStatusChanged;
        public event PartStatusChanged ButtonStatusChanged;
        public event PartStatusChanged MotorStatusChanged;
        public event PartStatusChanged LightStatusChanged;
        /// <summary>
        /// Raised when the list of active errors changes.
        /// </summary>
        public event ActualErrorStateChange ActualErrorStateChangeEvent;
        #endregion

        #region Member vars
        /// <summary>
        /// This is the bike that owns this controller, used for the battery status and the
        /// transaction controller. UpdateActiveErrors checks it for null before reading the
        /// battery.
        /// </summary>
        private Pedelec _parentPedelec;

        /// <summary>
        /// It is created once in the constructor, after every parameter has been registered.
        /// </summary>
        public SupportModesManager SupportModes { get; private set; }
        /// <summary>
        /// The log is read through the ERROR_LOG_SIZE and ERROR_LOG_ENTRY parameters, with
        /// ErrorLogEntry as the entry type.
        /// </summary>
        public ListReader ErrorLog { get; private set; }

        /// <summary>
        /// This list is both the storage and the lock object. UpdateActiveErrors refills it and the
        /// getter copies it under the same lock, so a reader never sees a half-filled list.
        /// </summary>
        private List<ErrorValue> _activeErrorStatus = new List<ErrorValue>();
        /// <summary>
        /// The errors the controller reports as active, one per error type flag.
        /// </summary>
        public List<ErrorValue> ActiveErrorStatus
        {
            // Each call returns a new copy, so callers can iterate it while fresh status arrives.
            get { lock (_activeErrorStatus) { return new List<ErrorValue>(_activeErrorStatus); } }
        }
        /// <summary>
        /// This is the raw flag field of the last status, written inside the lock in
        /// UpdateActiveErrors. The part checks read it so that a faulty part is not marked OK.
        /// </summary>
        private ErrorValue.Error _activeErrorFlags = 0;
        /// <summary>
        /// Holds the last sub type seen for each flag. An entry stays while its flag is active and
        /// is dropped when the flag clears, because each status message details only one flag.
        /// </summary>
        private Dictionary<ErrorValue.Error, int> _lastErrorSubTypes = new Dictionary<ErrorValue.Error, int>();

        /// <summary>
        /// These fields hold PedelecPartStatus's zero value until a status is first derived.
        /// </summary>
        private Pedelec.PedelecPartStatus _fagSensorStatus, _batteryStatus, _torqueSensorStatus, _speedSensorStatus, _buttonStatus, _motorStatus, _lightStatus;

        /// <summary>
        /// Every setter goes through SetPartStatus, so assigning the current value raises no event.
        /// </summary>
        public Pedelec.PedelecPartStatus FagSensorStatus { get { return _fagSensorStatus; } set { SetPartStatus(ref _fagSensorStatus, value, FagSensorStatusChanged); } }
        public Pedelec.PedelecPartStatus BatteryStatus { get { return _batteryStatus; } set { SetPartStatus(ref _batteryStatus, value, batteryStatusChanged); } }
        public Pedelec.PedelecPartStatus TorqueSensorStatus { get { return _torqueSensorStatus; } set { SetPartStatus(ref _torqueSensorStatus, value, TorqueSensorStatusChanged); } }
        public Pedelec.PedelecPartStatus SpeedSensorStatus { get { return _speedSensorStatus; } set { SetPartStatus(ref _speedSensorStatus, value, SpeedSensorStatusChanged); } }
        public Pedelec.PedelecPartStatus ButtonStatus { get { return _buttonStatus; } set { SetPartStatus(ref _buttonStatus, value, ButtonStatusChanged); } }
        public Pedelec.PedelecPartStatus MotorStatus { get { return _motorStatus; } set { SetPartStatus(ref _motorStatus, value, MotorStatusChanged); } }
        public Pedelec.PedelecPartStatus LightStatus { get { return _lightStatus; } set { SetPartStatus(ref _lightStatus, value, LightStatusChanged); } }

        /// <summary>
        /// NO_COMMUNICATION until the controller answered once; ERRORS when the communication is
        /// not stable or a settings error is active; OK otherwise.
        /// </summary>
        public Pedelec.PedelecPartStatus DeviceStatus
        {
            get
            {
                // A LastParameterReceived of MinValue means no reply has arrived since
                // construction.
                if (LastParameterReceived == DateTime.MinValue)
                    return Pedelec.PedelecPartStatus.NO_COMMUNICATION;
                // An unstable link reported by the refresher statistics wins over the error flags.
                // Without a refresher, this check is skipped.
                if (ParameterRefresher != null && ParameterRefresher.Statistics.CommunicationStable == false)
                    return Pedelec.PedelecPartStatus.ERRORS;
                // Only System_Setting_Error affects the controller's own status; the other flags
                // show on the parts instead.
                if (_activeErrorFlags.HasFlag(ErrorValue.Error.System_Setting_Error))
                    return Pedelec.PedelecPartStatus.ERRORS;
                return Pedelec.PedelecPartStatus.OK;
            }
        }

        /// <summary>
        /// The battery state of health in percent as the CAN adapter asks it from the battery
        /// (PEAKCANInterface.batteryStateOfHealth); -10 when the bike is not on a PEAK CAN adapter.
        /// </summary>
        public Int32 BatteryStateOfHealth
        {
            get
            {
                // The chain falls through to -10 when the transaction controller is not a
                // BrabeMexTransactionController or its interface is not PEAK CAN. Because -10 lies
                // outside a percentage, callers can tell it apart from a real reading.
                BrabeMexTransactionController transactionController = _parentPedelec._transactionController as BrabeMexTransactionController;
                PEAKCANInterface canInterface = transactionController?.DataInterface as PEAKCANInterface;
                if (canInterface == null)
                    return -10;
                return canInterface.batteryStateOfHealth();
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Order matters here. The value event hooks, the error log reader and the refresher all
        /// look parameters up by ID, so every parameter has to be added before those steps run.
        /// </summary>
        public MotorController(ParameterInterfaceController parameterProtocol, Pedelec parentPedelec) : base(parameterProtocol, "Motor Controller")
        {
            _parentPedelec = parentPedelec;

            // AddMotorControllerParameter builds a plain parameter. The direct AddParameter calls
            // below are used where a display enum, flag handling or a byte length is needed.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_HARDWARE_REVISION, Parameter.Access.READONLY, typeof(string));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_APP_SOFTWARE_VERSION_NUMBER, Parameter.Access.READONLY, typeof(VersionData));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.BOOTLOADER_SOFTWARE_VERSION_RAW, Parameter.Access.READONLY, typeof(VersionData));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.SERIALNUMBER, Parameter.Access.READONLY, typeof(string));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IDENTIFICATION_FRAME, Parameter.Access.READWRITE, typeof(string));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.HardwareVersionChanged, Parameter.Access.READONLY, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_CONFIGURATION_NAME, Parameter.Access.READWRITE, typeof(string));

            // Odometer readings are kept in meters; "km" gives kilometers.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ODOMETER_FULL, Parameter.Access.READONLY, typeof(UInt32)).DeviceToUnitConversion += MetersToKilometers;
            // Only the full and manufacturer odometers get the km conversion; the service odometer
            // gets none.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ODOMETER_MANUFACTURER, Parameter.Access.READONLY, typeof(UInt32)).DeviceToUnitConversion += MetersToKilometers;
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ODOMETER_SERVICE, Parameter.Access.READWRITE, typeof(UInt32));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.PULSES_SINCE_LAST_SERVICE_ODO_RESET_RAW, Parameter.Access.READWRITE, typeof(UInt32));

            // The error status is three UInt16 values (see Pedelec.ErrorInfo): the active error
            // flags, then one error flag with its sub type.
            AddParameter(MOTORCONTROLLER_PARAMETERS.statuserrors, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.statuserrors), Parameter.Access.READONLY, typeof(UInt16), typeof(ErrorValue.Error), true, 6));
            // This handler replaces the default decoding of the 6 status bytes. Every status read
            // therefore passes through UpdateActiveErrors before the parameter stores the flags.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.statuserrors).BytesToObjectHandle = StatusErrors_BytesToObject;
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.operatingmode, Parameter.Access.READWRITE, typeof(UInt16));
            // SUPPORT_SENSOR_TYPE is the display type, which is what lets UpdateTorqueSensorStatus
            // call HasFlag on the value.
            AddParameter(MOTORCONTROLLER_PARAMETERS.SensorTypes, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.SensorTypes), Parameter.Access.READONLY, typeof(UInt16), typeof(SUPPORT_SENSOR_TYPE), true));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.BBpulseforwardrotationcount, Parameter.Access.READONLY, typeof(UInt16));
            // Int16 keeps the sign of readings below zero. The Motorcurrent value event treats any
            // non-zero value, negative ones too, as the motor working.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.Motorcurrent, Parameter.Access.READONLY, typeof(Int16), -1, 1);
            // The raw UInt16 states take their names from MOTOR_ESTIMATOR_STATE and MOTOR_STATE.
            AddParameter(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_EST_STATE, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_EST_STATE), Parameter.Access.READONLY, typeof(UInt16), typeof(MOTOR_ESTIMATOR_STATE)));
            AddParameter(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_MAIN_STATE, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_MAIN_STATE), Parameter.Access.READONLY, typeof(UInt16), typeof(MOTOR_STATE)));

            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.WheelCircumference, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.LimitationMaximumVelocity, Parameter.Access.READWRITE, typeof(UInt16), -1, 1);
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.SupportType1ID, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.DynamicPower, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.WalkAssistSpeed, Parameter.Access.READWRITE, typeof(UInt16), -1, 1);
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.WalkAssistPower, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.THEORETICAL_MAXIMUM_POWER, Parameter.Access.READONLY, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.GearRatio, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.KRPMCUTOFF_FACTOR, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MaxCurrent, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_NUMBER, Parameter.Access.READWRITE, typeof(UInt16));
            // The curve data points are registered here but taken out of polling at the end of the
            // constructor.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_DATA, Parameter.Access.READWRITE, typeof(SupportModesManager.SupportModePoint));
            // This uses the protocol's factory reset ID and is written by
            // setMotorControllerDefaultConfiguration. It is also removed from polling below.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT, Parameter.Access.READWRITE, typeof(UInt16));

            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ENABLE, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ID, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_PERCENT_CUT_OFF_519, Parameter.Access.READWRITE, typeof(UInt16));
            // MOTOR_COMMAND_524 is shown as MOTOR_LIMIT flags.
            AddParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524), Parameter.Access.READWRITE, typeof(UInt16), typeof(MOTOR_LIMIT), true));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_ENABLE_555, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_558, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_559, Parameter.Access.READWRITE, typeof(UInt16));
            // DIRECT_MOTOR_CONTROL_576 is shown as a SUPPORT_TYPE, where 0 is NO_SUPPORT and 1 is
            // NORMAL.
            AddParameter(MOTORCONTROLLER_PARAMETERS.MotorController_DIRECT_MOTOR_CONTROL_576, new Parameter(ParentParameterInterfaceController, this, Identifier(MOTORCONTROLLER_PARAMETERS.MotorController_DIRECT_MOTOR_CONTROL_576), Parameter.Access.READWRITE, typeof(UInt16), typeof(SUPPORT_TYPE)));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_CURRENT_784, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_TIME_785, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_HIGH_PASS_6163, Parameter.Access.READWRITE, typeof(UInt16));

            // The estimated values (4098, 4099, 4101) are read only and checked by
            // GetEstimatedMotor. The set values (4097, 4103, 4104) are what SelectedMotorIsValid
            // checks.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_FLUX_4097, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_FLUX_4098, Parameter.Access.READONLY, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LD_4099, Parameter.Access.READONLY, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_HFI_THRESHOLD_4100, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LQ_4101, Parameter.Access.READONLY, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_TARGET_SPEED_4102, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LD_4103, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LQ_4104, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_NUMBER_POLE_PAIRS_4105, Parameter.Access.READWRITE, typeof(UInt16));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KI_4106, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KP_4107, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_ESTIMATOR_KP_4108, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.RS, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KP, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KI, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KP, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KI, Parameter.Access.READWRITE, typeof(FixedPoint24));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_1, Parameter.Access.READONLY, typeof(Single));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_2, Parameter.Access.READONLY, typeof(Single));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_3, Parameter.Access.READONLY, typeof(Single));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_1, Parameter.Access.READONLY, typeof(Single));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_2, Parameter.Access.READONLY, typeof(Single));
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_3, Parameter.Access.READONLY, typeof(Single));

            // Both log parameters must exist before the ListReader below is built from them.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ERROR_LOG_SIZE, Parameter.Access.READONLY, typeof(UInt16));
            // The entry comes as raw bytes; EntryDataType below names ErrorLogEntry as their
            // format.
            AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS.ERROR_LOG_ENTRY, Parameter.Access.READONLY, typeof(byte[]));
            ListReader.ListReaderConfig errorLogReaderConfig = new ListReader.ListReaderConfig();
            errorLogReaderConfig.ListName = "Error log";
            // Log entries are addressed by a UInt16 index.
            errorLogReaderConfig.IndexDataType = typeof(UInt16);
            errorLogReaderConfig.EntryDataType = typeof(ErrorLogEntry);
            errorLogReaderConfig.OperationTimeout = 1000;
            errorLogReaderConfig.OperationRetryCount = 3;
            ErrorLog = new ListReader(errorLogReaderConfig, GetParameterByID(MOTORCONTROLLER_PARAMETERS.ERROR_LOG_ENTRY), GetParameterByID(MOTORCONTROLLER_PARAMETERS.ERROR_LOG_SIZE), this);
            // AddList registers the log with the device alongside its parameters.
            AddList(ErrorLog);

            // Part status from what the controller measures: a rotation of the crank, a wheel
            // pulse, a motor current and the sensor fitted.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.BBpulseforwardrotationcount).NewValueEvent += (sender, e) => { if (e.valueChanged && e.previousValue != null && !_activeErrorFlags.HasFlag(ErrorValue.Error.BB_set_Error)) FagSensorStatus = Pedelec.PedelecPartStatus.OK; };
            // The wheel follows the same rule: the pulse count since the last service has to
            // change after its first reading.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.PULSES_SINCE_LAST_SERVICE_ODO_RESET_RAW).NewValueEvent += (sender, e) => { if (e.valueChanged && e.previousValue != null && !_activeErrorFlags.HasFlag(ErrorValue.Error.Speed_Sensor_Error)) SpeedSensorStatus = Pedelec.PedelecPartStatus.OK; };
            // Any non-zero current marks the motor OK, not only a change, unless a motor error or
            // the sensor safety flag is active. A current of 0 leaves the status as it is.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.Motorcurrent).NewValueEvent += (sender, e) => { if (Convert.ToDouble(sender.Get("")) != 0 && !_activeErrorFlags.HasFlag(ErrorValue.Error.Motor_Error) && !_activeErrorFlags.HasFlag(ErrorValue.Error.DESCRIPTION_MOTOR_START_SUPPORTED_SENSOR_SAFETY)) MotorStatus = Pedelec.PedelecPartStatus.OK; };
            // This runs on every SensorTypes value, not only when the value changes.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.SensorTypes).NewValueEvent += (sender, e) => UpdateTorqueSensorStatus();

            SupportModes = new SupportModesManager(this);

            ParameterRefresher.ParameterRefresherConfig refresherConfig = new ParameterRefresher.ParameterRefresherConfig();
            refresherConfig.BetweenRefreshCycleDelay = 200;
            // The refresher is set up only after all parameters are added, and the two removals
            // below have to follow this call.
            ParameterRefresher_InitializeRefresher(refresherConfig, true, true);
            // Curve points need their indexes and the config command is a command; neither is polled.
            ParameterRefresher.RemoveParameter(GetParameterByID(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_DATA));
            ParameterRefresher.RemoveParameter(GetParameterByID(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT));
        }

        private SelravoParameterIdentifier Identifier(MOTORCONTROLLER_PARAMETERS parameterID)
        {
            // Every parameter here shares this request/reply CAN ID pair; only parameterID tells
            // them apart.
            return new SelravoParameterIdentifier((UInt16)Pedelec.PedelecProtocolID.CANID_MOTORCONTROLLER_PARAMETER_REQUEST, (UInt16)Pedelec.PedelecProtocolID.CANID_MOTORCONTROLLER_PARAMETER_REPLY, parameterID);
        }

        /// <summary>
        /// It returns the stored parameter by looking it up again, so callers can chain
        /// DeviceToUnitConversion onto it. Scaling defaults to 0 and 0.
        /// </summary>
        private Parameter AddMotorControllerParameter(MOTORCONTROLLER_PARAMETERS parameterID, Parameter.Access access, Type valueType, int valueScaling = 0, int valueScalingDecimals = 0)
        {
            AddParameter(parameterID, new Parameter(ParentParameterInterfaceController, this, Identifier(parameterID), access, valueType, valueScaling, valueScalingDecimals));
            return GetParameterByID(parameterID);
        }

        /// <summary>
        /// With "km", 12345 gives 12.345; any other specifier returns null.
        /// </summary>
        private object MetersToKilometers(string formatSpecifier, object value)
        {
            if (formatSpecifier == "km")
            {
                return Convert.ToDouble(value) / 1000d;
            }
            return null;
        }
        #endregion

        #region Errors and part status
        /// <summary>
        /// Parses the error status, brings ActiveErrorStatus and the part status up to date, and
        /// gives the active error flags as the parameter's value.
        /// </summary>
        private object StatusErrors_BytesToObject(Parameter sender, byte[] newValueData, int offset)
        {
            // ErrorInfo splits the bytes into the flag field and one detailed flag with its sub
            // type.
            Pedelec.ErrorInfo errorInfo = new Pedelec.ErrorInfo(newValueData, offset);
            // The active list, the part statuses and ActualErrorStateChangeEvent are all updated
            // before the flags are handed back as the parameter's value.
            UpdateActiveErrors(errorInfo);
            return errorInfo.errorFlags;
        }

        private void UpdateActiveErrors(Pedelec.ErrorInfo errorInfo)
        {
            ErrorValue.Error flags = (ErrorValue.Error)errorInfo.errorFlags;
            List<ErrorValue> newErrors = new List<ErrorValue>();
            bool changed;
            lock (_activeErrorStatus)
            {
                // The detail part names one error flag and its sub type; the other active errors
                // keep the sub type last reported for them.
                if (errorInfo.detailedInfo.errorFlag != 0)
                    _lastErrorSubTypes[(ErrorValue.Error)errorInfo.detailedInfo.errorFlag] = errorInfo.detailedInfo.errorValue;
                // Enum.GetValues runs in ascending bit order. For example, take flags 0x0005 with
                // detail Motor_Error and sub type 4, and a stored Supply_Error sub type of 2: the
                // result is [Supply_Error:2, Motor_Error:4]. A detail for a flag that is not set
                // is stored above and then dropped here.
                foreach (ErrorValue.Error flag in Enum.GetValues(typeof(ErrorValue.Error)))
                {
                    if (flags.HasFlag(flag))
                    {
                        int subType;
                        // A flag with no detail seen yet gets sub type 0, the default that
                        // TryGetValue leaves.
                        _lastErrorSubTypes.TryGetValue(flag, out subType);
                        newErrors.Add(new ErrorValue(flag, subType));
                    }
                    else
                    {
                        _lastErrorSubTypes.Remove(flag);
                    }
                }
                // The comparison depends on order, but both lists are built in flag order, so only
                // a change of flag or sub type counts.
                changed = !newErrors.SequenceEqual(_activeErrorStatus);
                // The list is cleared and refilled in place, not replaced, because the same object
                // serves as the lock.
                _activeErrorStatus.Clear();
                _activeErrorStatus.AddRange(newErrors);
                _activeErrorFlags = flags;
            }

            // The part statuses are derived after the lock is released, so their change events run
            // without holding it.
            FagSensorStatus = ErrorPartStatus(flags, ErrorValue.Error.BB_set_Error, FagSensorStatus);
            SpeedSensorStatus = ErrorPartStatus(flags, ErrorValue.Error.Speed_Sensor_Error, SpeedSensorStatus);
            // The motor counts as faulty for either of these two flags.
            MotorStatus = ErrorPartStatus(flags, ErrorValue.Error.Motor_Error | ErrorValue.Error.DESCRIPTION_MOTOR_START_SUPPORTED_SENSOR_SAFETY, MotorStatus);
            LightStatus = ErrorPartStatus(flags, ErrorValue.Error.Light_Error, LightStatus);
            // Buttons have no unknown state: without Hmi_Error they are OK at once.
            ButtonStatus = flags.HasFlag(ErrorValue.Error.Hmi_Error) ? Pedelec.PedelecPartStatus.ERRORS : Pedelec.PedelecPartStatus.OK;
            // Without a supply error the battery takes the battery device's own status. With no
            // parent or no battery, it keeps its previous value.
            if (flags.HasFlag(ErrorValue.Error.Supply_Error))
                BatteryStatus = Pedelec.PedelecPartStatus.ERRORS;
            else if (_parentPedelec != null && _parentPedelec.battery != null)
                BatteryStatus = _parentPedelec.battery.DeviceStatus;
            // This is called last so it sees the _activeErrorFlags that were set inside the lock.
            UpdateTorqueSensorStatus();

            // This fires after all part events, and only when the list differs from the previous
            // one.
            if (changed && ActualErrorStateChangeEvent != null)
                ActualErrorStateChangeEvent();
        }

        /// <summary>
        /// ERRORS while one of the part's error flags is active; when they clear the part is
        /// unknown again until it is seen working.
        /// </summary>
        private static Pedelec.PedelecPartStatus ErrorPartStatus(ErrorValue.Error flags, ErrorValue.Error partErrors, Pedelec.PedelecPartStatus current)
        {
            // With flags 0x0004 and partErrors Motor_Error | safety flag (0x0104), the result is
            // ERRORS. With flags 0, a current ERRORS becomes UNKNOWN, while a current OK stays OK.
            if ((flags & partErrors) != 0)
                return Pedelec.PedelecPartStatus.ERRORS;
            if (current == Pedelec.PedelecPartStatus.ERRORS)
                return Pedelec.PedelecPartStatus.UNKNOWN;
            return current;
        }

        /// <summary>
        /// The torque sensor is detected when the controller reports it among its sensor types; a
        /// bottom bracket set error marks it as faulty.
        /// </summary>
        private void UpdateTorqueSensorStatus()
        {
            Parameter sensorTypes = GetParameterByID(MOTORCONTROLLER_PARAMETERS.SensorTypes);
            // BB_set_Error outranks the reported sensor types, and a value of 0x03 gives OK. With
            // no TORQUE bit and no error, the status stays as it was, except that ERRORS falls
            // back to UNKNOWN.
            if (_activeErrorFlags.HasFlag(ErrorValue.Error.BB_set_Error))
                TorqueSensorStatus = Pedelec.PedelecPartStatus.ERRORS;
            else if (sensorTypes.Get("") != null && sensorTypes.HasFlag(SUPPORT_SENSOR_TYPE.TORQUE))
                TorqueSensorStatus = Pedelec.PedelecPartStatus.OK;
            else if (TorqueSensorStatus == Pedelec.PedelecPartStatus.ERRORS)
                TorqueSensorStatus = Pedelec.PedelecPartStatus.UNKNOWN;
        }

        /// <summary>
        /// The backing field is passed by ref so one method serves all seven. The event delegate is
        /// taken as it stands when the setter runs.
        /// </summary>
        private void SetPartStatus(ref Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus newStatus, PartStatusChanged changedEvent)
        {
            Pedelec.PedelecPartStatus previousStatus = status;
            // Equal values return early, so repeated status messages raise no events.
            if (previousStatus == newStatus)
                return;
            status = newStatus;
            if (changedEvent != null)
                changedEvent(newStatus, previousStatus);
        }
        #endregion

        #region Motor actions
        /// <summary>
        /// Keeps the bus busy between refresh cycles by asking for the error status.
        /// </summary>
        public void SendKeepAliveSignal()
        {
            try
            {
                // This uses Read, not ReadBlocking, and the reply is decoded by
                // StatusErrors_BytesToObject like any status read. Any exception is swallowed.
                GetParameterByID(MOTORCONTROLLER_PARAMETERS.statuserrors).Read();
            }
            catch { }
        }

        /// <summary>
        /// Asks the controller to go back to its factory configuration.
        /// </summary>
        public void setMotorControllerDefaultConfiguration()
        {
            // The target parameter was removed from polling in the constructor.
            GetParameterByID(MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT).Write(CONFIGCOMMAND_DEFAULT);
        }

        /// <summary>
        /// Reads the motor flux and inductances that the learning estimated; throws when one
        /// cannot be read or is not a positive value.
        /// </summary>
        public void GetEstimatedMotor()
        {
            // The three values are read one after another with blocking reads. The first null,
            // zero or negative value throws with that ID, and the rest are not read. Nothing is
            // returned; the values are only checked.
            foreach (MOTORCONTROLLER_PARAMETERS parameterID in new[] { MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_FLUX_4098, MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LD_4099, MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LQ_4101 })
            {
                object value = GetParameterByID(parameterID).ReadBlocking();
                if (value == null || Convert.ToDouble(value) <= 0)
                    throw new Exception("Invalid estimated motor value: " + parameterID);
            }
        }

        /// <summary>
        /// False when a motor flux or inductance of the selected motor has been read and is not a
        /// positive value.
        /// </summary>
        public bool SelectedMotorIsValid()
        {
            // This uses the stored values (Get) without a bus read. For example, flux 0.012, LD
            // never read (null) and LQ 0 give false. If nothing has been read yet, the result is
            // true.
            foreach (MOTORCONTROLLER_PARAMETERS parameterID in new[] { MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_FLUX_4097, MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LD_4103, MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LQ_4104 })
            {
                object value = GetParameterByID(parameterID).Get("");
                if (value != null && Convert.ToDouble(value) <= 0)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
