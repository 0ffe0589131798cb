/*
 * Main dealer window. It turns the bike overview picture into coloured clickable zones, one per
 * bike part, plus a colour legend. It shows or hides admin and logging controls by the logged-in
 * user's role, and handles switching from one connected bike to another. The constructor builds
 * the zones, hooks the user-change event, applies resource configuration and branding, and ends by
 * calling SetCurrentlyConnectedBike with null so the form starts disconnected.
 * SetCurrentlyConnectedBike first undoes everything tied to the previous bike, then stores the new
 * one. It then either paints the part zones purple or wires up the new bike's status event and
 * permission controls. The proposed next service odometer is produced from the fixed service
 * interval through a ToString override on its control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Timers;
using System.Windows.Forms;
using Selravo.Datainterfaces.PEAKCANInterface;
using MelroVel.Interface;
using RalvoLix.ControlsReflection;
using RalvoLix.Controls;
using RalvoLix.Forms;
using RalvoLix.UserManagement;
using Selravo.ParameterInterface.GUI;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.DealerTool.Forms;
using Selravo.Programs.Brabemex.DealerTool.Properties;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using ZedGraph;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    public partial class frmMain : Form
    {
        // The default value for the service interval of the bike
        private UInt32 DEFAULT_BIKE_SERVICE_INTERVAL = 500;

        /// <summary>
        /// Built from the directory of the entry executable with a trailing backslash, so a file
        /// name can be appended directly. The null-forgiving operator assumes the process has an
        /// entry assembly.
        /// </summary>
        public readonly string XML_STORAGE_DIRECTORY = Path.GetDirectoryName(Assembly.GetEntryAssembly()!.Location) + "\\XML\\";
        /// <summary>
        /// Same base directory as XML_STORAGE_DIRECTORY, with a FW subfolder and a trailing
        /// backslash.
        /// </summary>
        public readonly string FIRMWARE_STORAGE_DIRECTORY = Path.GetDirectoryName(Assembly.GetEntryAssembly()!.Location) + "\\FW\\";

        public InterfaceConfiguration mainUserInterfaceConfiguration;

        /// <summary>
        /// Null while no bike is connected. Only SetCurrentlyConnectedBike replaces it, and only
        /// after releasing the previous instance.
        /// </summary>
        private Pedelec? _currentlyConnectedBike = null;

        /// <summary>
        /// Wraps picSystemOverview and holds every clickable and label zone created in the
        /// constructor; it can only be built after InitializeComponent has created that picture
        /// box.
        /// </summary>
        private InteractivePicturebox? _interactiveOverviewPicture;

        private ChildFormManager _childFormManager;

        /// <summary>
        /// When true, every call to SetCurrentlyConnectedBike with a non-null bike opens the
        /// parameter analyzer.
        /// </summary>
        private bool _enableParameterAnalyzer = false;
        /// <summary>
        /// Set in the constructor together with _simulatedBikeDataFile. It is true exactly when a
        /// non-blank simulated bike XML path was passed, and false with a null file otherwise.
        /// </summary>
        private bool _simulatedBikeEnabled = false;
        private bool _fullScreenModeEnabled = false;
        private string? _simulatedBikeDataFile = null;

        private DataInterfaceState interfaceState;

        private frmCheckTheBike? checkBikeForm = null;

        /// <summary>
        /// Part zones on the overview picture. Whenever no bike is connected,
        /// SetCurrentlyConnectedBike repaints them purple and replaces their tooltips.
        /// </summary>
        private InteractivePicturebox.ClickableZone? userInterfaceClickZone;
        private InteractivePicturebox.ClickableZone? ButtonClickZone;
        private InteractivePicturebox.ClickableZone? speedSensorClickZone;
        private InteractivePicturebox.ClickableZone? batteryClickZone;
        private InteractivePicturebox.ClickableZone? motorControllerClickZone;
        private InteractivePicturebox.ClickableZone? motorClickZone;
        private InteractivePicturebox.ClickableZone? bbSensorClickZone;
        private InteractivePicturebox.ClickableZone? headLightClickZone;
        private InteractivePicturebox.ClickableZone? tailLightClickZone;

        /// <summary>
        /// Legend zones are label zones without a click handler, each coloured like the part status
        /// it explains.
        /// </summary>
        private InteractivePicturebox.ClickableZone? legendaBikeOverviewOK;
        private InteractivePicturebox.ClickableZone? legendaBikeOverviewErrors;
        private InteractivePicturebox.ClickableZone? legendaBikeOverviewNoComm;
        private InteractivePicturebox.ClickableZone? legendaBikeOverviewUnknown;

        private System.Timers.Timer _loginDelayTimer;

        private UserAuthentication? _userAuthenticator = null;

        private IDataInterfaceConfig DataInterfaceConfig { get; set; }

        private IDataInterface DataInterface { get; set; }

        private MotorController.MOTOR_POSITION _previousMotorPosition;
        private MotorController.BATTERY_POSITION _previousBatteryPosition;

        private frmFirmwareUpdate? firmwareUpdateDialog = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picSystemOverview;
        private System.Windows.Forms.PictureBox picLogoBanner;
        private System.Windows.Forms.GroupBox grpImage;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnSelectConnection;
        private ModernLabel lblConnectionStatus;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainerLeft;
        private System.Windows.Forms.ContextMenuStrip windowContextMenu;
        private System.Windows.Forms.ToolStripMenuItem fullscreenModeToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLogonButton;
        private System.Windows.Forms.ToolStripStatusLabel toolStripAuthenticationLevelLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabelDealerToolVersion;
        private System.Windows.Forms.Label lblContactInfo;
        private System.Windows.Forms.Label lblSensor;
        private System.Windows.Forms.Label lblButtons;
        private System.Windows.Forms.Button SelectSensor1;
        private System.Windows.Forms.Button SelectSensor2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFiller;
        private System.Windows.Forms.Timer tmrGUIUpdate;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabSystemOverview;
        private System.Windows.Forms.GroupBox grpOverviewButtons;
        private System.Windows.Forms.Button btnMotorSupportAdjustment;
        private System.Windows.Forms.Button buttonLiveLogging;
        private System.Windows.Forms.Button btnDirectMotorControl;
        private System.Windows.Forms.Button btnMotorControllerErrorLog;
        private System.Windows.Forms.Button btnGenerateXML;
        private System.Windows.Forms.GroupBox grpMotorControllerProperties;
        private System.Windows.Forms.GroupBox grpMotorControllerDeviceInfo;
        private System.Windows.Forms.GroupBox grpUserInterfaceDeviceInfo;
        private ParameterEditControl valUserInterfaceSoftwareVersion;
        private ParameterEditControl valUserInterfaceHardwareRevision;
        private System.Windows.Forms.GroupBox grpUserInterfaceDeviceStatus;
        private ParameterEditControl valUserInterfaceSerialNumber;
        private ParameterEditControl valHMIDisplayType;
        private ParameterEditControl valUserInterfaceStatus;
        private ParameterEditControl valMotorControllerBootloaderVersion;
        private ParameterEditControl valMotorControllerSoftwareVersion;
        private ParameterEditControl valMotorControllerHardwareRevision;
        private ParameterEditControl valMotorControllerSerialNumber;
        private System.Windows.Forms.GroupBox grpOverviewGeneric;
        private System.Windows.Forms.GroupBox grpMotorController;
        private ParameterEditControl valProposedNextServiceODO;
        private ParameterEditControl valCurrentServiceODO;
        private ParameterEditControl parODOManufacture;
        private ParameterEditControl valODO;
        private ParameterEditControl valFrameNumber;
        private System.Windows.Forms.GroupBox grpUserInterfaceDisplay;
        private System.Windows.Forms.Panel pnlSupportLevelRecording;
        private System.Windows.Forms.Button btnSupportLevelRecording;
        private ParameterEditControl parHMIPassword;
        private ParameterEditControl parHMIPasswordOnOff;
        private ParameterEditControl valHMILayoutMode;
        private ParameterEditControl valHMISupportFactor;
        private ParameterEditControl valHMISupportMode;
        private ParameterEditControl valHMIDistanceUnit;
        private ParameterEditControl valPulses;
        private System.Windows.Forms.Button btnPrintReportmanufacturer;
        private System.Windows.Forms.Button btnCheckBike;
        private System.Windows.Forms.GroupBox grpAdvise;
        private ModernTextbox textBoxAdvise;

        public frmMain(bool enableParameterAnalyzer, UserAuthentication userAuthenticator, string? useSimulatedBikeXML = null)
        {
            // Store the function call parameters
            _enableParameterAnalyzer = enableParameterAnalyzer;
            _userAuthenticator = userAuthenticator;

            // Set the main state of the form
            this.WindowState = FormWindowState.Maximized;

            // A null, empty or whitespace-only path leaves simulation off. Any other text is
            // stored exactly as given, without checking here that the file exists.
            if(!String.IsNullOrWhiteSpace(useSimulatedBikeXML))
            {
                _simulatedBikeDataFile = useSimulatedBikeXML;
                _simulatedBikeEnabled = true;
            }
            else
            {
                _simulatedBikeDataFile = null;
                _simulatedBikeEnabled = false;
            }

            // Must run before the zones are built, because it creates picSystemOverview and the
            // other designer controls the rest of the constructor uses.
            InitializeComponent();

            // Create an interactive overview picture from the regular picture control
            _interactiveOverviewPicture = new InteractivePicturebox(this.picSystemOverview);

            // Initialize the childform manager
            _childFormManager = new ChildFormManager(this);

            // Load the available external bike connections
            BikeConnection.LoadAvailableBikeConnections();

            // Transform the machine overview picture into a clickable interface
            userInterfaceClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(515, 40), new Size(50, 50)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Scherm", "");

            // Every part zone routes its clicks to selectOverviewTab and gets its starting colour
            // from setColorAccordingToDeviceState; positions and sizes are picture coordinates,
            // with square or round shapes per part.
            ButtonClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(490, 50), new Size(25, 25)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Knoppen systeem", "");

            motorClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxRoundZone(new Point(615, 320), new Size(80, 80)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Motor", "");

            batteryClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(130, 165), new Size(95, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Batterij", "");

            bbSensorClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxRoundZone(new Point(385, 320), new Size(80, 80)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "BB set sensor", "");

            speedSensorClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(605, 310), new Size(50, 30)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Snelheid sensor", "");

            // This is the only part zone that starts as NO_COMMUNICATION rather than UNKNOWN.
            // SetCurrentlyConnectedBike(null) at the end of the constructor repaints all part
            // zones purple anyway.
            motorControllerClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(225, 165), new Size(55, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.NO_COMMUNICATION),
                this.selectOverviewTab, "Motor controller", "");

            tailLightClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(100, 165), new Size(30, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Achterlicht", "");

            headLightClickZone = _interactiveOverviewPicture.AddClickableZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(580, 175), new Size(45, 45)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                this.selectOverviewTab, "Voorlicht", "");

            // Transform the machine legenda into a clickable interface
            legendaBikeOverviewOK = _interactiveOverviewPicture.AddLabelZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(45, 530), new Size(190, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.OK),
                "Ok", null, "");

            // Legend entries are added with AddLabelZone and a null handler, so they show a colour
            // and a caption but trigger no action. The four entries sit side by side at the same
            // height, each 190 wide.
            legendaBikeOverviewErrors = _interactiveOverviewPicture.AddLabelZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(235, 530), new Size(190, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.ERRORS),
                "Fout", null, "");

            legendaBikeOverviewNoComm = _interactiveOverviewPicture.AddLabelZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(425, 530), new Size(190, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.NO_COMMUNICATION),
                "Geen comm.", null, "");

            legendaBikeOverviewUnknown = _interactiveOverviewPicture.AddLabelZone(
                new InteractivePicturebox.PictureboxSquareZone(new Point(615, 530), new Size(190, 40)),
                this.setColorAccordingToDeviceState(Pedelec.PedelecPartStatus.UNKNOWN),
                "Testen", null, "");
                                            

            //Set the correct version in the title bar
            toolStripLabelDealerToolVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();

            // Subscribed before the trigger on the next line, so the role-based visibility is also
            // applied for the user who is already logged in.
            _userAuthenticator.CurrentAuthenticatedUserChanged += LocalUserManager_CurrentUserChanged;

            // Called right after the subscription, so any event it raises reaches
            // LocalUserManager_CurrentUserChanged. That sets button and group visibility for the
            // current user before the form is first shown.
            _userAuthenticator.TriggerAuthenticatdUserChangedEvent();

            // Update all controlmaps from graphicusercontrol controls
            GraphicUserInterfaceControl.ApplyResourceConfiguration(this, "default");
            // Runs after ApplyResourceConfiguration. Both use the default change set, which the
            // tooltip lookups below read too.
            GraphicUserInterfaceControl.ApplyBranding(this, "default");

            // Any failure in these lookups is swallowed and construction continues: a missing
            // change set, form entry or custom property, or a value that is not a string. Tooltips
            // assigned before the failure stay; the rest stay unset. The lookups are keyed by
            // this.Name, so renaming the form changes which entries are found.
            try
            {
                //Get CustomProperty from ResourceConfig for pop-up windows
                this.legendaBikeOverviewOK.toolTipText = (string)GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default").GetInterfaceFormChanges(this.Name).GetCustomProperty("legendaBikeOverviewOKToolTipText").Value;
                this.legendaBikeOverviewErrors.toolTipText = (string)GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default").GetInterfaceFormChanges(this.Name).GetCustomProperty("legendaBikeOverviewErrorsToolTipText").Value;
                this.legendaBikeOverviewUnknown.toolTipText = (string)GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default").GetInterfaceFormChanges(this.Name).GetCustomProperty("legendaBikeOverviewUnknownToolTipText").Value;

                // The same grpAdviseToolTipText property feeds both the group box and the text box
                // inside it, each through its own new ToolTip instance.
                new ToolTip().SetToolTip(this.grpAdvise, (string)GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default").GetInterfaceFormChanges(this.Name).GetCustomProperty("grpAdviseToolTipText").Value);
                new ToolTip().SetToolTip(this.textBoxAdvise, (string)GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default").GetInterfaceFormChanges(this.Name).GetCustomProperty("grpAdviseToolTipText").Value);
        }
            catch
            {

            }

            //Override the toString function for the required parameter
            valProposedNextServiceODO.ToStringOverride = getNextProposedServiceODO;



            // Starts the form disconnected. No previous bike exists yet, so only the null branch
            // runs: controls are disabled and the part zones turn purple.
            this.SetCurrentlyConnectedBike(null);
        }

        /// <summary>
        /// Handles the conversion of the battery current value to
        /// an unsigned value for the display on the barlevel graphs
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private double BatteryCurrentBarValueCall(BarLevelControl barLevelControl, double newValue)
        {
            // Positive values mean charging: the value is returned unchanged with a green bar.
            // Zero and negative values count as discharge: the bar turns orange and the magnitude
            // is returned. For example, -3.5 becomes 3.5 labelled Discharge Current, and 0 stays 0
            // under the discharge label. The passed control's caption and colour are overwritten
            // on every call, so they follow the sign of the latest value.
            if(newValue > 0)
            {
                barLevelControl.ValueName = "Charging" + Environment.NewLine + "Current";
                barLevelControl.BarFillColor = Color.Green;

                return newValue;
            }
            else
            {
                barLevelControl.ValueName = "Discharge" + Environment.NewLine + "Current";
                barLevelControl.BarFillColor = Color.Orange;

                return Math.Abs(newValue);
            }
        }

        /// <summary>
        /// Handle changes in the user authentication level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="u"></param>
        private void LocalUserManager_CurrentUserChanged(object? sender, RalvoLix.UserManagement.User u)
        {
            // The status strip shows the user name, not the role.
            toolStripAuthenticationLevelLabel.Text = u.UserName;

            // ADMIN shows live logging, XML generation, motor support adjustment and the user
            // interface device info group. Every other role hides the last three; live logging is
            // settled by the next block.
            if(u.UserRole == UserManager.UserRoles.ADMIN)
            {
                this.buttonLiveLogging.Visible = true;
                this.btnGenerateXML.Visible = true;
                this.btnMotorSupportAdjustment.Visible = true;
                this.grpUserInterfaceDeviceInfo.Visible = true;
            }
            else
            {
                this.btnGenerateXML.Visible = false;
                this.btnMotorSupportAdjustment.Visible = false;
                this.grpUserInterfaceDeviceInfo.Visible = false;
            }

            // Live logging visibility is decided again here: FACTORY shows it and DEALER hides it.
            // ADMIN matches neither branch and keeps the visible state set above. Any other role
            // keeps whatever visibility the button already had.
            if(u.UserRole == UserManager.UserRoles.FACTORY)
            {
                // enable to livelogging button
                this.buttonLiveLogging.Visible = true;
            }
            else if(u.UserRole == UserManager.UserRoles.DEALER)
            {
                // Hide the livelogging button
                this.buttonLiveLogging.Visible = false;
            }
        }

        /// <summary>
        /// Ignores the value passed in by the control and always returns the fixed interval as
        /// text, such as "500". valProposedNextServiceODO displays this through its
        /// ToStringOverride.
        /// </summary>
        private string getNextProposedServiceODO(object? value)
        {
            return DEFAULT_BIKE_SERVICE_INTERVAL.ToString();
        }

        /// <summary>
        /// Turns entered kilometres into an absolute service odometer by adding the bike's current
        /// ODO in km; for example, "500" with an ODO of 1200 gives 1700. UInt32.Parse throws on
        /// blank, non-numeric, negative or too-large text. A connected bike is required because
        /// _currentlyConnectedBike is dereferenced without a check.
        /// </summary>
        private object WriteNextServiceODO(string valueText)
        {
            return UInt32.Parse(valueText) + Convert.ToUInt32(_currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODO).Get("km"));
        }

        /// <summary>
        /// Complete the necessary actions for a connection make and or break
        /// </summary>
        /// <param name="newBike"></param>
        private void SetCurrentlyConnectedBike(Pedelec? newBike)
        {
            // Was there a bike previously connected?
            if (_currentlyConnectedBike != null)
            {
                // Each teardown step sits in its own try, so a failure in one, such as Disconnect
                // throwing, does not skip the rest. Unsubscribing the status event first keeps
                // status events raised during the disconnect from reaching
                // NewBikeConnectionStatus. Passing the bike that is already connected also runs
                // this teardown, including Disconnect, before the same instance is stored and
                // registered again.
                try
                {
                    _currentlyConnectedBike.NewInterfaceStatus -= NewBikeConnectionStatus;
                }
                catch { }

                // Deregister all handlers from the previous bike instance
                try
                {
                    // Removes the per-bike change handlers before the connection is closed, so no
                    // handler is left pointing at the old bike instance.
                    this.DeregisterBikeChangeEventHandlers();
                }
                catch { };

                // Disconnect the bike
                try
                {
                    // Disconnects the old bike before its parameter bindings and permission
                    // controls are released below; the released bike is then replaced by newBike.
                    _currentlyConnectedBike.Disconnect();
                }
                catch { }

                // Deregister all the parameter control bindings
                ParameterInterfaceHelper.RemoveAllParameterControlBindings(this);

                // Deregister all BISL controls
                _userAuthenticator.DeRegisterAllUserPermissionControls(this.Controls);
            }

            // Store the new bike
            _currentlyConnectedBike = newBike;

            // Null means disconnected. Controls are forced into the disabled state and every part
            // zone turns purple with a prompt to test the bike; the battery zone instead reads as
            // unknown. Returning here skips analyzer, event and permission registration, so the
            // next call's teardown has only the bindings to release.
            if (_currentlyConnectedBike == null)
            {
                // Force controls to show the disabled state
                SetFormInConnectedToBikeState(false, false);

                this.userInterfaceClickZone.color = Color.Purple;
                this.userInterfaceClickZone.toolTipText = "Doe test de fiets";
                this.ButtonClickZone.color = Color.Purple;
                this.ButtonClickZone.toolTipText = "Doe test de fiets";
                this.speedSensorClickZone.color = Color.Purple;
                this.speedSensorClickZone.toolTipText = "Doe test de fiets";
                this.motorControllerClickZone.color = Color.Purple;
                this.motorControllerClickZone.toolTipText = "Doe test de fiets";
                this.motorClickZone.color = Color.Purple;
                this.motorClickZone.toolTipText = "Doe test de fiets";
                this.bbSensorClickZone.color = Color.Purple;
                this.bbSensorClickZone.toolTipText = "Doe test de fiets";
                this.headLightClickZone.color = Color.Purple;
                this.headLightClickZone.toolTipText = "Doe test de fiets";
                this.tailLightClickZone.color = Color.Purple;
                this.tailLightClickZone.toolTipText = "Doe test de fiets";
                this.batteryClickZone.color = Color.Purple;
                this.batteryClickZone.toolTipText = "Onbekend";
                return;
            }

            // Only reached with a non-null bike. After this, the bike's status event and the
            // form's permission controls are registered, which is exactly what the teardown at the
            // top of this method undoes on the next call.
            if (_enableParameterAnalyzer)
            {
                OpenParameterAnalyzer();
            }

            // Bind the status event to this form
            _currentlyConnectedBike.NewInterfaceStatus += NewBikeConnectionStatus;

            // Add this forms controls to the user authenticator for usercontrol binding
            _userAuthenticator.RegisterAllUserPermissionControls(this.Controls);
        }
    }
}
