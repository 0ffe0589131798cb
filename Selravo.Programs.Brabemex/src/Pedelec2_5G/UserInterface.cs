/*
 * Represents the bike's display and button unit as a parameter device named "User Interface", with
 * enums for its test modes, support levels, units, error states, button bits, display kinds and
 * states. Its constructor adds every one of its parameters to the motor controller's refresher, so
 * they are read with the motor controller's parameters, and the motor controller must be built
 * first. The status and verification flags are plain fields with no logic here.
 */
using Selravo.Programs.Brabemex.Pedelec2_5G;

using Selravo.DataTypes.DotNet;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;

namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    public class UserInterface : ParameterInterfaceDevice
    {
        #region Constants and local vars
        public const int COMMUNICATION_TIMEOUT_SECONDS = 6;
        #endregion
        #region Enums
        private MotorController _motorControllerParent;
        public enum TEST_MODE : int
        {
            TEST_VALUE = 0x00,
            TEST_SEGMENTS = 0x01,
            TEST_ERROR_DIAG = 0x02,
            TEST_MOTOR_DEBUG = 0x03,
        }

        public enum SUPPORTMODE : int
        {
            NOT_SELECTED = 0x00,
            ECO = 0x01,
            NORMAL = 0x02,
            SPORT = 0x03
        }


        public enum DISTANCE_UNIT : int
        {
            KILOMETERS = 0,
            MILES = 1,
        }

        public enum ERROR_STATE : int
        {
            ERROR_STATE_PENDING = 0,
            ERROR_STATE_STORED = 1,
            ERROR_STATE_DIAG = 2,
            ERROR_STATE_ID = 3,
        }

        /// <remarks>POWER, WALK, SUPPORT_PLUS controlled in MC0550, rest in MC0700</remarks>
        public enum BUTTON_FLAGS : int
        {
            POWER = 0x0001,
            WALK = 0x0002,
            SUPPORT_PLUS = 0x0004,
            SUPPORT_MINUS = 0x0008,
            TRIP = 0x0010,
            SUPPORT_MODE = 0x0020
        }

        /// <summary>
        /// The values skip 4 and 10 to 15, and 255 marks an unidentified device, so casting a raw
        /// code to this enum can yield a value with no name.
        /// </summary>
        public enum DISPLAY_TYPE : int
        {
            NO_DISPLAY = 0,                     /**< Placeholder - no user interface connected */
            DUAL_DISPLAY = 1,                   /**< Legacy dual wheel display d5 */
            ROUND_DISPLAY = 2,                  /**< Legacy round display d3 */
            COMPACT_DISPLAY = 3,                /**< Legacy compact(small) display d4 */
            COMPACT_DISPLAY_CAN = 5,            /**< Legacy compact(small) display d4 */
            GRIP_DISPLAY = 6,                   /**< Legacy Grip display d6*/
            SQUARE_DISPLAY = 7,                 /**< Legacy Square display */
            COLOUR_DISPLAY_A = 8,               /**< Colour display - M1 (And unsupported v1.2 colourdisplay)*/
            COLOUR_DISPLAY_B = 9,               /**< Colour display - M2 */
            GRIP_PRO_DISPLAY = 16,              /**< Colour display - M1 */
            MDF001 = 17,
            MDFxxx = 18,
            LCD850EnterMUA = 19,
            HighGradeMat = 20,
            SmartInter = 21,
            LCD022FlowMags = 22,
            LCD900Curve = 23,
            LCD900FlowMags = 24,
            UNKOWN_DISPLAY = 255,               /**< Unidentified device in the UI slot */
        }

        public enum LAYOUT_MODE : int
        {
            MODE_0 = 0x00,
            MODE_1 = 0x01,
            MODE_2 = 0x02
        }

        public enum PASSWORD_ENABLED : int
        {
            OFF = 0,
            ON = 1,
        }

        public enum LAYOUT_MODE_2 : int
        {
            MODE_0 = 0x00,
            MODE_1 = 0x01,
        }

        /// <summary>
        /// OK shares the value 1 with NORMAL_MODE, so comparing against either is identical, and
        /// ToString on that value may print either name.
        /// </summary>
        public enum USERINTERFACE_STATE : int
        {
            POWER_UP = 0,
            NORMAL_MODE = 1,
            TEST_MODE = 2,
            ERROR_MODE = 3,
            POWER_DOWN = 4,
            NOT_CONNECTED = 5,
            OK = NORMAL_MODE
        }

        public enum HMI_SELECTION : int
        {
            NO_HMI = 0,
            LIN_HMI = 1,
            UART_HMI = 2,
            CAN_HMI = 3
        }

        #endregion
        #region Member vars
        private Pedelec.PedelecPartStatus deviceStatus;

        /// <summary>
        /// Starts as UNKNOWN, the enum's zero value, until some code assigns it.
        /// </summary>
        public Pedelec.PedelecPartStatus DeviceStatus
        {
            get { return deviceStatus; }
            set { deviceStatus = value; }
        }

        public bool buttonErrorsPresent;
        public bool lcdErrorsPresent;

        public bool humanVerified;
        public bool humanRejected;
        #endregion
        #region Construction/deconstruction
        /// <summary>
        /// The cast requires Parameters to be an enum-keyed dictionary; otherwise it throws
        /// InvalidCastException, which fails the bike's component detection and disconnects it.
        /// </summary>
        public UserInterface(ParameterInterfaceController parameterProtocol, MotorController motorController) 
            : base(parameterProtocol, "User Interface")
        {
            _motorControllerParent = motorController;
            // Required for boot sequence
            motorController.ParameterRefresher.AddParameter((System.Collections.Generic.IDictionary<System.Enum, Parameter>)Parameters, 1);
        }
        #endregion
    }
}
