using System;
using System.Collections.Generic;
using System.Text;
using CymeVio.Header;

namespace Selravo.ParameterInterface.Device.Function
{
    /// <summary>
    /// A function holder representing the device control functionality of the device.
    /// </summary>
    public class DeviceControl
    {

        #region Fields
        /// <summary>
        /// All commands are sent through this one parameter, and replies come back as new values on
        /// it. Byte 0 is the command code and the rest is the payload.
        /// </summary>
        Parameter _deviceControlParameter;

        uint _deviceUptime;
        uint _deviceUTCTime;

        CymeVioHeader _appFirmwareHeader;
        CymeVioHeader _bootFirmwareHeader;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the application <see cref="CymeVioHeader"/>.
        /// </summary>
        public SimulatedParameter FirmwareInfoApplication { get; private set; }

        /// <summary>
        /// Gets the bootloader <see cref="CymeVioHeader"/>.
        /// </summary>
        public SimulatedParameter FirmwareInfoBootloader { get; private set; }

        /// <summary>
        /// Gets the device run uptime.
        /// </summary>
        public SimulatedParameter DeviceUptime { get; private set; }

        /// <summary>
        /// Gets the device internal system clock.
        /// </summary>
        public SimulatedParameter SystemClockUTC { get; private set; }


        /// <summary>
        /// Gets the parent device for which this object works.
        /// </summary>
        /// <remarks>Might be outdated as this object could be used with other devices.</remarks>
        public ParameterInterfaceDevice ParentDevice { get; private set; }
        #endregion

        /// <summary>
        /// Length of the command code prefix. Payloads start at this offset both when sending and
        /// when parsing replies.
        /// </summary>
        readonly int DEVICECONTROL_COMMAND_SIZE = 1;
        
        private enum DeviceControlCommands
        {
            DEVICECONTROL_RESET = 0x01,
            DEVICECONTROL_JUMP_TO_BOOTLOADER = 0x02,
            DEVICECONTROL_JUMP_TO_DEVICE_BOOTLOADER = 0x03,

            DEVICECONTROL_PARAMETER_STATUS_INFO = 0x11,
            DEVICECONTROL_PARAMETER_DEFAULT_ALL_PARAMETERS = 0x12,
            DEVICECONTROL_PARAMETER_DEFAULT_PARAMETER = 0x13,
            DEVICECONTROL_PARAMETER_PRODUCTION_DEFAULT_ALL_PARAMETERS = 0x14,
            DEVICECONTROL_PARAMETER_DEFAULT_VALUE = 0x15,

            DEVICECONTROL_REPORT_ALL_BURST = 0x21,
            DEVICECONTROL_REPORTING_ENABLE = 0x22,

            DEVICECONTROL_INFO_APPLICATION_INFO = 0x31,
            DEVICECONTROL_INFO_BOOTLOADER_INFO = 0x32,
            DEVICECONTROL_INFO_UPTIME = 0x33,
            DEVICECONTROL_INFO_SYSTEMCLOCK_UTC = 0x34,

        }

        #region Constructors
        public DeviceControl(ParameterInterfaceDevice parentDevice, Parameter deviceControlParameter)
        {
            ParentDevice = parentDevice;
            _deviceControlParameter = deviceControlParameter;
            // A refresh read of this parameter is replaced with the three info requests. A
            // refresher that polls it therefore sends commands instead of reading a value.
            _deviceControlParameter.ReadOverrideHook = new Action<object>(RefreshOverride);
            _deviceControlParameter.NewValueEvent += _deviceControlParameter_NewValueEvent;

            // These read-only parameters return the values cached from the last reply. Each reply
            // calls Read on its parameter to raise the update.
            FirmwareInfoApplication  = new SimulatedParameter(null, null, getApplicationFirmwareInfo, Parameter.Access.READONLY, typeof(CymeVioHeader));
            FirmwareInfoBootloader = new SimulatedParameter(null, null, getBootloaderFirmwareInfo, Parameter.Access.READONLY, typeof(CymeVioHeader));
            DeviceUptime = new SimulatedParameter(null, null, getUptime, Parameter.Access.READONLY, typeof(uint));
            SystemClockUTC = new SimulatedParameter(null, null, getDeviceUTCTime, Parameter.Access.READONLY, typeof(uint));

        }
        #endregion

        internal List<Parameter> GetUsedParameters()
        {
            List<Parameter> list = new List<Parameter>();

            if (_deviceControlParameter != null)
            {
                list.Add(_deviceControlParameter);
            }

            return list;
        }

        #region Methods
        /// <summary>
        /// The device will reset after this call is made.
        /// </summary>
        public void DeviceReset()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_RESET, null);
        }

        /// <summary>
        /// The device will jump to its internal bootloader.
        /// </summary>
        public void DeviceResetToBootloader()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_JUMP_TO_BOOTLOADER, null);
        }

        /// <summary>
        /// The device assumes the current device bootloader to be device specific and will address it.
        /// </summary>
        public void DeviceResetToDeviceBootloader()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_JUMP_TO_DEVICE_BOOTLOADER, null);
        }

        /// <summary>
        /// Will trigger a reset of all parameters to its factory default.
        /// </summary>
        public void ParameterFactoryDefaultAll()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_PARAMETER_DEFAULT_ALL_PARAMETERS, null);
        }

        public void ParameterProductionDefaultAll()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_PARAMETER_PRODUCTION_DEFAULT_ALL_PARAMETERS, null);
        }

        /// <summary>
        /// Sets a specific parameter as default either in production or factory defaults.
        /// </summary>
        /// <param name="parameterID">The parameter that is supposed to be set at default as its only current value.</param>
        /// <param name="isProductionDefault">Set this to be true to set the parameter as a production default. Unset this for factory defaults.</param>
        public void ParameterDefault(Enum parameterID, bool isProductionDefault)
        {
            byte[] data = new byte[3];
            // The ID is cut to 16 bits in the machine's byte order, usually little-endian. IDs
            // above 65535 throw an OverflowException. For example, ID 0x0102 becomes the bytes 02
            // 01 followed by the flag byte.
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToUInt16(parameterID)),0,data,0,2);
            data[2] = Convert.ToByte(isProductionDefault);
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_PARAMETER_DEFAULT_PARAMETER, data);
        }

        /// <summary>
        /// Will trigger a report of all parameters in a burst.
        /// </summary>
        public void ReportAllBust()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_REPORT_ALL_BURST, null);
        }

        /// <summary>
        /// Will enable the parameter reporting system for a specific duration of time.
        /// </summary>
        /// <param name="durationInSeconds">The duration of the reporting system.</param>
        public void ReportingEnable(uint durationInSeconds)
        {
            // Sends 4 bytes of payload in host byte order, so the full frame is 5 bytes.
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_REPORTING_ENABLE, BitConverter.GetBytes(durationInSeconds));
        }

        /// <summary>
        /// Will request a firmware info look in <see cref="FirmwareInfoApplication"/> and <see cref="FirmwareInfoBootloader"/>.
        /// </summary>
        public void RequestFirmwareInfo()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_INFO_APPLICATION_INFO, null);
            // These are two separate writes. Each reply fills its own cached header.
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_INFO_BOOTLOADER_INFO, null);
        }

        public void RequestDeviceUptime()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_INFO_UPTIME, null);
        }


        public void SyncUTCTime()
        {
            // Counts the seconds since the Unix epoch in UTC. The cast drops the fraction, and the
            // value fits in a UInt32 until the year 2106.
            TimeSpan ts = (DateTime.UtcNow - new DateTime(1970,1,1));
            byte[] time = BitConverter.GetBytes((UInt32)ts.TotalSeconds);

            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_INFO_SYSTEMCLOCK_UTC, time);
        }

        /// <summary>
        /// Uses the same command code as SyncUTCTime but with no payload. That difference is what
        /// separates a request from a set.
        /// </summary>
        public void RequestSystemUTCTime()
        {
            ExecuteDeviceControlCommand(DeviceControlCommands.DEVICECONTROL_INFO_SYSTEMCLOCK_UTC, null);
        }



        private void ExecuteDeviceControlCommand(DeviceControlCommands command, byte[] commandParameter = null)
        {
            byte[] data;
            if (commandParameter != null)
            {
                // For example, a 4-byte payload gives a 5-byte frame with the command code at
                // index 0.
                data = new byte[commandParameter.Length + DEVICECONTROL_COMMAND_SIZE];
            }
            else
            {
                data = new byte[DEVICECONTROL_COMMAND_SIZE];
            }

            data[0] = (byte)command;
            if (commandParameter != null)
            {
                Buffer.BlockCopy(commandParameter, 0, data, DEVICECONTROL_COMMAND_SIZE, commandParameter.Length);
            }

            // The write is sent with verify set to true, so the parameter's retry and timeout
            // settings apply to every command.
            _deviceControlParameter.Write(data, true, "");
        }
        #endregion
        #region Callbacks
        void _deviceControlParameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            try
            {
                // Any malformed reply, such as a non-byte-array value or one too short for its
                // payload, throws here or in the parsing below and is swallowed. The cached values
                // then stay as they were.
                byte[] data = (byte[])e.newValue;
                switch ((DeviceControlCommands)data[0])
                {

                    case DeviceControlCommands.DEVICECONTROL_RESET:
                        break;

                    case DeviceControlCommands.DEVICECONTROL_JUMP_TO_BOOTLOADER:
                        break;


                    case DeviceControlCommands.DEVICECONTROL_PARAMETER_STATUS_INFO:
                        break;

                    case DeviceControlCommands.DEVICECONTROL_PARAMETER_DEFAULT_ALL_PARAMETERS:
                        break;

                    case DeviceControlCommands.DEVICECONTROL_PARAMETER_DEFAULT_PARAMETER:
                        break;


                    case DeviceControlCommands.DEVICECONTROL_INFO_APPLICATION_INFO:
                        // The header is parsed from the reply starting after the command byte.
                        _appFirmwareHeader = CymeVioHeader.FactoryMethod(data, DEVICECONTROL_COMMAND_SIZE);
                        FirmwareInfoApplication.Read();
                        break;

                    case DeviceControlCommands.DEVICECONTROL_INFO_BOOTLOADER_INFO:
                        _bootFirmwareHeader = CymeVioHeader.FactoryMethod(data, DEVICECONTROL_COMMAND_SIZE);
                        FirmwareInfoBootloader.Read();
                        break;

                    case DeviceControlCommands.DEVICECONTROL_INFO_UPTIME:
                        // Reads 4 bytes after the command byte in host byte order.
                        _deviceUptime = BitConverter.ToUInt32(data, DEVICECONTROL_COMMAND_SIZE);
                        DeviceUptime.Read();
                        break;

                    case DeviceControlCommands.DEVICECONTROL_INFO_SYSTEMCLOCK_UTC:
                        _deviceUTCTime = BitConverter.ToUInt32(data, DEVICECONTROL_COMMAND_SIZE);
                        SystemClockUTC.Read();
                        break;

                    default:
                        break;
                }


            }
            catch
            {
            }

        }

        object getUptime(object readParameter)
        {
            return _deviceUptime;
        }
        object getDeviceUTCTime(object readParameter)
        {
            return _deviceUTCTime;
        }

        CymeVioHeader getApplicationFirmwareInfo(object readParameter)
        {
            return _appFirmwareHeader;
        }

        CymeVioHeader getBootloaderFirmwareInfo(object readParameter)
        {
            return _bootFirmwareHeader;
        }


        void RefreshOverride(object refreshParameter)
        {
            RequestFirmwareInfo();
            RequestDeviceUptime();
            RequestSystemUTCTime();
        }

        #endregion
    }
}
