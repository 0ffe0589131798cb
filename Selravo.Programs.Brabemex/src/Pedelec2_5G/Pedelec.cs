/*
 * Models an electric bike reached over a message-based data interface and brings its parts online
 * in a fixed order. Connect resets a wait handle, starts a background init thread and then asks
 * the interface to connect. The status handler sets that handle, and the thread then builds the
 * motor controller, POD, battery, user interface and diagnostics, sets parameter timeouts by link
 * type and reads the hardware revision. Until that finishes, connected events are held back, so
 * listeners only see connected once the parts exist. A five-second timer then checks link
 * stability and sends keep-alives, and Disconnect tears all of this down.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Timers;
using System.Xml;

using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;

using Selravo.DataTypes.DotNet;

using MelroVel.Component;
using MelroVel.DataInterface;
using MelroVel.Interface;

using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function.XML;
using Selravo.ParameterInterface.ParameterOperation;
using Selravo.ParameterInterface.GUI.Forms.ParameterOverview;
using Selravo.Programs.Brabemex.Pedelec2_5G.BatteryTypes;
using ConnectionType = Selravo.Programs.Brabemex.Connection.BikeConnection.ConnectionType;

namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    public class Pedelec
    {
        #region Constants and local vars
        public static int AUTO_RECONNECT_TIMEOUT = 3000;
        /// <summary>
        /// Unpacks three 16-bit fields from six consecutive bytes starting at offset: flags at
        /// offset, detail flag at offset+2 and detail value at offset+4. For example, offset 2
        /// reads bytes 2 to 7. BitConverter throws if fewer than two bytes remain at any of those
        /// positions.
        /// </summary>
        public class ErrorInfo
        {
            public class DetailedErrorInfo
            {
                public UInt16 errorFlag;
                public UInt16 errorValue;
            }
            
            public DetailedErrorInfo detailedInfo = new DetailedErrorInfo();
            public UInt16 errorFlags;
            public ErrorInfo(byte[] dataArray, int offset = 0)
            {
                errorFlags = BitConverter.ToUInt16(dataArray, offset);
                detailedInfo.errorFlag = BitConverter.ToUInt16(dataArray, offset + 2);
                detailedInfo.errorValue = BitConverter.ToUInt16(dataArray, offset + 4);
            }
        }
        #region constants
        /* CAN IDs */
        public enum PedelecProtocolID : int
        {
            /// <summary>
            /// Each request ID pairs with a reply ID 0x10 higher (0x0131 to 0x0141, 0x0152 to
            /// 0x0162), except the POD pair, whose reply 0x01C2 is below its request 0x01CC.
            /// BatteryV2DetectHook builds its probe from the 0x0152/0x0162 pair.
            /// </summary>
            CANID_MOTORCONTROLLER_PARAMETER_REQUEST = 0x0131,//305
            CANID_MOTORCONTROLLER_PARAMETER_REPLY = 0x0141,//321
            CANID_METCO_BATTERY_PARAMETER_REQUEST = 0x0151,//337
            CANID_BATTERY_PHYLION_V2_PARAMETER_REQUEST = 0x0152,//338
            CANID_METCO_BATTERY_PARAMETER_REPLY = 0x0161,//353
            CANID_BATTERY_PHYLION_V2_PARAMETER_REPLY = 0x0162,//354
            CANID_MOTORCONTROLLER_FIRMWARE_REQUEST = 0x0171,//369
            CANID_MOTORCONTROLLER_FIRMWARE_REPLY = 0x0181,//385
            CANID_POD_REQUEST = 0x01CC,//460
            CANID_POD_REPLY = 0x01C2,//450

            MOTORCONTROLLER_PARAMETER_FACTORY_RESET = 0x01F7 //503
        }

        /// <summary>
        /// Set only by UpdateBikeGeneration; a new object holds GEN_UNKNOWN (0) until a hardware
        /// revision has been read.
        /// </summary>
        public enum BikeGenerations : int
        {
            GEN_UNKNOWN = 0,
            GEN_3 = 1,
            GEN_4 = 2
        }

        public enum PedelecPartStatus : int
        {
            [Description("Onbekend")]
            UNKNOWN = 0,
            [Description("Geen communicatie")]
            NO_COMMUNICATION = 1,
            [Description("Defect")]
            ERRORS = 2,
            [Description("Goed")]
            OK = 3
        }
        #endregion constants
        /// <summary>
        /// Raised by CheckIfConnectionStable only when the computed stability differs from the
        /// stored ConnectionStable value.
        /// </summary>
        public delegate void BikeCommunicationStatusEvent(Pedelec sender, bool communicationStable);

        /// <summary>
        /// Searched for inside the trimmed, upper-cased motor controller hardware revision: a match
        /// gives GEN_4, any other revision gives GEN_3.
        /// </summary>
        private readonly string BIKEGENERATION_GEN4_HARDWARE_REVISION_STRING = "BMC1551";
        #endregion
        #region Member vars
        /// <summary>
        /// Longest time the init thread waits for the interface to report connected or error before
        /// it gives up and disconnects.
        /// </summary>
        private readonly int PEDELEC_CONNECTED_INITIALISATION_TIMEOUT = 30000;
        private readonly int PEDELEC_DIAGNOSTIC_TEST_INTERVAL = 2000;

        /// <summary>
        /// Applied to the motor controller at the end of component detection according to link
        /// type. BLE gets longer timeouts and ten times the write retries (60 against 6), and any
        /// link that is not CAN gets the BLE set.
        /// </summary>
        private readonly UInt32 PARAMETER_READ_TIMEOUT_CAN = 100;
        private readonly UInt32 PARAMETER_WRITE_TIMEOUT_CAN = 200;
        private readonly UInt32 PARAMETER_WRITE_RETRIES_CAN = 6;

        private readonly UInt32 PARAMETER_READ_TIMEOUT_BLE = 500;
        private readonly UInt32 PARAMETER_WRITE_TIMEOUT_BLE = 500;
        private readonly UInt32 PARAMETER_WRITE_RETRIES_BLE = 60;

        /// <summary>
        /// Battery probe timing: up to 4 reads, each with this read timeout, with a 50 ms sleep
        /// after every miss, including the last one.
        /// </summary>
        private readonly UInt32 BATTERY_DETECT_TIMEOUT = 100;
        private readonly UInt32 BATTERY_DETECT_RETRIES = 4;
        private readonly Int32 BATTERY_DETECT_RETRY_DELAY = 50;

        public MotorController motorController;
        public POD pod;

        public UserInterface userInterface;

        public Battery battery;

        public BikeGenerations BikeGeneration { get; protected internal set; }

        /// <summary>
        /// Written by the init thread and Disconnect and read in the status handler on the
        /// interface's thread; volatile so each thread sees the other's write. While false,
        /// connected events are withheld from listeners.
        /// </summary>
        protected internal volatile bool _bikeInitiateComplete = false;

        /// <summary>
        /// Invoked once on the init thread after the connected status has been published and the
        /// periodic timer started.
        /// </summary>
        protected Action _pedelecInitateCompleted;

        public PedelecDiagnostics DiagnosticsTests;

        public List<String> checkBikeReportRemarks = new List<string>();
        /// <summary>
        /// Key that ImportXMLSettings verifies signed settings files against. A new one is created
        /// on every component detection, so it is null until the first detection runs.
        /// </summary>
        public RSA XMLSignKey;
        private Thread bikeInitThread;

        public bool checkTheBikeHasRunAndCompleted;
        public Trilean OnlineModeEnabled;
        public Trilean IncorrectFrameNumberDetected;
        public Trilean XMLUpdateAvailable;
        public Trilean FirmwareUpdateAvailable;

        #endregion
        #region Construction/deconstruction
        /// <summary>
        /// Leaves the interface, wait handle and controllers unset, so Connect and the parameter
        /// methods need those fields set some other way first.
        /// </summary>
        public Pedelec()
        {
        }
        /// <summary>
        /// Any interface that does not implement IMessageBasedDataInterface is rejected with an
        /// exception. The status handler is attached before any connection starts, so no status
        /// from Connect is missed. The transaction controller wraps the interface, and the
        /// parameter controller wraps the transaction controller.
        /// </summary>
        public Pedelec(IDataInterface dataInterface, Action pedelecInitateCompleted)
        {
            if (false == typeof(IMessageBasedDataInterface).IsAssignableFrom(dataInterface.GetType()))
                throw new Exception("Unsupported datainterface type");
            _pedelecInitateCompleted = pedelecInitateCompleted;
            _dataInterface = (IMessageBasedDataInterface)dataInterface;

            _dataInterfaceConnectedWaitHandle = new ManualResetEvent(false);
            _dataInterface.NewInterfaceStatus += _dataInterface_NewInterfaceStatus;

            _transactionController = new BrabeMexTransactionController(_dataInterface);
            _parameterInterfaceController = new ParameterInterfaceController(_transactionController);
        }
        #endregion
        #region Connection
        protected ManualResetEvent _dataInterfaceConnectedWaitHandle;
        protected IMessageBasedDataInterface _dataInterface;
        private DataInterfaceStatusEventArgs _internalDataInterfaceStatus = null;
        private DataInterfaceStatusEventArgs _externalDataInterfaceStatus = null;
        protected internal ParameterInterfaceController _parameterInterfaceController;
        protected internal IBrabeMexTransactionController _transactionController;

        /// <summary>
        /// Thread method to be called when the Data Interface is connected to the bike (so not to physical interface connected, but to bike connected)
        /// </summary>
        protected internal void WaitForConnectionAndInitializeBike()
        {
            Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " Waiting for CONNECTED data interface");
            // WaitOne also returns on timeout, so the recorded status is checked afterwards. The
            // handler sets the handle on connected or on error, so an ERROR status wakes the
            // thread early and the check below then aborts.
            _dataInterfaceConnectedWaitHandle.WaitOne(PEDELEC_CONNECTED_INITIALISATION_TIMEOUT);
            if (_internalDataInterfaceStatus == null || false == _internalDataInterfaceStatus.IsConnected)
            {//Data interface did not connect with the bike
                Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " ERROR: DataInterface not connected, abort init");
                Disconnect();
                return;
            }
            Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " Detecting bike components...");
            // Progress is reported on top of the last status shown to listeners, because the
            // internal connected status is still being withheld.
            OnInterfaceStatusEvent(_externalDataInterfaceStatus, DataInterfaceState.INITIALIZING_TASK, "Detecting bike components...");
            try
            {
                PedelecDetectAndInitComponents();
            }
            catch (Exception e)
            {
                OnInterfaceStatusEvent(_externalDataInterfaceStatus, DataInterfaceState.ERROR, "Error connecting: " + e.Message);
                Disconnect();
                return;
            }
            OnInterfaceStatusEvent(_externalDataInterfaceStatus, DataInterfaceState.INITIALIZING_TASK, "Enabling safety");
            SetDealertoolMotorControlDisabled(true);
            // Only now is the withheld connected status copied to the external status and
            // published, after the parts exist and the safety lock is set.
            _externalDataInterfaceStatus = _internalDataInterfaceStatus;
            OnInterfaceStatusEvent(_internalDataInterfaceStatus);
            // Starts after the connected publish; Disconnect stops it again.
            EnablePeriodicPedelecActionsTimer(true);
            if (_pedelecInitateCompleted != null)
                _pedelecInitateCompleted();

            //Start check bike thread
            DiagnosticsTests.StartDiagnosticChecking(PEDELEC_DIAGNOSTIC_TEST_INTERVAL);
            // Starts periodic reading of the motor controller parameters, which include the user
            // interface parameters registered in its constructor.
            RefreshStart();
        }
        private void PedelecDetectAndInitComponents()
        {
            XMLSignKey = new RSACryptoServiceProvider();
            // The key text is hidden in this build; when it does not load, the fresh key stays and
            // no XML file verifies, so ImportXMLSettings refuses every file.
            try
            {
                // Only FormatException is swallowed here. Any other exception leaves this method
                // and makes WaitForConnectionAndInitializeBike report an error and disconnect.
                XMLSignKey.FromXmlString(
                    @"<RSAKeyValue><Modulus>XML_SIGN_KEY_MODULUS_PLACEHOLDER</Modulus><Exponent>XML_SIGN_KEY_EXPONENT_PLACEHOLDER</Exponent></RSAKeyValue>");
            }
            catch (FormatException) { }
            // Built first because UpdateBikeGeneration reads from it and the UserInterface
            // constructor registers on its ParameterRefresher.
            motorController = new MotorController(_parameterInterfaceController, this);

            pod = new POD(this, _parameterInterfaceController);

            //OEM Override
            MotorControllerInitHook();

            OnInterfaceStatusEvent(_externalDataInterfaceStatus, DataInterfaceState.INITIALIZING_TASK, "Detecting battery type...");
            // Any non-null probe result selects the second battery type; null after every try
            // falls back to the default battery.
            if (BatteryV2DetectHook() != null)
            {
                //Battery v2
                battery = new BatteryPhylionV2(this, _parameterInterfaceController);
            }
            else
            {
                //Battery v1 (default)
                battery = new BatteryMetco(this, _parameterInterfaceController);

                //A simple read operation to initialize the static serial number.
                try
                {
                    // Read failures are ignored, so a missing or silent battery does not stop
                    // initialisation.
                    battery.GetParameterByID(Battery.BATTERY_PARAMETERS.SERIAL_NUMBER).ReadBlocking();
                }
                catch { }
            }

            //OEM Override
            BatteryInitHook();

            OnInterfaceStatusEvent(_externalDataInterfaceStatus, DataInterfaceState.INITIALIZING_TASK, "Detecting other bike components...");
            // Its constructor adds its parameters to motorController.ParameterRefresher, so the
            // motor controller must already exist.
            userInterface = new UserInterface(_parameterInterfaceController, motorController); //Must be initialized last!

            //OEM Override
            UserInterfaceInitHook();

            // Created before its descriptions are loaded; RefreshPause, RefreshResume and the init
            // thread call into this object, so those need detection to have run first.
            DiagnosticsTests = new PedelecDiagnostics(this);
            // The program's folder, as the application base (no entry assembly where a host loads the program).
            DiagnosticsTests.ImportDiagnosticDescriptionsXML(AppDomain.CurrentDomain.BaseDirectory + @"\Resources\Advices.xml");

            // Parameter timeing patch for BLE
            if (_transactionController.GetTypeOfConnection() == ConnectionType.CONNECTION_CAN_BUS)
                motorController.SetGlobalParameterTimouts(PARAMETER_READ_TIMEOUT_CAN, PARAMETER_WRITE_TIMEOUT_CAN, PARAMETER_WRITE_RETRIES_CAN);
            else
                motorController.SetGlobalParameterTimouts(PARAMETER_READ_TIMEOUT_BLE, PARAMETER_WRITE_TIMEOUT_BLE, PARAMETER_WRITE_RETRIES_BLE);
            // Null makes it read the revision from the motor controller. If all three tries fail,
            // BikeGeneration keeps its current value (GEN_UNKNOWN on a new object), and init still
            // completes.
            UpdateBikeGeneration(null);

            // Set last, so the status handler stops withholding connected events only once every
            // part has been built.
            _bikeInitiateComplete = true;
        }

        /// <summary>
        /// Probes for the second battery type by reading its voltage over the 0x0152/0x0162 pair
        /// with a short timeout. Read exceptions count as misses. It returns the first non-null
        /// value, or null after four misses. Derived classes may override it, and any non-null
        /// return selects BatteryPhylionV2.
        /// </summary>
        protected internal virtual object BatteryV2DetectHook()
        {
            //Is BMS present
            SelravoParameterIdentifier parameterIdentifierVoltage = new SelravoParameterIdentifier(
            (ushort)Pedelec.PedelecProtocolID.CANID_BATTERY_PHYLION_V2_PARAMETER_REQUEST, (ushort)Pedelec.PedelecProtocolID.CANID_BATTERY_PHYLION_V2_PARAMETER_REPLY, Battery.BATTERY_PARAMETERS.VOLTAGE);
            Parameter BMSPresent = new Parameter(_parameterInterfaceController, null, parameterIdentifierVoltage,
                Parameter.Access.READONLY, typeof(ushort));
            BMSPresent.ReadTimeout = BATTERY_DETECT_TIMEOUT;
            object result = null;

            for (int i = 0; i < BATTERY_DETECT_RETRIES; i++)
            {
                try
                {
                    result = BMSPresent.ReadBlocking();
                }
                catch (Exception ex)
                {
                }

                if (result != null)
                    break;

                Thread.Sleep(BATTERY_DETECT_RETRY_DELAY);
            }
            return result;
        }
        public ConnectionType TypeOfConnection
        {
            get { return _transactionController.GetTypeOfConnection(); }
        }

        public event InterfaceStatusEvent NewInterfaceStatus;
        /// <summary>
        /// Always records the newest status and wakes the init thread on connected or error. While
        /// init is incomplete, a connected status is dropped here and not forwarded. Other states,
        /// such as error, reach listeners at once and become the external status.
        /// </summary>
        protected internal void _dataInterface_NewInterfaceStatus(IDataInterface sender, DataInterfaceStatusEventArgs e)
        {
            _internalDataInterfaceStatus = e;
            if (e.IsConnected || e.InterfaceState == DataInterfaceState.ERROR)
            {
                _dataInterfaceConnectedWaitHandle.Set();
            }
            if (_bikeInitiateComplete == false && e.IsConnected == true)
            {
                Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": Suppressed \"Connected\" event. Bike not initiated.");
                return;
            }
            _externalDataInterfaceStatus = e;
            OnInterfaceStatusEvent(e);
        }
        private DataInterfaceStatus _previousInterfaceState;
        /// <summary>
        /// With stateOverride, builds a new status that keeps e's target identification and
        /// configuration but replaces the state and info text; without it, e itself is published.
        /// Each event carries the previously published status. The lock keeps that pair consistent
        /// when the init thread and the interface thread publish at the same time.
        /// </summary>
        protected internal void OnInterfaceStatusEvent(DataInterfaceStatusEventArgs e, DataInterfaceState? stateOverride = null, string infoOverride = null)
        {
            lock (this)
            {
                DataInterfaceStatus currentState = stateOverride == null ?
                    (DataInterfaceStatus)e :
                    new DataInterfaceStatus(e.InterfaceTargetIdentification, stateOverride.Value, infoOverride, e.InterfaceConfiguration);

                if (NewInterfaceStatus != null)
                    NewInterfaceStatus(_dataInterface, new DataInterfaceStatusEventArgs(currentState, _previousInterfaceState));

                _previousInterfaceState = currentState;
            }
        }

        public DataInterfaceStatus GetDataInterfaceStatus()
        {
            // Returns the status last shown to listeners. It lags the interface's own status while
            // a connected event is being withheld.
            return _externalDataInterfaceStatus;
        }
        public virtual void Connect()
        {
            // Reset clears a signal left from an earlier session. The thread starts before the
            // interface connects, and a connected event that arrives before the thread reaches
            // WaitOne leaves the handle set, so it is not lost.
            _dataInterfaceConnectedWaitHandle.Reset();
            bikeInitThread = new Thread(() => WaitForConnectionAndInitializeBike());
            bikeInitThread.Name = "Bike init thread";
            bikeInitThread.IsBackground = true;
            bikeInitThread.Start();
            _dataInterface.Connect();
        }
        public virtual void Disconnect()
        {
            // Cleared first, so any connected event during or after teardown is withheld again.
            // Each step has its own try, so a failing step does not skip the rest.
            _bikeInitiateComplete = false;
            try
            {
                // Disconnect is also called from the init thread itself on failure, so that thread
                // is never aborted from within.
                if ((bikeInitThread != null) && (bikeInitThread.IsAlive) && (bikeInitThread != Thread.CurrentThread))
                    bikeInitThread.Abort();
            }
            catch { }
            try
            {
                if (DiagnosticsTests != null)
                    DiagnosticsTests.StopDiagnosticChecking();
            }
            catch { }

            try
            {
                EnablePeriodicPedelecActionsTimer(false);
            }
            catch { }

            try
            {
                RefreshExit();
            }
            catch { }

            try
            {
                if (_dataInterface != null)
                    _dataInterface.Disconnect();
            }
            catch { }

            try
            {
                if (_transactionController != null)
                    _transactionController.Dispose();
            }
            catch { }
        }
        public void FlushCommunication()
        {
            _transactionController.DiscardAllTransactions();
        }
        public void ConnectionIgnoreDisruptance(bool enabled, int timeMilliseconds)
        {
            // Only UniversalDataInterface supports this; for any other interface type the call
            // does nothing.
            if (typeof(UniversalDataInterface).IsAssignableFrom(_dataInterface.GetType()))
            {
                ((UniversalDataInterface)_dataInterface).IgnoreExpectedConnectionDisruptions(enabled, timeMilliseconds);
            }
        }

        /// <summary>
        /// A supplied revision skips the read. The match ignores case and surrounding spaces: "
        /// bmc1551-b " becomes "BMC1551-B" and yields GEN_4, while "BMC1550" yields GEN_3. Any
        /// exception counts as a failed try, including Trim on a null read result, which leaves
        /// hardwareRevision null so the next try reads again.
        /// </summary>
        public void UpdateBikeGeneration(string hardwareRevision = null)
        {
            const int retries = 3;
            for (int i = 0; i < retries; i++)
            {
                try
                {
                    if (hardwareRevision == null)
                        hardwareRevision = (string)motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_HARDWARE_REVISION).ReadBlocking();
                    if (hardwareRevision.Trim().ToUpper().Contains(BIKEGENERATION_GEN4_HARDWARE_REVISION_STRING))
                    {
                        this.BikeGeneration = BikeGenerations.GEN_4;
                    }
                    else
                    {
                        this.BikeGeneration = BikeGenerations.GEN_3;
                    }
                    Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": SetBikeGeneration: " + this.BikeGeneration.ToString());
                    return;
                }
                catch{ }
            }
            Console.WriteLine(GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": BikeGeneration Failed! " + this.BikeGeneration.ToString());
        }
        #endregion
        #region ConnectionStable timer
        protected internal System.Timers.Timer _pedelecActionsTimer;
        /// <summary>
        /// The timer fires every 5 s, and the link counts as unstable after 8 s (CAN) or 30 s (BLE)
        /// of replies trailing transmissions.
        /// </summary>
        private int BIKE_ACTIONS_TIMER_INTERVAL = 5000;
        private int BIKE_CONNECTION_STABLE_BUS_SILENT_TIMEOUT_CAN = 8000;
        private int BIKE_CONNECTION_STABLE_BUS_SILENT_TIMEOUT_BLE = 30000;

        /// <summary>
        /// Each enable creates and starts a fresh timer in the field, so enable and disable calls
        /// are meant to alternate. Disable stops the timer, detaches the handler and clears the
        /// field, and does nothing when there is no timer.
        /// </summary>
        protected internal void EnablePeriodicPedelecActionsTimer(bool enable)
        {
            lock (this)
            {
                if (enable)
                {
                    _pedelecActionsTimer = new System.Timers.Timer(BIKE_ACTIONS_TIMER_INTERVAL);
                    _pedelecActionsTimer.Elapsed += _bikeConnectionStableCheckTimer_Elapsed;
                    _pedelecActionsTimer.Start();
                }
                else if (_pedelecActionsTimer != null)
                {
                    try
                    {
                        _pedelecActionsTimer.Stop();
                        _pedelecActionsTimer.Elapsed -= _bikeConnectionStableCheckTimer_Elapsed;
                        _pedelecActionsTimer = null;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread. The lock serialises it with status publishing and timer
        /// enable/disable. The order per tick is stability check, safety reapply, then keep-alive.
        /// </summary>
        private void _bikeConnectionStableCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (this)
            {
                CheckIfConnectionStable();
                ApplyDealertoolMotorControlDisable();
                motorController.SendKeepAliveSignal();
            }
        }

        //To put the dealertool (safety) in 'quiet' mode (that is, we do not want to consume the 2 DOF-channels, but want to keep the bus alive for standby and charging).
        bool _dealertoolMotorControlDisable = false;
        /// <summary>
        /// Stores the flag and applies it at once; each timer tick applies it again.
        /// </summary>
        public void SetDealertoolMotorControlDisabled(bool lockEnabled)
        {
            _dealertoolMotorControlDisable = lockEnabled;
            ApplyDealertoolMotorControlDisable();
        }
        private void ApplyDealertoolMotorControlDisable()
        {
        }

        public event BikeCommunicationStatusEvent BikeCommunicationStatusChangedEvent;
        public bool ConnectionStable { get; private set; }
        /// <summary>
        /// Stable unless the last reception is older than the last transmission by more than the
        /// timeout. On CAN (8000 ms), a send at 10000 ms with the last reply at 1000 ms gives -9000
        /// &lt; -8000, so unstable; any reply after the last send gives a positive difference and
        /// counts as stable. Because ConnectionStable starts false, the first stable result raises
        /// the event.
        /// </summary>
        private void CheckIfConnectionStable()
        {
            bool newBikeCommunicationStable;
            int timeout = BIKE_CONNECTION_STABLE_BUS_SILENT_TIMEOUT_CAN;
            if (_transactionController.GetTypeOfConnection() == ConnectionType.CONNECTION_BLE_DEVICE)
                timeout = BIKE_CONNECTION_STABLE_BUS_SILENT_TIMEOUT_BLE;

            if ((_transactionController.LastTransactionReceived - _transactionController.LastTransactionTransmitted).TotalMilliseconds < -1 * timeout)
                newBikeCommunicationStable = false;
            else
                newBikeCommunicationStable = true;

            if (ConnectionStable != newBikeCommunicationStable)
            {
                ConnectionStable = newBikeCommunicationStable;
                if (BikeCommunicationStatusChangedEvent != null)
                    BikeCommunicationStatusChangedEvent(this, newBikeCommunicationStable);
            }
            ConnectionStable = newBikeCommunicationStable;
        }
        #endregion
        #region Refresh actions
        public void RefreshStart()
        {
            motorController.ParameterRefresher.Start();
        }

        /// <summary>
        /// Mirror image of RefreshResume: diagnostics stop before the refresher pauses and restart
        /// only after it resumes.
        /// </summary>
        public void RefreshPause()
        {
            DiagnosticsTests.StopDiagnosticChecking();
            motorController.ParameterRefresher.Pause();
        }

        public void RefreshResume()
        {
            motorController.ParameterRefresher.Resume();
            DiagnosticsTests.StartDiagnosticChecking(PEDELEC_DIAGNOSTIC_TEST_INTERVAL);
        }

        public void RefreshForceRefreshAll()
        {
            motorController.ParameterRefresher.ForceRefreshAll();
        }


        /// <summary>
        /// Disposes the refresher; Disconnect calls this, so RefreshStart and the other refresh
        /// calls act on a disposed refresher afterwards.
        /// </summary>
        public void RefreshExit()
        {
            motorController.ParameterRefresher.Dispose();
        }
        #endregion
        #region XML import utility

        /// <summary>
        /// Loads the file and refuses it unless its signature verifies against XMLSignKey. It then
        /// runs three phases: a default command to the motor controller (progress 0 to 10), the
        /// settings import for the motor controller and user interface, and a re-init command
        /// (progress 95 to 100). Only those two devices receive settings. The 400 ms pauses follow
        /// each controller command.
        /// </summary>
        public void ImportXMLSettings(string FilePath, BackgroundWorker backgroundWorker = null)
        {
            List<ParameterInterfaceDevice> bicicleSubsystemsForImport = new List<ParameterInterfaceDevice>();
            bicicleSubsystemsForImport.Add(motorController);
            bicicleSubsystemsForImport.Add(userInterface);

            ParameterSerializer xmlSerialHelper = new ParameterSerializer();
            XmlDocument XMLDocument = new XmlDocument();
            XMLDocument.Load(FilePath);

            XMLSigner signer = new XMLSigner(XMLSignKey);
            // Verification happens before any write, so a file that fails it changes nothing on
            // the bike.
            if (false == signer.VerifySignedXml(XMLDocument))
                throw new Exception("Not a valid XML file.");

            //Controller config write - Factory default
            MultiParameterWriter mpw = new MultiParameterWriter();
            mpw.StringMessageCompleted = "Controller config defaulted";
            List<MultiParameterWriter.ParameterWriteContext> lm = new List<MultiParameterWriter.ParameterWriteContext>()
            {
                new MultiParameterWriter.ParameterWriteContext(motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT), MotorController.CONFIGCOMMAND_DEFAULT)
            };
            mpw.WriteADictionaryOfParametersBlocking(lm, backgroundWorker, 0, 10);
            Thread.Sleep(400);//Give MC some time to finnish...

            List<ParameterSerializer.CustomParameterXMLImportSort> customParameterSort = new List<ParameterSerializer.CustomParameterXMLImportSort>();
            // Within the motor controller the configuration name parameter is imported first, and
            // the motor controller is imported before the user interface.
            customParameterSort.Add(new ParameterSerializer.CustomParameterXMLImportSort(motorController.GetType(), MotorController.MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_CONFIGURATION_NAME, ParameterSerializer.CustomDeviceXMLImportSort.SORT_OPTION.TO_FRONT));

            List<ParameterSerializer.CustomDeviceXMLImportSort> customDeviceSort = new List<ParameterSerializer.CustomDeviceXMLImportSort>();
            customDeviceSort.Add(new ParameterSerializer.CustomDeviceXMLImportSort(motorController.GetType(), ParameterSerializer.CustomDeviceXMLImportSort.SORT_OPTION.TO_FRONT));

            // With ignoreErrors, a failing parameter does not stop the import, so the re-init
            // command below still runs.
            xmlSerialHelper.ImportXMLSettings(bicicleSubsystemsForImport, XMLDocument, backgroundWorker, ignoreErrors: true, customDeviceXMLImportOrder: customDeviceSort, customParameterXMLImportOrder: customParameterSort);

            mpw.StringMessageCompleted = "Controller config re-initialized";
            List<MultiParameterWriter.ParameterWriteContext> lmcr = new List<MultiParameterWriter.ParameterWriteContext>()
            {
                new MultiParameterWriter.ParameterWriteContext(motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_CONFIG_DEFAULT), MotorController.CONFIGCOMMAND_REINIT)
            };
            mpw.WriteADictionaryOfParametersBlocking(lmcr, backgroundWorker, 95, 100, 0);
            Thread.Sleep(400);//Give MC some time to finnish...
            // The closing message is chosen by CancellationPending at the very end and is sent
            // only when the worker reports progress.
            if ((backgroundWorker != null) && (backgroundWorker.WorkerReportsProgress))
            {
                if (backgroundWorker.CancellationPending)
                    backgroundWorker.ReportProgress(100, "XML Import cancelled");
                else
                    backgroundWorker.ReportProgress(100, "XML Import completed");
            }
        }
        #endregion
        #region Device Overload hooks
        /// <summary>
        /// Called during component detection right after the matching device is created, so derived
        /// classes can adjust it; the base versions do nothing.
        /// </summary>
        protected internal virtual void MotorControllerInitHook()
        {
        }
        protected internal virtual void BatteryInitHook()
        {
        }
        protected internal virtual void UserInterfaceInitHook()
        {
        }
        #endregion
        #region OverView helpers
        /// <summary>
        /// The overview covers only the motor controller's parameters.
        /// </summary>
        public ParameterOverview GenerateParameterOverview()
        {
            ParameterOverview overview = new ParameterOverview(_parameterInterfaceController);
            overview.AddDevice(motorController);
            return overview;
        }
        #endregion
    }
}
