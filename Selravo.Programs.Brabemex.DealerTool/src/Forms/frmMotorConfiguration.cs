/*
 * Shows a dealer window for one motor controller with two tabs. The Configuration tab holds
 * parameter controls bound to controller parameters. The Motor Learning tab starts or aborts
 * automatic motor learning and runs short motor quick-tests. The constructor registers parameters
 * with a ParameterRefresher, binds the controls, and subscribes to the 524 value event and the
 * bike's communication event before it starts the refresher. MotorLearning status events drive the
 * learning tab and narrow or widen the refresher's set. Factory reset and a successful XML import
 * end by disconnecting and closing. FormClosing disposes the refresher and learner and removes
 * subscriptions and bindings, unless the user cancels while learning is busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.GUI;
using Selravo.ParameterInterface.ParameterOperation;
using Selravo.Programs.Brabemex.DealerTool.Properties;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.Programs.Brabemex.Pedelec2_5G.Controller;
using Selravo.ParameterInterface.Device;
using Selravo.DataTypes;
using RalvoLix.Forms;
using RalvoLix.Helper;
using RalvoLix.UserManagement;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    /// <summary>
    /// Dealer screen for one motor controller. It is tied to the Pedelec passed in and subscribes
    /// to its communication status, to learning status and to the limits parameter 524. Cleanup
    /// happens in FormClosing.
    /// </summary>
    public class frmMotorConfiguration : Form
    {
        /// <summary>
        /// The bike passed to the constructor. It is used for the communication status event,
        /// Disconnect, the XML import and the dealer-tool motor control flag.
        /// </summary>
        private Pedelec _pedelec;
        /// <summary>
        /// Read once from pedelec.motorController. Every GetParameterByID lookup in the
        /// constructor, the limit handlers and the learning check goes through it, while the
        /// quick-test writes read _pedelec.motorController again.
        /// </summary>
        private MotorController _motorController;
        /// <summary>
        /// Its LearningStatus.LearnerState decides what the learning button does and whether
        /// FormClosing asks before closing.
        /// </summary>
        private MotorLearning _motorLearning;
        /// <summary>
        /// Only CurrentAuthenticatedUser.UserRole is read. Admin makes groupBoxParameters visible,
        /// and service gets the fixed [411] learning text instead of the detailed messages.
        /// </summary>
        private UserManager _userManager;

        /// <summary>
        /// This flag is false until the learner first reports a busy state, and it is never reset
        /// afterwards. It decides whether IDLE or ERROR shows the placeholder text or validates the
        /// estimated motor.
        /// </summary>
        private bool _motorlearningHasRun;

        // Only refresh the parameters required for motor learning
        private List<Enum> motorLearningRefreshList = new List<Enum>()
        {
            MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_558,
            MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_HIGH_PASS_6163,
            MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_ENABLE_555,
            MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_CURRENT_784,
            MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_TIME_785
        };
        /// <summary>
        /// Bound to parameter 5120 in the constructor and added to the form above the tab control,
        /// so it shows on both tabs.
        /// </summary>
        private Selravo.ParameterInterface.GUI.Controls.ParameterEditControl valDirectMotorControllerStatus;
        /// <summary>
        /// The refresher polls the full set, is narrowed to motorLearningRefreshList during
        /// learning, and is widened again on IDLE or ERROR. It is paused for the duration of the
        /// XML import.
        /// </summary>
        private ParameterRefresher parameterRefresher;
        /// <summary>
        /// Used only as the open-file dialog's starting folder for XML import.
        /// </summary>
        private string _defaultXMLLocation;
        /// <summary>
        /// Replaced by a new worker on each import. It stays null until the first import, which
        /// CancelXMLImport checks before using it.
        /// </summary>
        private BackgroundWorker xmlImportBackgroundWorker;
        /// <summary>
        /// This is set only by CheckUserWheelturnAcceptance and is shared by learning and all three
        /// quick-test buttons.
        /// </summary>
        private bool _userAcceptedWheelTurn;
        /// <summary>
        /// One writer for the form, reused by every WriteParameters call from the quick-test
        /// buttons.
        /// </summary>
        private MultiParameterWriter multiParameterWriter = new MultiParameterWriter();

        private IContainer components;
        /// <summary>
        /// Holds the Configuration and Motor Learning pages. SelectedIndex 0 opens the form on
        /// Configuration.
        /// </summary>
        private TabControl tabControl;
        private TabPage tabMotorLearning;
        /// <summary>
        /// One button serves as both start and abort. Its text and Enabled state are set by the
        /// learning status handler, not by the click handler.
        /// </summary>
        private Button btnAutomaticLearning;
        /// <summary>
        /// The spinner is switched with Enabled rather than Visible, so it stays on screen in every
        /// state.
        /// </summary>
        private PictureBox picLearningProgressSpinner;
        private Label lblSafetyWarning;
        private GroupBox groupBox2;
        /// <summary>
        /// The designer sets Maximum to 8. Each LEARNING event replaces it with e.totalSteps before
        /// setting the step.
        /// </summary>
        private ProgressBar LearningProgressBar;
        private TabPage tabConfiguration;
        private Button btnDefaultConfiguration;
        private GroupBox grpImportConfiguration;
        private GroupBox grpDefaultConfiguration;
        private Label label4;
        private GroupBox groupBoxMotorCurrentConfiguration;
        private ParameterEditControl motorConfigurationLd;
        private ParameterEditControl motorConfigurationStatorResistance;
        private ParameterEditControl motorConfigurationFlux;
        private ParameterEditControl motorConfigurationPolePairs;
        private ParameterEditControl motorConfigurationLq;
        private ParameterEditControl motorConfigurationKpId;
        private ParameterEditControl motorConfigurationKpIq;
        private ParameterEditControl motorConfigurationSpeedKi;
        private ParameterEditControl motorConfigurationSpeedKp;
        private GroupBox groupBox7;
        private ParameterEditControl motorConfigurationBoostCurrent;
        private ParameterEditControl motorConfigurationBoostTime;
        private ParameterEditControl motorConfigurationBoostEnable;
        private GroupBox groupBox8;
        private SplitContainer splitContainer1;
        private GroupBox groupBox9;
        private GroupBox groupBox10;
        private ParameterEditControl motorConfigurationKiIq;
        private ParameterEditControl motorConfigurationKiId;
        private ParameterEditControl motorConfigurationGearRatio;
        private ParameterEditControl motorConfigurationMaxPhaseCurrent;
        private Panel panel1;
        /// <summary>
        /// Shows the raw 524 value and cannot be edited here. The four limit checkboxes are the way
        /// to change it.
        /// </summary>
        private ParameterEditControl parameterEditControlSetLimits;
        private GroupBox groupBox1;
        /// <summary>
        /// The four limit checkboxes share OnCheckBoxLimits_Click. Their shown state is overwritten
        /// from every new 524 value.
        /// </summary>
        private CheckBox checkBoxLimitPcbTemperature;
        private CheckBox checkBoxLimitMotorTemperature;
        private CheckBox checkBoxLimitBatteryCurrent;
        private CheckBox checkBoxLimitSpeed;
        /// <summary>
        /// Read-only multi-line text. Only the learning status handler changes it, and it clears it
        /// in each busy state.
        /// </summary>
        private TextBox txtLearningErrorInformation;
        private GroupBox groupBox3;
        private ParameterEditControl powerReductionPowerPercentage;
        private ParameterEditControl powerReductionSpeed;
        /// <summary>
        /// Disabled in every busy learner state and enabled again at IDLE or ERROR.
        /// </summary>
        private GroupBox groupBoxAdvise;
        private GroupBox groupBoxParameters;
        private ParameterEditControl valMotorMonitoringLQ;
        private ParameterEditControl valMotorMonitoringStatorResistance;
        private ParameterEditControl valMotorMonitoringLD;
        private ParameterEditControl valMotorMonitoringFlux;
        private ParameterEditControl motorConfigurationMotorPosition;
        /// <summary>
        /// Its click runs btnImportXML_Click, which pauses the refresher for the whole import.
        /// </summary>
        private Button btnImportXML;
        /// <summary>
        /// Bound to parameter 262. ChangeUser passes it the logged-in user so its per-role
        /// permission list applies.
        /// </summary>
        private ParameterEditControl parCurrentConfigurationName;
        private ParameterEditControl parMotorType;
        private ParameterEditControl parMaxMotorTemp;
        private Panel panel3;
        private PictureBox pictureBox1;
        private Label lblXMLWarning;
        /// <summary>
        /// The speed buttons and Stop each go through CheckUserWheelturnAcceptance before any
        /// write.
        /// </summary>
        private Button btnTurnMotorSpeed2;
        private Button btnTurnMotorSpeed1;
        private Button btnStopMotorQuicktest;
        /// <summary>
        /// Disabled while learning is initializing, learning or aborting. This keeps quick-test
        /// writes to 576 from running alongside learning.
        /// </summary>
        private GroupBox grpMotorQuicktest;
        private Panel panel2;

        /// <summary>
        /// pedelec.motorController and userManager.CurrentAuthenticatedUser must be non-null.
        /// InitializeComponent must run before any control is touched, and the refresher is started
        /// last, after all parameters are registered.
        /// </summary>
        public frmMotorConfiguration(Pedelec pedelec, UserManager userManager, string defaultXMLLocation)
        {
            // No argument is checked for null. A null pedelec fails on the next line, and a null
            // userManager fails at the role check.
            _pedelec = pedelec;
            _motorController = pedelec.motorController;
            _userManager = userManager;
            _defaultXMLLocation = defaultXMLLocation;
            // The learning object is created per form and disposed in FormClosing.
            _motorLearning = new MotorLearning(_motorController);

            // Initialize controls
            this.InitializeComponent();

            // Admin is the only role checked here. This line throws if no user is authenticated.
            if (_userManager.CurrentAuthenticatedUser.UserRole == UserManager.UserRoles.admin)
            {
                this.groupBoxParameters.Visible = true;
            }

            // In the designer this control carries two permission entries: Visible only for the
            // service role, and a default of Read, Write and Visible. The logged-in user is passed
            // so that this list can apply.
            parCurrentConfigurationName.ChangeUser(this, userManager.CurrentAuthenticatedUser);

            // This subscription is made before any button can start learning, so no early status
            // event is lost.
            _motorLearning.NewMotorLearningStatus += _motorLearning_NewMotorLearningStatus;

            // Create parameter refresher to refresh the parameters in a loop
            this.parameterRefresher = new ParameterRefresher(null, null);

            // Every ID in motorLearningRefreshList (558, 6163, 555, 784 and 785) is also
            // registered below. OnlyRefreshSubset narrows this set during learning.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_FLUX_4098), 1);
            // 4098, 4099, 4101 and 559 are bound below to the Ld, Lq, Flux and PolePairs controls,
            // in that order.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LD_4099), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LQ_4101), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_559), 1);

            // 4103, 4104, 4097, 4105, 4107, 4106 and 4108 are each bound below to one
            // configuration control, so the refresher keeps those controls current.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LD_4103), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LQ_4104), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_FLUX_4097), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_NUMBER_POLE_PAIRS_4105), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KP_4107), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KI_4106), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_ESTIMATOR_KP_4108), 1);

            // 519 is bound below to the gear ratio control.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_PERCENT_CUT_OFF_519), 1);
            // Refreshing 524 keeps new values arriving for the limit checkboxes through
            // FrmMotorConfiguration_NewValueEvent.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524), 1);

            // 4100 is bound below to the stator resistance control.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_THRESHOLD_4100), 1);
            // 558 and 6163 are also in motorLearningRefreshList, so they keep updating after
            // learning narrows the refresher.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_558), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_HIGH_PASS_6163), 1);

            // 555, 784 and 785 complete the learning subset. 555 and 784 feed monitoring controls,
            // and 785 is refreshed without any control in this form showing it.
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_ENABLE_555), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_CURRENT_784), 1);
            this.parameterRefresher.AddParameter(this._motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_TIME_785), 1);

            // Bind parameter controls
            valDirectMotorControllerStatus.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_CONTROL_STATE_5120);

            // The four monitoring controls on the learning tab use parameters from
            // motorLearningRefreshList, so they still update while learning has narrowed the
            // refresher.
            valMotorMonitoringFlux.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_558);
            valMotorMonitoringLD.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_HIGH_PASS_6163);
            valMotorMonitoringLQ.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_CURRENT_784);
            valMotorMonitoringStatorResistance.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_BOOST_ENABLE_555);

            // Configuration tab bindings. Each parameter here was registered above, so these
            // controls refresh until learning narrows the set and again once it widens.
            motorConfigurationLd.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_FLUX_4098);
            motorConfigurationLq.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LD_4099);
            motorConfigurationFlux.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_ESTIMATED_MOTOR_LQ_4101);
            motorConfigurationPolePairs.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_FILTER_LOW_PASS_559);
            motorConfigurationStatorResistance.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_HFI_THRESHOLD_4100);
            motorConfigurationSpeedKp.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LD_4103);
            motorConfigurationSpeedKi.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_LQ_4104);
            motorConfigurationMaxPhaseCurrent.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_FLUX_4097);
            motorConfigurationKpId.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_NUMBER_POLE_PAIRS_4105);
            motorConfigurationKpIq.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KP_4107);
            motorConfigurationKiId.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_SPEED_KI_4106);
            motorConfigurationKiIq.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_ESTIMATOR_KP_4108);
            motorConfigurationGearRatio.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_PERCENT_CUT_OFF_519);
            // This control is READ_ONLY in the designer. The limits are changed only through the
            // four checkboxes.
            parameterEditControlSetLimits.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524);

            // Checkboxes depend on value of _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524);
            _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524).NewValueEvent += FrmMotorConfiguration_NewValueEvent;

            // Set Current Configuration name parameter
            parCurrentConfigurationName.ParameterBinding = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_CONFIGURATION_NUMBER_262);

            try
            {
                MotorController.MOTOR_LIMIT currentLimits = (MotorController.MOTOR_LIMIT)Enum.ToObject(typeof(MotorController.MOTOR_LIMIT), _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524).Get(""));
            }
            catch { }

            // This handler is removed in several places: by itself, before a factory reset, before
            // an XML import, and in FormClosing. Removing a handler that is no longer attached is
            // a no-op, so the repeats are harmless.
            _pedelec.BikeCommunicationStatusChangedEvent += _bike_BikeCommunicationStatusChangedEvent;

            // Set before Start so that a status event from an earlier state cannot find the flag
            // already true.
            _motorlearningHasRun = false;

            // Start refreshing the parameters
            this.parameterRefresher.Start();
            // Focus is requested on the configuration page, which is also the page SelectedIndex 0
            // shows first.
            tabConfiguration.Focus();
        }

        /// <summary>
        /// When bike communication becomes unstable whilst this window is in use then close it (show message box and return abort to parent form)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="communicationStable"></param>
        private void _bike_BikeCommunicationStatusChangedEvent(Pedelec sender, bool communicationStable)
        {
            // Only a change to unstable is acted on. A report that communication is stable again
            // is ignored.
            if(communicationStable == false)
            {
                // Status changes can be raised off the UI thread, so all form access is marshalled
                // here.
                GUIHelper.InvokeIfRequired(this, delegate
                {
                    // Unbind to prevent multiple freezes/reconnects queued while downloading larged configurations etc.
                    try
                    {
                        // The handler is removed first so that further unstable reports, arriving
                        // while the message box is open, do not queue more boxes and Close calls.
                        _pedelec.BikeCommunicationStatusChangedEvent -= _bike_BikeCommunicationStatusChangedEvent;
                    }
                    catch { }

                    // The modal box blocks here, so DialogResult and Close run only after the user
                    // clicks OK.
                    MessageBox.Show("Diagnose heeft communicatie problemen." + System.Environment.NewLine + System.Environment.NewLine + "Dit scherm wordt gesloten.", "Communicatie probleem", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.DialogResult = DialogResult.Abort;    // Used by the parent window to detect that this window was aborted

                    // Close raises FormClosing, which disposes the refresher and learner and
                    // removes the remaining subscriptions and bindings.
                    this.Close();
                });
            }
        }

        /// <summary>
        /// Event triggered when the motorlearning thread has new events to report.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _motorLearning_NewMotorLearningStatus(MotorLearning sender, MotorLearning.MotorLearningStatusEventArgs e)
        {
            // Learning status is raised from the learning thread, so every control update below
            // runs through the UI thread.
            GUIHelper.InvokeIfRequired(this, delegate
            {
                // Only IDLE, ERROR, INITIALIZING, LEARNING and ABORTING have cases. Any other
                // state leaves every control as it is.
                switch (e.LearnerState)
                {
                    // IDLE and ERROR share this branch. These are also the two states that
                    // FormClosing treats as not busy.
                    case MotorLearning.MOTOR_LEARNER_STATE.IDLE:
                    case MotorLearning.MOTOR_LEARNER_STATE.ERROR:
                        {
                            // Learning error check
                            string learningError = string.Empty;

                            // Enable information box input again.
                            groupBoxAdvise.Enabled = true;

                            // Until a learning run has started in this form, no estimate is
                            // requested. A freshly opened form never calls GetEstimatedMotor.
                            if (_motorlearningHasRun == false)
                            {
                                // Not run the motor learning yet, give advise to run motor learning
                                txtLearningErrorInformation.Text = "Run motor learning to view advice...";
                            }
                            else
                            {
                                // Check motor configuration validity (after committing the learned motor flux, resistance and inductances)
                                try
                                {
                                    // Request estimated motor parameters first to check if valid
                                    _motorController.GetEstimatedMotor();

                                    // No errors returned when requesting the estimated motor parameters
                                    learningError = string.Empty;
                                }
                                catch (Exception exception)
                                {
                                    // Any exception from the estimate request, including a
                                    // communication failure, is reported as an invalid learning
                                    // result.
                                    learningError = exception.Message;
                                }

                                // An ERROR from the learner takes precedence over the estimate
                                // check, although the estimate request above still runs.
                                if (e.LearnerState == MotorLearning.MOTOR_LEARNER_STATE.ERROR)
                                {
                                    // Learing error reported by the motorcontroller!
                                    if (_userManager.CurrentAuthenticatedUser.UserRole == UserManager.UserRoles.service)
                                    {
                                        // Service users get this same fixed text for a learner
                                        // error and for an invalid estimate, so e.errorInfo and
                                        // the exception message never reach them.
                                        txtLearningErrorInformation.Text = "[411] Motor learning failed: please check motor, configuration and cables between motor and the motor controller.";
                                    }
                                    else
                                    {
                                        // Other roles see the learner's errorInfo appended below a
                                        // fixed explanation.
                                        txtLearningErrorInformation.Text = "An error occured during motor learning!" + System.Environment.NewLine + System.Environment.NewLine + "The following information might help debug this error:" + System.Environment.NewLine + e.errorInfo;
                                    }
                                }
                                else if(learningError != string.Empty)
                                {
                                    // Learning done, however the learning result is not valid
                                    if (_userManager.CurrentAuthenticatedUser.UserRole == UserManager.UserRoles.service)
                                    {
                                        txtLearningErrorInformation.Text = "[411] Motor learning failed: please check motor, configuration and cables between motor and the motor controller.";
                                    }
                                    else
                                    {
                                        // The message of the exception thrown by GetEstimatedMotor
                                        // is shown as the reason.
                                        txtLearningErrorInformation.Text = "Invalid motor properties were detected:" + System.Environment.NewLine + learningError;
                                    }
                                }
                                else
                                {
                                    // Reached only when the learner reported IDLE and
                                    // GetEstimatedMotor returned without throwing.
                                    txtLearningErrorInformation.Text = "Motor Learning: OK";
                                }
                            }

                            // Back to idle
                            btnAutomaticLearning.Text = "Start Automatic Motor Learning";
                            // Enabled again because INITIALIZING and ABORTING leave the button
                            // disabled.
                            btnAutomaticLearning.Enabled = true;
                            picLearningProgressSpinner.Enabled = false;
                            LearningProgressBar.Visible = false;
                            // The quick-test group comes back only here, after learning has
                            // stopped or failed.
                            grpMotorQuicktest.Enabled = true;

                            // Refresh all parameters
                            this.parameterRefresher.OnlyRefreshSubset(null, int.MaxValue, int.MaxValue);
                            // Uses the same two int.MaxValue arguments as the narrowing call in
                            // the learning button handler. Only the list differs, null here and
                            // motorLearningRefreshList there.
                            break;
                        }
                    // The button stays disabled until LEARNING turns it into Abort. The click
                    // handler aborts whenever the state is not IDLE.
                    case MotorLearning.MOTOR_LEARNER_STATE.INITIALIZING:
                        {
                            // Disable information box input.
                            groupBoxAdvise.Enabled = false;

                            // Clear information box
                            txtLearningErrorInformation.Text = "";

                            // Indicate progress
                            btnAutomaticLearning.Text = "Initializing...";
                            // The button stays disabled during INITIALIZING, so a click cannot
                            // abort before learning has started.
                            btnAutomaticLearning.Enabled = false;

                            picLearningProgressSpinner.Enabled = true;
                            // The bar is shown from the first busy state, even before any step
                            // count is known.
                            LearningProgressBar.Visible = true;
                            // Maximum is left as it is, the designer's 8 or the previous run's
                            // total, until the first LEARNING event sets it.
                            LearningProgressBar.Value = 0;

                            // Stop motor test sets (which also disable DirectCurrentControl - and cannot/should not run whilst doing autolearn)
                            grpMotorQuicktest.Enabled = false;

                            // This flag is set in every busy state, so any later IDLE or ERROR
                            // runs the estimate check.
                            _motorlearningHasRun = true;
                        }
                        break;
                    case MotorLearning.MOTOR_LEARNER_STATE.LEARNING:
                        {
                            // Disable information box input.
                            groupBoxAdvise.Enabled = false;

                            // Clear information box
                            txtLearningErrorInformation.Text = "";

                            // The button is enabled again only once learning proper has begun, and
                            // from here a click aborts.
                            btnAutomaticLearning.Text = "Abort";
                            btnAutomaticLearning.Enabled = true;
                            picLearningProgressSpinner.Enabled = true;

                            LearningProgressBar.Visible = true;
                            // Maximum is set before Value because a ProgressBar throws
                            // ArgumentOutOfRangeException when Value exceeds Maximum. A
                            // currentStep above totalSteps still throws.
                            LearningProgressBar.Maximum = e.totalSteps;
                            // Example: an event with totalSteps 8 and currentStep 3 sets Maximum
                            // to 8 and fills three of eight steps.
                            LearningProgressBar.Value = e.currentStep;

                            // Stop motor test sets (which also disable DirectCurrentControl - and cannot/should not run whilst doing autolearn)
                            grpMotorQuicktest.Enabled = false;

                            _motorlearningHasRun = true;
                        }
                        break;
                    case MotorLearning.MOTOR_LEARNER_STATE.ABORTING:
                        {
                            // Disable information box input.
                            groupBoxAdvise.Enabled = false;

                            // Clear information box
                            txtLearningErrorInformation.Text = "";

                            // The text shows that an abort is in progress until the learner
                            // reports IDLE or ERROR.
                            btnAutomaticLearning.Text = "Aborting...";
                            // While in ABORTING the button is disabled, so no click can reach
                            // AbortMotorLearning until IDLE or ERROR.
                            btnAutomaticLearning.Enabled = false;

                            picLearningProgressSpinner.Enabled = true;

                            // Value is not touched while aborting, so the bar keeps the last step
                            // from LEARNING.
                            LearningProgressBar.Visible = true;

                            // Stop motor test sets (which also disable DirectCurrentControl - and cannot/should not run whilst doing autolearn)
                            grpMotorQuicktest.Enabled = false;

                            // Set in every busy case, so even a run that goes straight to ABORTING
                            // leads to the estimate check at the next IDLE or ERROR.
                            _motorlearningHasRun = true;
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Event triggered when pressing the start/stop motor learning button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAutomaticLearningStart_Click(object sender, EventArgs e)
        {
            // Start or Stop button
            if (_motorLearning.LearningStatus.LearnerState == MotorLearning.MOTOR_LEARNER_STATE.IDLE)
            {
                // Acceptance is required to start learning, never to abort it.
                if (CheckUserWheelturnAcceptance() == true)
                {
                    // The refresher is narrowed only after StartMotorLearning returns. If the
                    // start throws, the catch skips the narrowing and the full refresh set keeps
                    // running.
                    try
                    {
                        // Start learning
                        _motorLearning.StartMotorLearning();

                        // Disable all parameter refreshing and only refresh the parameters required for motor learning
                        this.parameterRefresher.OnlyRefreshSubset(motorLearningRefreshList, int.MaxValue, int.MaxValue);
                    }
                    catch
                    {
                        // The exception detail is dropped. Only a fixed message is shown, and the
                        // refresher keeps its full set.
                        MessageBox.Show("Fout bij het starten van motor");
                    }
                }
            }
            else
            {
                // Abort learning
                _motorLearning.AbortMotorLearning();
            }
        }

        /// <summary>
        /// Dispose any non .NET framework objects (to be on the safe side, otherwise CLR may need to cleanup this memory/close connections).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDirectMotorControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Check if we're still running motor learning
            if (_motorLearning.LearningStatus.LearnerState != MotorLearning.MOTOR_LEARNER_STATE.ERROR &&
                _motorLearning.LearningStatus.LearnerState != MotorLearning.MOTOR_LEARNER_STATE.IDLE)
            {
                // Give user the option of aborting
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    // Only a close started by the user is asked about. Closes for any other reason
                    // skip both the question and the abort and go straight to the cleanup below.
                    if (MessageBox.Show("Dit scherm kan niet gesloten worden als deze modus actief is, huidige actie afbreken en dit scherm sluiten?", "Sluit afgebroken", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                    {
                        // Cancelling also skips the cleanup, so the refresher, the learning object
                        // and the event subscriptions stay live while the form remains open.
                        e.Cancel = true;
                        // Returning here skips the abort as well as the cleanup, and the learner
                        // keeps running.
                        return;
                    }

                    // Abort learning when learning is busy
                    if (_motorLearning.LearningStatus.LearnerState != MotorLearning.MOTOR_LEARNER_STATE.IDLE)
                    {
                        // The state is checked again because learning may have reached IDLE while
                        // the question was open. AbortMotorLearning is then only called while it
                        // is still busy.
                        _motorLearning.AbortMotorLearning();
                    }
                }
            }

            // Cleanup
            try { this.parameterRefresher.Dispose(); } catch { }
            // Each cleanup step has its own try, so a failure in one does not skip the steps that
            // follow.
            try { _motorLearning.Dispose(); } catch { }

            // Unbind to prevent multiple freezes/reconnects queued while downloading larged configurations etc.
            try
            {
                _pedelec.BikeCommunicationStatusChangedEvent -= _bike_BikeCommunicationStatusChangedEvent;
            }
            catch { }

            // Control bindings are removed last, after the refresher and learning object have been
            // disposed.
            ParameterInterfaceHelper.RemoveAllParameterControlBindings(this);
        }

        /// <summary>
        /// Factory reset. After a Yes it requests the default configuration, detaches the
        /// communication handler, asks for a restart, then disconnects and closes. A No changes
        /// nothing.
        /// </summary>
        private void btnDefaultConfig_Click(object sender, EventArgs e)
        {
            var res = MessageBox.Show(
                "Motor controller teugzetten naar fabrieksinstellingen?" + System.Environment.NewLine +
                "Herstart is nodig na terugzetten naar fabrieksinstellingen.", 
                "Configuratie reset", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                // If this call throws, the exception leaves the handler before the communication
                // handler is removed or anything is disconnected.
                _motorController.setMotorControllerDefaultConfiguration();

                // Unbind to prevent multiple freezes/reconnects queued while downloading larged configurations etc.
                try
                {
                    // The handler is removed before the Disconnect below, so a status change
                    // caused by that disconnect does not run the communication-lost handler.
                    _pedelec.BikeCommunicationStatusChangedEvent -= _bike_BikeCommunicationStatusChangedEvent;
                }
                catch { }
                
                // Shown before Disconnect, so the link is still up while the message is open.
                MessageBox.Show("Start de motorcontroller op nieuw op.", "Herstart motor controller.", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // The form closes straight after disconnecting. The confirmation text asks for a
                // restart of the motor controller.
                _pedelec.Disconnect();
                // Close raises FormClosing, so the refresher and learner are disposed after the
                // disconnect.
                Close();
            }
        }

        /// <summary>
        /// Update checkboxes when new values come in.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMotorConfiguration_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            // Value events may arrive off the UI thread, so the checkbox updates are marshalled
            // first.
            GUIHelper.InvokeIfRequired(this, delegate
            {
                // Enum.ToObject needs an integral value, so a non-integer newValue throws here on
                // the UI thread. Bits that none of the four flags cover are kept in currentLimits
                // but are not shown by any checkbox.
                MotorController.MOTOR_LIMIT currentLimits = (MotorController.MOTOR_LIMIT)Enum.ToObject(typeof(MotorController.MOTOR_LIMIT), e.newValue);

                // Setting CheckState from code does not raise Click, so these updates never call
                // OnCheckBoxLimits_Click and cannot start a write loop.
                checkBoxLimitPcbTemperature.CheckState = currentLimits.HasFlag(MotorController.MOTOR_LIMIT.PCB_TEMPERATURE) ? CheckState.Checked : CheckState.Unchecked;
                checkBoxLimitMotorTemperature.CheckState = currentLimits.HasFlag(MotorController.MOTOR_LIMIT.MOTOR_TEMPERATURE) ? CheckState.Checked : CheckState.Unchecked;
                checkBoxLimitSpeed.CheckState = currentLimits.HasFlag(MotorController.MOTOR_LIMIT.BICYCLE_SPEED) ? CheckState.Checked : CheckState.Unchecked;
                // Example: a value with PCB_TEMPERATURE and BATTERY_CURRENT set checks those two
                // boxes and clears Motor Temperature and Bicycle Speed.
                checkBoxLimitBatteryCurrent.CheckState = currentLimits.HasFlag(MotorController.MOTOR_LIMIT.BATTERY_CURRENT) ? CheckState.Checked : CheckState.Unchecked;
            });
        }

        /// <summary>
        /// Handle limit checkbox checked / not changing directly - only turn on/off limits by sending the command to the bike.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckBoxLimits_Click(object sender, EventArgs e)
        {
            // The as cast turns any sender that is not a CheckBox into null instead of throwing.
            CheckBox cb = sender as CheckBox;

            // This handler is shared by the four limit checkboxes. Any other sender is ignored.
            if (cb == null)
            {
                return;
            }

            // Toggle the clicked checkbox to build the new limits
            cb.Checked = !cb.Checked;

            // The checkboxes have AutoCheck off, so a click does not change them by itself. The
            // toggle above is only a local guess used to build the request, and the device value
            // arriving through FrmMotorConfiguration_NewValueEvent overwrites all four boxes
            // afterwards. For example, with only PCB checked, a click on Bicycle Speed writes
            // PCB_TEMPERATURE | BICYCLE_SPEED. If the write fails, the clicked box stays toggled
            // until the next value of 524 arrives.
            MotorController.MOTOR_LIMIT limits = 0;

            // All four boxes are read, so the value written is the whole limit set and not just
            // the clicked flag.
            if (checkBoxLimitPcbTemperature.Checked)
            {
                limits |= MotorController.MOTOR_LIMIT.PCB_TEMPERATURE;
            }

            if (checkBoxLimitMotorTemperature.Checked)
            {
                limits |= MotorController.MOTOR_LIMIT.MOTOR_TEMPERATURE;
            }

            if (checkBoxLimitSpeed.Checked)
            {
                limits |= MotorController.MOTOR_LIMIT.BICYCLE_SPEED;
            }

            if (checkBoxLimitBatteryCurrent.Checked)
            {
                limits |= MotorController.MOTOR_LIMIT.BATTERY_CURRENT;
            }

            // Apply changes
            _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_COMMAND_524).Write(limits);
        }

        /// <summary>
        /// Import XML configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImportXML_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // The dialog lists only .xml files.
            fileDialog.Filter = "XML file (*.xml)|*.xml";
            // With a null or empty location, the dialog opens in a folder of its own choosing.
            fileDialog.InitialDirectory = _defaultXMLLocation;

            // The refresher is paused before the file dialog opens so that polling does not
            // compete with the import traffic.
            this.parameterRefresher.Pause();

            // Both the dialog and the import sit inside this try, so a failure is caught and
            // control still reaches ContinueAsBeforePaused below.
            try
            {
                // Load selected file
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Unbind to prevent multiple freezes/reconnects queued while downloading larged configurations etc.
                    try
                    {
                        // For the rest of this form's life, whether or not the import succeeds, a
                        // communication drop no longer closes the form. Removing the handler here
                        // keeps hiccups during a long import from raising the close message.
                        _pedelec.BikeCommunicationStatusChangedEvent -= _bike_BikeCommunicationStatusChangedEvent;
                    }
                    catch { }

                    // Start import on background worker thread
                    frmWaitProgressDialog progressDialog = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.PROGRESS_TEXT, "Importing values to device", CancelXMLImport);

                    // Each import creates a new worker. The field always holds the latest one, and
                    // that is the worker CancelXMLImport acts on.
                    this.xmlImportBackgroundWorker = new BackgroundWorker();
                    // Without this, CancelXMLImport would skip the worker and the dialog's cancel
                    // would do nothing.
                    this.xmlImportBackgroundWorker.WorkerSupportsCancellation = true;
                    // Lets the import report progress through the worker, which the dialog's
                    // ProgressChangedHandler shows.
                    this.xmlImportBackgroundWorker.WorkerReportsProgress = true;
                    // Both dialog handlers are attached before RunWorkerAsync, so no early
                    // progress or completion event is missed.
                    this.xmlImportBackgroundWorker.ProgressChanged += progressDialog.ProgressChangedHandler;
                    this.xmlImportBackgroundWorker.RunWorkerCompleted += progressDialog.RunWorkerCompletedHandler;
                    // DoWork runs on a pool thread and receives the worker, which is how progress
                    // and cancellation reach the import. Exceptions thrown inside DoWork arrive at
                    // RunWorkerCompleted in the progress dialog, not at the catch below.
                    this.xmlImportBackgroundWorker.DoWork += (s, evtt) => { _pedelec.ImportXMLSettings(fileDialog.FileName, xmlImportBackgroundWorker); };
                    // DoWork starts on a pool thread. ShowDialog below then blocks this handler
                    // until the progress dialog closes.
                    this.xmlImportBackgroundWorker.RunWorkerAsync();

                    // Wait for process to complete and get any exceptions
                    if (progressDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result from the progress dialog disconnects and closes. Any
                        // other result leaves the form open, with the refresher resumed below.
                        MessageBox.Show("Instellingen zijn geimporteerd." + System.Environment.NewLine + System.Environment.NewLine + "Verwijder en plaats de batterij opnieuw om de nieuwe settings te activeren.", "Herstart motor controller", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Disconnect runs before Close, so the FormClosing cleanup happens after
                        // the link is down.
                        _pedelec.Disconnect();
                        Close();
                    }
                }
            }
            catch (Exception error)
            {
                // This catch only sees failures raised on the UI thread, such as the file dialog,
                // the worker setup or ShowDialog.
                MessageBox.Show("Fout bij importeren XML:" + System.Environment.NewLine + error.Message, "Import fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Ignore all if values are not in range and just refresh
            try
            {
                // Resuming runs on every path: after a cancelled dialog, after a failed import,
                // and after the Close above. Any failure while resuming is swallowed.
                this.parameterRefresher.ContinueAsBeforePaused();
            }
            catch { }
        }

        /// <summary>
        /// Cancel XML import
        /// </summary>
        private void CancelXMLImport()
        {
            // The worker is null until the first import. CancelAsync throws
            // InvalidOperationException when WorkerSupportsCancellation is false, and the IsBusy
            // test skips a worker that has already finished.
            if (this.xmlImportBackgroundWorker != null && this.xmlImportBackgroundWorker.WorkerSupportsCancellation)
            {
                // IsBusy is false once the worker has finished, so a late cancel from the dialog
                // has no effect.
                if (this.xmlImportBackgroundWorker.IsBusy)
                {
                    // CancelAsync only sets CancellationPending. The import stops only if it
                    // checks that flag on the worker it was given.
                    this.xmlImportBackgroundWorker.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Event to spin motor at speed 1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTurnMotorSpeed1_Click(object sender, EventArgs e)
        {
            // The try covers the acceptance prompt, the flag change and the writes, so a failure
            // in any of them ends in the error box.
            try
            {
                // A No returns without touching the motor or showing any error.
                if (CheckUserWheelturnAcceptance() == true)
                {
                    // The dealer-tool control flag is cleared before the writes. The control mode
                    // on 576 is listed ahead of the target speed on 4102.
                    _pedelec.SetDealertoolMotorControlDisabled(false);

                    // If the writes fail, SetDealertoolMotorControlDisabled(false) has already run
                    // and the catch below does not set it back.
                    WriteParameters("Starting motor test...", "Failed to start motor test",
                        new List<MultiParameterWriter.ParameterWriteContext>() {
                            // Set motor control
                            new MultiParameterWriter.ParameterWriteContext(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_DIRECT_MOTOR_CONTROL_576), MotorController.SUPPORT_TYPE.NORMAL),
                            // Set reference
                            new MultiParameterWriter.ParameterWriteContext(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_TARGET_SPEED_4102), new FixedPoint24(0.1))
                        });
                }
            }
            catch (Exception error)
            {
                // Logs the class name, method name and message to the console before showing the
                // message to the user.
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + error.Message);
                // When WriteParameters throws because the dialog did not return OK, error.Message
                // holds the failMessage passed to it.
                MessageBox.Show("Fout bij stoppen van de motor:" + System.Environment.NewLine + error.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event to spin motor at speed 2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTurnMotorSpeed2_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckUserWheelturnAcceptance() == true)
                {
                    // Same order as speed 1: the flag is cleared first, then the writes run.
                    _pedelec.SetDealertoolMotorControlDisabled(false);

                    // Speed 2 differs from speed 1 only in the target value written to 4102: 0.2
                    // instead of 0.1.
                    WriteParameters("Starting motor test...", "Failed to start motor test",
                        new List<MultiParameterWriter.ParameterWriteContext>() {
                            // Set motor control
                            new MultiParameterWriter.ParameterWriteContext(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_DIRECT_MOTOR_CONTROL_576), MotorController.SUPPORT_TYPE.NORMAL),
                            // Set reference
                            new MultiParameterWriter.ParameterWriteContext(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_MOTOR_TARGET_SPEED_4102), new FixedPoint24(0.2))
                        });
                }
            }
            catch (Exception error)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + error.Message);
                MessageBox.Show("Fout bij het stoppen van de motor test:" + System.Environment.NewLine + error.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event to stop the motors for quick test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStopMotorQuicktest_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckUserWheelturnAcceptance() == true)
                {
                    // Stop also goes through the acceptance prompt. Any running quick-test was
                    // started after a Yes, so by then the flag is already set and Stop proceeds
                    // without asking. It only clears direct control (NO_SUPPORT on 576) and writes
                    // no target speed.
                    _pedelec.SetDealertoolMotorControlDisabled(true);

                    // A list with one entry. It still uses the retries progress dialog and throws
                    // on anything but OK, the same as the start writes.
                    WriteParameters("Stopping motor test...", "Failed to stop motor test",
                        new List<MultiParameterWriter.ParameterWriteContext>() {
                            // Disable motor control
                            new MultiParameterWriter.ParameterWriteContext(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorController_DIRECT_MOTOR_CONTROL_576), MotorController.SUPPORT_TYPE.NO_SUPPORT)
                        });
                }
            }
            catch (Exception error)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + error.Message);
                MessageBox.Show("Fout bij het stoppen van motor test:" + System.Environment.NewLine + error.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Write multiple parameters
        /// </summary>
        /// <param name="processMessage">Message to display during writing</param>
        /// <param name="failMessage">Message to display when write failed</param>
        /// <param name="parameterWriteList">List of parameters to write</param>
        private void WriteParameters(string processMessage, string failMessage, List<MultiParameterWriter.ParameterWriteContext> parameterWriteList)
        {
            // The wait dialog blocks this thread while the writer runs asynchronously and reports
            // to the dialog. No cancel callback is passed here, unlike the XML import.
            frmWaitProgressDialog progressDialog = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.RETRIES_PROGRESS_TEXT, processMessage);

            // This call returns at once. Progress and completion go to the dialog's handlers, and
            // the dialog's result decides success below.
            this.multiParameterWriter.WriteADictionaryOfParametersAsync(parameterWriteList, progressDialog.ProgressChangedHandler, progressDialog.RunWorkerCompletedHandler);

            // ShowDialog blocks, so WriteParameters does not return before the progress dialog has
            // closed.
            if (progressDialog.ShowDialog() != DialogResult.OK)
            {
                // Any result other than OK becomes an exception carrying failMessage. The
                // quick-test handlers catch it and show it.
                throw new Exception(failMessage);
            }
        }

        /// <summary>
        /// Ask user if wheel is free to turn, and remember acceptance for later use.
        /// </summary>
        /// <returns>True if user has accepted these settings (possibly now, or before).</returns>
        private bool CheckUserWheelturnAcceptance()
        {
            // The user is only asked while acceptance is still false. Once Yes has been given, it
            // holds for the life of the form. A No leaves it false, so the next action asks again.
            if (_userAcceptedWheelTurn == false)
            {
                // Any answer other than Yes counts as refusal.
                if (MessageBox.Show(
                        "Deze functie zorgt ervoor dat de motor automatisch gaat draaien op hoge snelheid zonder gebruikers input." + System.Environment.NewLine +
                        "Tijdens het gebruik van deze funcite moet het wiel vrij zijn." + System.Environment.NewLine + System.Environment.NewLine +
                        "Als niet aan deze voorwaarden wordt voldaan kan het zorgen voor mechanische fouten en fysieke blessures." + System.Environment.NewLine + System.Environment.NewLine +
                        "Is het wiel vrij om te roteren?", 
                        "WAARSCHUWING: Eventueel blessures", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // User acceptance
                    _userAcceptedWheelTurn = true;
                }
                else
                {
                    // User refusal
                    _userAcceptedWheelTurn = false;
                }
            }

            // Example: No, then Yes, then any later call returns false, then true, then true
            // without asking.
            return _userAcceptedWheelTurn;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, only the base Form cleanup below runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form's Dispose also disposes the child controls added in
            // InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every ParameterBinding starts as null here and is set in the
        /// constructor. The limit checkboxes have AutoCheck off so that only OnCheckBoxLimits_Click
        /// can change them.
        /// </summary>
        private void InitializeComponent()
        {
            Ranges rangesMaxMotorTemp = new Ranges();
            Ranges rangesPowerPercentage = new Ranges();
            Ranges rangesPowerSpeed = new Ranges();
            Ranges rangesBoostCurrent = new Ranges();
            Ranges rangesBoostTime = new Ranges();
            Ranges rangesBoostEnable = new Ranges();
            Ranges rangesKpIq = new Ranges();
            Ranges rangesKpId = new Ranges();
            Ranges rangesSpeedKp = new Ranges();
            Ranges rangesKiIq = new Ranges();
            Ranges rangesKiId = new Ranges();
            Ranges rangesSpeedKi = new Ranges();
            Ranges rangesMotorType = new Ranges();
            Ranges rangesMotorPosition = new Ranges();
            Ranges rangesSetLimits = new Ranges();
            Ranges rangesMaxPhaseCurrent = new Ranges();
            Ranges rangesGearRatio = new Ranges();
            Ranges rangesPolePairs = new Ranges();
            Ranges rangesLq = new Ranges();
            Ranges rangesFlux = new Ranges();
            Ranges rangesStatorResistance = new Ranges();
            Ranges rangesLd = new Ranges();
            Ranges rangesConfigurationName = new Ranges();
            UserPermission permissionService = new UserPermission();
            UserPermission permissionDefault = new UserPermission();
            Ranges rangesPermissionDefault = new Ranges();
            Ranges rangesMonitoringLQ = new Ranges();
            Ranges rangesMonitoringStatorResistance = new Ranges();
            Ranges rangesMonitoringLD = new Ranges();
            Ranges rangesMonitoringFlux = new Ranges();
            Ranges rangesControllerStatus = new Ranges();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMotorConfiguration));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabConfiguration = new System.Windows.Forms.TabPage();
            this.groupBoxMotorCurrentConfiguration = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.parMaxMotorTemp = new ParameterEditControl();
            this.checkBoxLimitBatteryCurrent = new System.Windows.Forms.CheckBox();
            this.checkBoxLimitSpeed = new System.Windows.Forms.CheckBox();
            this.checkBoxLimitMotorTemperature = new System.Windows.Forms.CheckBox();
            this.checkBoxLimitPcbTemperature = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.powerReductionPowerPercentage = new ParameterEditControl();
            this.powerReductionSpeed = new ParameterEditControl();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.motorConfigurationBoostCurrent = new ParameterEditControl();
            this.motorConfigurationBoostTime = new ParameterEditControl();
            this.motorConfigurationBoostEnable = new ParameterEditControl();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.motorConfigurationKpIq = new ParameterEditControl();
            this.motorConfigurationKpId = new ParameterEditControl();
            this.motorConfigurationSpeedKp = new ParameterEditControl();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.motorConfigurationKiIq = new ParameterEditControl();
            this.motorConfigurationKiId = new ParameterEditControl();
            this.motorConfigurationSpeedKi = new ParameterEditControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.parMotorType = new ParameterEditControl();
            this.motorConfigurationMotorPosition = new ParameterEditControl();
            this.parameterEditControlSetLimits = new ParameterEditControl();
            this.motorConfigurationMaxPhaseCurrent = new ParameterEditControl();
            this.motorConfigurationGearRatio = new ParameterEditControl();
            this.motorConfigurationPolePairs = new ParameterEditControl();
            this.motorConfigurationLq = new ParameterEditControl();
            this.motorConfigurationFlux = new ParameterEditControl();
            this.motorConfigurationStatorResistance = new ParameterEditControl();
            this.motorConfigurationLd = new ParameterEditControl();
            this.grpImportConfiguration = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnImportXML = new System.Windows.Forms.Button();
            this.lblXMLWarning = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.parCurrentConfigurationName = new ParameterEditControl();
            this.grpDefaultConfiguration = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnDefaultConfiguration = new System.Windows.Forms.Button();
            this.tabMotorLearning = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBoxAdvise = new System.Windows.Forms.GroupBox();
            this.txtLearningErrorInformation = new System.Windows.Forms.TextBox();
            this.grpMotorQuicktest = new System.Windows.Forms.GroupBox();
            this.btnStopMotorQuicktest = new System.Windows.Forms.Button();
            this.btnTurnMotorSpeed2 = new System.Windows.Forms.Button();
            this.btnTurnMotorSpeed1 = new System.Windows.Forms.Button();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.valMotorMonitoringLQ = new ParameterEditControl();
            this.valMotorMonitoringStatorResistance = new ParameterEditControl();
            this.valMotorMonitoringLD = new ParameterEditControl();
            this.valMotorMonitoringFlux = new ParameterEditControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.LearningProgressBar = new System.Windows.Forms.ProgressBar();
            this.picLearningProgressSpinner = new System.Windows.Forms.PictureBox();
            this.btnAutomaticLearning = new System.Windows.Forms.Button();
            this.lblSafetyWarning = new System.Windows.Forms.Label();
            this.valDirectMotorControllerStatus = new ParameterEditControl();
            this.tabControl.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
            this.groupBoxMotorCurrentConfiguration.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpImportConfiguration.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpDefaultConfiguration.SuspendLayout();
            this.tabMotorLearning.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBoxAdvise.SuspendLayout();
            this.grpMotorQuicktest.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLearningProgressSpinner)).BeginInit();
            this.SuspendLayout();
            // tabControl
            this.tabControl.Controls.Add(this.tabConfiguration);
            this.tabControl.Controls.Add(this.tabMotorLearning);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabControl.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tabControl.Location = new System.Drawing.Point(0, 33);
            this.tabControl.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(895, 483);
            this.tabControl.TabIndex = 6;
            // tabConfiguration
            this.tabConfiguration.AutoScroll = true;
            this.tabConfiguration.Controls.Add(this.groupBoxMotorCurrentConfiguration);
            this.tabConfiguration.Controls.Add(this.grpImportConfiguration);
            this.tabConfiguration.Controls.Add(this.grpDefaultConfiguration);
            this.tabConfiguration.Location = new System.Drawing.Point(4, 26);
            this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.Size = new System.Drawing.Size(887, 453);
            this.tabConfiguration.TabIndex = 3;
            this.tabConfiguration.Text = "Configuration";
            this.tabConfiguration.UseVisualStyleBackColor = true;
            // groupBoxMotorCurrentConfiguration
            this.groupBoxMotorCurrentConfiguration.AutoSize = true;
            this.groupBoxMotorCurrentConfiguration.Controls.Add(this.groupBox1);
            this.groupBoxMotorCurrentConfiguration.Controls.Add(this.groupBox3);
            this.groupBoxMotorCurrentConfiguration.Controls.Add(this.groupBox7);
            this.groupBoxMotorCurrentConfiguration.Controls.Add(this.groupBox8);
            this.groupBoxMotorCurrentConfiguration.Controls.Add(this.panel1);
            this.groupBoxMotorCurrentConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxMotorCurrentConfiguration.Location = new System.Drawing.Point(0, 262);
            this.groupBoxMotorCurrentConfiguration.Name = "groupBoxMotorCurrentConfiguration";
            this.groupBoxMotorCurrentConfiguration.Size = new System.Drawing.Size(870, 584);
            this.groupBoxMotorCurrentConfiguration.TabIndex = 5;
            this.groupBoxMotorCurrentConfiguration.TabStop = false;
            this.groupBoxMotorCurrentConfiguration.Text = "Motor Current Configuration";
            // groupBox1
            this.groupBox1.Controls.Add(this.parMaxMotorTemp);
            this.groupBox1.Controls.Add(this.checkBoxLimitBatteryCurrent);
            this.groupBox1.Controls.Add(this.checkBoxLimitSpeed);
            this.groupBox1.Controls.Add(this.checkBoxLimitMotorTemperature);
            this.groupBox1.Controls.Add(this.checkBoxLimitPcbTemperature);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox1.Location = new System.Drawing.Point(3, 495);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(864, 86);
            this.groupBox1.TabIndex = 41;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Limits";
            // parMaxMotorTemp
            this.parMaxMotorTemp.AllowDrag = true;
            this.parMaxMotorTemp.AllowModifyingValueText = false;
            this.parMaxMotorTemp.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parMaxMotorTemp.BackColor = System.Drawing.Color.White;
            this.parMaxMotorTemp.ButtonFont = null;
            this.parMaxMotorTemp.ButtonForeColor = System.Drawing.Color.Empty;
            this.parMaxMotorTemp.ButtonTextOverride = null;
            this.parMaxMotorTemp.ComboboxOptionsEnum = null;
            this.parMaxMotorTemp.ComponentWidthOffsetOverride = 0;
            rangesMaxMotorTemp.Maximum = 0D;
            rangesMaxMotorTemp.Minimum = 0D;
            this.parMaxMotorTemp.CurrentValueRange = rangesMaxMotorTemp;
            this.parMaxMotorTemp.DisableWriteRetries = false;
            this.parMaxMotorTemp.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.parMaxMotorTemp.Enabled = false;
            this.parMaxMotorTemp.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parMaxMotorTemp.LabelWidthOffsetOverride = 0;
            this.parMaxMotorTemp.Location = new System.Drawing.Point(451, 17);
            this.parMaxMotorTemp.Margin = new System.Windows.Forms.Padding(4);
            this.parMaxMotorTemp.MinimumSize = new System.Drawing.Size(60, 20);
            this.parMaxMotorTemp.Name = "parMaxMotorTemp";
            this.parMaxMotorTemp.ParameterBinding = null;
            this.parMaxMotorTemp.ParameterFormatSpecifier = null;
            this.parMaxMotorTemp.PickValueFunction = null;
            this.parMaxMotorTemp.Size = new System.Drawing.Size(406, 26);
            this.parMaxMotorTemp.TabIndex = 36;
            this.parMaxMotorTemp.TextBoxFontOverride = null;
            this.parMaxMotorTemp.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parMaxMotorTemp.TextBoxMaxLength = 0;
            this.parMaxMotorTemp.ToolTipText = null;
            this.parMaxMotorTemp.TrackbarMaximum = 10F;
            this.parMaxMotorTemp.TrackbarMinimum = 0F;
            this.parMaxMotorTemp.TrackbarStepPrecision = 1F;
            this.parMaxMotorTemp.ValueName = "Max Motor temp";
            this.parMaxMotorTemp.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.parMaxMotorTemp.ValueText = "";
            this.parMaxMotorTemp.ValueUnit = "°C";
            // checkBoxLimitBatteryCurrent
            this.checkBoxLimitBatteryCurrent.AutoCheck = false;
            this.checkBoxLimitBatteryCurrent.AutoSize = true;
            this.checkBoxLimitBatteryCurrent.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxLimitBatteryCurrent.Location = new System.Drawing.Point(22, 56);
            this.checkBoxLimitBatteryCurrent.Name = "checkBoxLimitBatteryCurrent";
            this.checkBoxLimitBatteryCurrent.Size = new System.Drawing.Size(114, 21);
            this.checkBoxLimitBatteryCurrent.TabIndex = 4;
            this.checkBoxLimitBatteryCurrent.Text = "Battery Current";
            this.checkBoxLimitBatteryCurrent.UseVisualStyleBackColor = true;
            this.checkBoxLimitBatteryCurrent.Click += new System.EventHandler(this.OnCheckBoxLimits_Click);
            // checkBoxLimitSpeed
            this.checkBoxLimitSpeed.AutoCheck = false;
            this.checkBoxLimitSpeed.AutoSize = true;
            this.checkBoxLimitSpeed.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxLimitSpeed.Location = new System.Drawing.Point(156, 22);
            this.checkBoxLimitSpeed.Name = "checkBoxLimitSpeed";
            this.checkBoxLimitSpeed.Size = new System.Drawing.Size(106, 21);
            this.checkBoxLimitSpeed.TabIndex = 3;
            this.checkBoxLimitSpeed.Text = "Bicycle Speed";
            this.checkBoxLimitSpeed.UseVisualStyleBackColor = true;
            this.checkBoxLimitSpeed.Click += new System.EventHandler(this.OnCheckBoxLimits_Click);
            // checkBoxLimitMotorTemperature
            this.checkBoxLimitMotorTemperature.AutoCheck = false;
            this.checkBoxLimitMotorTemperature.AutoSize = true;
            this.checkBoxLimitMotorTemperature.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxLimitMotorTemperature.Location = new System.Drawing.Point(156, 56);
            this.checkBoxLimitMotorTemperature.Name = "checkBoxLimitMotorTemperature";
            this.checkBoxLimitMotorTemperature.Size = new System.Drawing.Size(142, 21);
            this.checkBoxLimitMotorTemperature.TabIndex = 2;
            this.checkBoxLimitMotorTemperature.Text = "Motor Temperature";
            this.checkBoxLimitMotorTemperature.UseVisualStyleBackColor = true;
            this.checkBoxLimitMotorTemperature.Click += new System.EventHandler(this.OnCheckBoxLimits_Click);
            // checkBoxLimitPcbTemperature
            this.checkBoxLimitPcbTemperature.AutoCheck = false;
            this.checkBoxLimitPcbTemperature.AutoSize = true;
            this.checkBoxLimitPcbTemperature.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxLimitPcbTemperature.Location = new System.Drawing.Point(22, 22);
            this.checkBoxLimitPcbTemperature.Name = "checkBoxLimitPcbTemperature";
            this.checkBoxLimitPcbTemperature.Size = new System.Drawing.Size(127, 21);
            this.checkBoxLimitPcbTemperature.TabIndex = 1;
            this.checkBoxLimitPcbTemperature.Text = "PCB Temperature";
            this.checkBoxLimitPcbTemperature.UseVisualStyleBackColor = true;
            this.checkBoxLimitPcbTemperature.Click += new System.EventHandler(this.OnCheckBoxLimits_Click);
            // groupBox3
            this.groupBox3.Controls.Add(this.powerReductionPowerPercentage);
            this.groupBox3.Controls.Add(this.powerReductionSpeed);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox3.Location = new System.Drawing.Point(3, 438);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(864, 57);
            this.groupBox3.TabIndex = 38;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Power Reduction";
            // powerReductionPowerPercentage
            this.powerReductionPowerPercentage.AllowDrag = true;
            this.powerReductionPowerPercentage.AllowModifyingValueText = false;
            this.powerReductionPowerPercentage.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.powerReductionPowerPercentage.BackColor = System.Drawing.Color.White;
            this.powerReductionPowerPercentage.ButtonFont = null;
            this.powerReductionPowerPercentage.ButtonForeColor = System.Drawing.Color.Empty;
            this.powerReductionPowerPercentage.ButtonTextOverride = null;
            this.powerReductionPowerPercentage.ComboboxOptionsEnum = null;
            this.powerReductionPowerPercentage.ComponentWidthOffsetOverride = 0;
            rangesPowerPercentage.Maximum = 0D;
            rangesPowerPercentage.Minimum = 0D;
            this.powerReductionPowerPercentage.CurrentValueRange = rangesPowerPercentage;
            this.powerReductionPowerPercentage.DisableWriteRetries = false;
            this.powerReductionPowerPercentage.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.powerReductionPowerPercentage.Enabled = false;
            this.powerReductionPowerPercentage.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.powerReductionPowerPercentage.LabelWidthOffsetOverride = 60;
            this.powerReductionPowerPercentage.Location = new System.Drawing.Point(451, 21);
            this.powerReductionPowerPercentage.Margin = new System.Windows.Forms.Padding(4);
            this.powerReductionPowerPercentage.MinimumSize = new System.Drawing.Size(60, 20);
            this.powerReductionPowerPercentage.Name = "powerReductionPowerPercentage";
            this.powerReductionPowerPercentage.ParameterBinding = null;
            this.powerReductionPowerPercentage.ParameterFormatSpecifier = null;
            this.powerReductionPowerPercentage.PickValueFunction = null;
            this.powerReductionPowerPercentage.Size = new System.Drawing.Size(406, 26);
            this.powerReductionPowerPercentage.TabIndex = 36;
            this.powerReductionPowerPercentage.TextBoxFontOverride = null;
            this.powerReductionPowerPercentage.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.powerReductionPowerPercentage.TextBoxMaxLength = 0;
            this.powerReductionPowerPercentage.ToolTipText = null;
            this.powerReductionPowerPercentage.TrackbarMaximum = 10F;
            this.powerReductionPowerPercentage.TrackbarMinimum = 0F;
            this.powerReductionPowerPercentage.TrackbarStepPrecision = 1F;
            this.powerReductionPowerPercentage.ValueName = "Power";
            this.powerReductionPowerPercentage.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.powerReductionPowerPercentage.ValueText = "";
            this.powerReductionPowerPercentage.ValueUnit = "%";
            // powerReductionSpeed
            this.powerReductionSpeed.AllowDrag = true;
            this.powerReductionSpeed.AllowModifyingValueText = false;
            this.powerReductionSpeed.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.powerReductionSpeed.BackColor = System.Drawing.Color.White;
            this.powerReductionSpeed.ButtonFont = null;
            this.powerReductionSpeed.ButtonForeColor = System.Drawing.Color.Empty;
            this.powerReductionSpeed.ButtonTextOverride = null;
            this.powerReductionSpeed.ComboboxOptionsEnum = null;
            this.powerReductionSpeed.ComponentWidthOffsetOverride = 0;
            rangesPowerSpeed.Maximum = 0D;
            rangesPowerSpeed.Minimum = 0D;
            this.powerReductionSpeed.CurrentValueRange = rangesPowerSpeed;
            this.powerReductionSpeed.DisableWriteRetries = false;
            this.powerReductionSpeed.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.powerReductionSpeed.Enabled = false;
            this.powerReductionSpeed.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.powerReductionSpeed.LabelWidthOffsetOverride = 0;
            this.powerReductionSpeed.Location = new System.Drawing.Point(7, 21);
            this.powerReductionSpeed.Margin = new System.Windows.Forms.Padding(4);
            this.powerReductionSpeed.MinimumSize = new System.Drawing.Size(60, 20);
            this.powerReductionSpeed.Name = "powerReductionSpeed";
            this.powerReductionSpeed.ParameterBinding = null;
            this.powerReductionSpeed.ParameterFormatSpecifier = null;
            this.powerReductionSpeed.PickValueFunction = null;
            this.powerReductionSpeed.Size = new System.Drawing.Size(391, 26);
            this.powerReductionSpeed.TabIndex = 35;
            this.powerReductionSpeed.TextBoxFontOverride = null;
            this.powerReductionSpeed.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.powerReductionSpeed.TextBoxMaxLength = 0;
            this.powerReductionSpeed.ToolTipText = null;
            this.powerReductionSpeed.TrackbarMaximum = 10F;
            this.powerReductionSpeed.TrackbarMinimum = 0F;
            this.powerReductionSpeed.TrackbarStepPrecision = 1F;
            this.powerReductionSpeed.ValueName = "Speed";
            this.powerReductionSpeed.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.powerReductionSpeed.ValueText = "";
            this.powerReductionSpeed.ValueUnit = "km/h";
            // groupBox7
            this.groupBox7.Controls.Add(this.motorConfigurationBoostCurrent);
            this.groupBox7.Controls.Add(this.motorConfigurationBoostTime);
            this.groupBox7.Controls.Add(this.motorConfigurationBoostEnable);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox7.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox7.Location = new System.Drawing.Point(3, 354);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(864, 84);
            this.groupBox7.TabIndex = 36;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Boost";
            // motorConfigurationBoostCurrent
            this.motorConfigurationBoostCurrent.AllowDrag = true;
            this.motorConfigurationBoostCurrent.AllowModifyingValueText = false;
            this.motorConfigurationBoostCurrent.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationBoostCurrent.BackColor = System.Drawing.Color.White;
            this.motorConfigurationBoostCurrent.ButtonFont = null;
            this.motorConfigurationBoostCurrent.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationBoostCurrent.ButtonTextOverride = null;
            this.motorConfigurationBoostCurrent.ComboboxOptionsEnum = null;
            this.motorConfigurationBoostCurrent.ComponentWidthOffsetOverride = -22;
            rangesBoostCurrent.Maximum = 0D;
            rangesBoostCurrent.Minimum = 0D;
            this.motorConfigurationBoostCurrent.CurrentValueRange = rangesBoostCurrent;
            this.motorConfigurationBoostCurrent.DisableWriteRetries = false;
            this.motorConfigurationBoostCurrent.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationBoostCurrent.Enabled = false;
            this.motorConfigurationBoostCurrent.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationBoostCurrent.LabelWidthOffsetOverride = 60;
            this.motorConfigurationBoostCurrent.Location = new System.Drawing.Point(451, 52);
            this.motorConfigurationBoostCurrent.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationBoostCurrent.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationBoostCurrent.Name = "motorConfigurationBoostCurrent";
            this.motorConfigurationBoostCurrent.ParameterBinding = null;
            this.motorConfigurationBoostCurrent.ParameterFormatSpecifier = "ampere";
            this.motorConfigurationBoostCurrent.PickValueFunction = null;
            this.motorConfigurationBoostCurrent.Size = new System.Drawing.Size(406, 26);
            this.motorConfigurationBoostCurrent.TabIndex = 37;
            this.motorConfigurationBoostCurrent.TextBoxFontOverride = null;
            this.motorConfigurationBoostCurrent.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationBoostCurrent.TextBoxMaxLength = 0;
            this.motorConfigurationBoostCurrent.ToolTipText = null;
            this.motorConfigurationBoostCurrent.TrackbarMaximum = 10F;
            this.motorConfigurationBoostCurrent.TrackbarMinimum = 0F;
            this.motorConfigurationBoostCurrent.TrackbarStepPrecision = 1F;
            this.motorConfigurationBoostCurrent.ValueName = "Current";
            this.motorConfigurationBoostCurrent.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationBoostCurrent.ValueText = "";
            this.motorConfigurationBoostCurrent.ValueUnit = "A";
            // motorConfigurationBoostTime
            this.motorConfigurationBoostTime.AllowDrag = true;
            this.motorConfigurationBoostTime.AllowModifyingValueText = false;
            this.motorConfigurationBoostTime.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationBoostTime.BackColor = System.Drawing.Color.White;
            this.motorConfigurationBoostTime.ButtonFont = null;
            this.motorConfigurationBoostTime.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationBoostTime.ButtonTextOverride = null;
            this.motorConfigurationBoostTime.ComboboxOptionsEnum = null;
            this.motorConfigurationBoostTime.ComponentWidthOffsetOverride = 0;
            rangesBoostTime.Maximum = 0D;
            rangesBoostTime.Minimum = 0D;
            this.motorConfigurationBoostTime.CurrentValueRange = rangesBoostTime;
            this.motorConfigurationBoostTime.DisableWriteRetries = false;
            this.motorConfigurationBoostTime.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationBoostTime.Enabled = false;
            this.motorConfigurationBoostTime.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationBoostTime.LabelWidthOffsetOverride = 60;
            this.motorConfigurationBoostTime.Location = new System.Drawing.Point(451, 21);
            this.motorConfigurationBoostTime.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationBoostTime.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationBoostTime.Name = "motorConfigurationBoostTime";
            this.motorConfigurationBoostTime.ParameterBinding = null;
            this.motorConfigurationBoostTime.ParameterFormatSpecifier = null;
            this.motorConfigurationBoostTime.PickValueFunction = null;
            this.motorConfigurationBoostTime.Size = new System.Drawing.Size(406, 26);
            this.motorConfigurationBoostTime.TabIndex = 36;
            this.motorConfigurationBoostTime.TextBoxFontOverride = null;
            this.motorConfigurationBoostTime.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationBoostTime.TextBoxMaxLength = 0;
            this.motorConfigurationBoostTime.ToolTipText = null;
            this.motorConfigurationBoostTime.TrackbarMaximum = 10F;
            this.motorConfigurationBoostTime.TrackbarMinimum = 0F;
            this.motorConfigurationBoostTime.TrackbarStepPrecision = 1F;
            this.motorConfigurationBoostTime.ValueName = "Time";
            this.motorConfigurationBoostTime.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationBoostTime.ValueText = "";
            this.motorConfigurationBoostTime.ValueUnit = "msec";
            // motorConfigurationBoostEnable
            this.motorConfigurationBoostEnable.AllowDrag = true;
            this.motorConfigurationBoostEnable.AllowModifyingValueText = false;
            this.motorConfigurationBoostEnable.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationBoostEnable.BackColor = System.Drawing.Color.White;
            this.motorConfigurationBoostEnable.ButtonFont = null;
            this.motorConfigurationBoostEnable.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationBoostEnable.ButtonTextOverride = null;
            this.motorConfigurationBoostEnable.ComboboxOptionsEnum = null;
            this.motorConfigurationBoostEnable.ComponentWidthOffsetOverride = 0;
            rangesBoostEnable.Maximum = 0D;
            rangesBoostEnable.Minimum = 0D;
            this.motorConfigurationBoostEnable.CurrentValueRange = rangesBoostEnable;
            this.motorConfigurationBoostEnable.DisableWriteRetries = false;
            this.motorConfigurationBoostEnable.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationBoostEnable.Enabled = false;
            this.motorConfigurationBoostEnable.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationBoostEnable.LabelWidthOffsetOverride = 0;
            this.motorConfigurationBoostEnable.Location = new System.Drawing.Point(7, 21);
            this.motorConfigurationBoostEnable.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationBoostEnable.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationBoostEnable.Name = "motorConfigurationBoostEnable";
            this.motorConfigurationBoostEnable.ParameterBinding = null;
            this.motorConfigurationBoostEnable.ParameterFormatSpecifier = null;
            this.motorConfigurationBoostEnable.PickValueFunction = null;
            this.motorConfigurationBoostEnable.Size = new System.Drawing.Size(391, 26);
            this.motorConfigurationBoostEnable.TabIndex = 35;
            this.motorConfigurationBoostEnable.TextBoxFontOverride = null;
            this.motorConfigurationBoostEnable.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationBoostEnable.TextBoxMaxLength = 0;
            this.motorConfigurationBoostEnable.ToolTipText = null;
            this.motorConfigurationBoostEnable.TrackbarMaximum = 10F;
            this.motorConfigurationBoostEnable.TrackbarMinimum = 0F;
            this.motorConfigurationBoostEnable.TrackbarStepPrecision = 1F;
            this.motorConfigurationBoostEnable.ValueName = "Enable";
            this.motorConfigurationBoostEnable.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationBoostEnable.ValueText = "";
            this.motorConfigurationBoostEnable.ValueUnit = "";
            // groupBox8
            this.groupBox8.Controls.Add(this.splitContainer1);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox8.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox8.Location = new System.Drawing.Point(3, 230);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(864, 124);
            this.groupBox8.TabIndex = 38;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Control";
            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 21);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox9);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox10);
            this.splitContainer1.Size = new System.Drawing.Size(858, 100);
            this.splitContainer1.SplitterDistance = 404;
            this.splitContainer1.TabIndex = 41;
            // groupBox9
            this.groupBox9.AutoSize = true;
            this.groupBox9.Controls.Add(this.motorConfigurationKpIq);
            this.groupBox9.Controls.Add(this.motorConfigurationKpId);
            this.groupBox9.Controls.Add(this.motorConfigurationSpeedKp);
            this.groupBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox9.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox9.Location = new System.Drawing.Point(0, 0);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(404, 100);
            this.groupBox9.TabIndex = 39;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Proportional";
            // motorConfigurationKpIq
            this.motorConfigurationKpIq.AllowDrag = true;
            this.motorConfigurationKpIq.AllowModifyingValueText = false;
            this.motorConfigurationKpIq.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationKpIq.BackColor = System.Drawing.Color.White;
            this.motorConfigurationKpIq.ButtonFont = null;
            this.motorConfigurationKpIq.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationKpIq.ButtonTextOverride = null;
            this.motorConfigurationKpIq.ComboboxOptionsEnum = null;
            this.motorConfigurationKpIq.ComponentWidthOffsetOverride = 0;
            rangesKpIq.Maximum = 0D;
            rangesKpIq.Minimum = 0D;
            this.motorConfigurationKpIq.CurrentValueRange = rangesKpIq;
            this.motorConfigurationKpIq.DisableWriteRetries = false;
            this.motorConfigurationKpIq.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationKpIq.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationKpIq.Enabled = false;
            this.motorConfigurationKpIq.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationKpIq.LabelWidthOffsetOverride = 50;
            this.motorConfigurationKpIq.Location = new System.Drawing.Point(3, 73);
            this.motorConfigurationKpIq.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationKpIq.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationKpIq.Name = "motorConfigurationKpIq";
            this.motorConfigurationKpIq.ParameterBinding = null;
            this.motorConfigurationKpIq.ParameterFormatSpecifier = null;
            this.motorConfigurationKpIq.PickValueFunction = null;
            this.motorConfigurationKpIq.Size = new System.Drawing.Size(398, 26);
            this.motorConfigurationKpIq.TabIndex = 32;
            this.motorConfigurationKpIq.TextBoxFontOverride = null;
            this.motorConfigurationKpIq.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationKpIq.TextBoxMaxLength = 0;
            this.motorConfigurationKpIq.ToolTipText = null;
            this.motorConfigurationKpIq.TrackbarMaximum = 10F;
            this.motorConfigurationKpIq.TrackbarMinimum = 0F;
            this.motorConfigurationKpIq.TrackbarStepPrecision = 1F;
            this.motorConfigurationKpIq.ValueName = "Iq";
            this.motorConfigurationKpIq.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationKpIq.ValueText = "";
            this.motorConfigurationKpIq.ValueUnit = "";
            // motorConfigurationKpId
            this.motorConfigurationKpId.AllowDrag = true;
            this.motorConfigurationKpId.AllowModifyingValueText = false;
            this.motorConfigurationKpId.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationKpId.BackColor = System.Drawing.Color.White;
            this.motorConfigurationKpId.ButtonFont = null;
            this.motorConfigurationKpId.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationKpId.ButtonTextOverride = null;
            this.motorConfigurationKpId.ComboboxOptionsEnum = null;
            this.motorConfigurationKpId.ComponentWidthOffsetOverride = 0;
            rangesKpId.Maximum = 0D;
            rangesKpId.Minimum = 0D;
            this.motorConfigurationKpId.CurrentValueRange = rangesKpId;
            this.motorConfigurationKpId.DisableWriteRetries = false;
            this.motorConfigurationKpId.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationKpId.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationKpId.Enabled = false;
            this.motorConfigurationKpId.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationKpId.LabelWidthOffsetOverride = 50;
            this.motorConfigurationKpId.Location = new System.Drawing.Point(3, 47);
            this.motorConfigurationKpId.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationKpId.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationKpId.Name = "motorConfigurationKpId";
            this.motorConfigurationKpId.ParameterBinding = null;
            this.motorConfigurationKpId.ParameterFormatSpecifier = null;
            this.motorConfigurationKpId.PickValueFunction = null;
            this.motorConfigurationKpId.Size = new System.Drawing.Size(398, 26);
            this.motorConfigurationKpId.TabIndex = 33;
            this.motorConfigurationKpId.TextBoxFontOverride = null;
            this.motorConfigurationKpId.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationKpId.TextBoxMaxLength = 0;
            this.motorConfigurationKpId.ToolTipText = null;
            this.motorConfigurationKpId.TrackbarMaximum = 10F;
            this.motorConfigurationKpId.TrackbarMinimum = 0F;
            this.motorConfigurationKpId.TrackbarStepPrecision = 1F;
            this.motorConfigurationKpId.ValueName = "Id";
            this.motorConfigurationKpId.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationKpId.ValueText = "";
            this.motorConfigurationKpId.ValueUnit = "";
            // motorConfigurationSpeedKp
            this.motorConfigurationSpeedKp.AllowDrag = true;
            this.motorConfigurationSpeedKp.AllowModifyingValueText = false;
            this.motorConfigurationSpeedKp.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationSpeedKp.BackColor = System.Drawing.Color.White;
            this.motorConfigurationSpeedKp.ButtonFont = null;
            this.motorConfigurationSpeedKp.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationSpeedKp.ButtonTextOverride = null;
            this.motorConfigurationSpeedKp.ComboboxOptionsEnum = null;
            this.motorConfigurationSpeedKp.ComponentWidthOffsetOverride = 0;
            rangesSpeedKp.Maximum = 0D;
            rangesSpeedKp.Minimum = 0D;
            this.motorConfigurationSpeedKp.CurrentValueRange = rangesSpeedKp;
            this.motorConfigurationSpeedKp.DisableWriteRetries = false;
            this.motorConfigurationSpeedKp.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationSpeedKp.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationSpeedKp.Enabled = false;
            this.motorConfigurationSpeedKp.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationSpeedKp.LabelWidthOffsetOverride = 50;
            this.motorConfigurationSpeedKp.Location = new System.Drawing.Point(3, 21);
            this.motorConfigurationSpeedKp.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationSpeedKp.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationSpeedKp.Name = "motorConfigurationSpeedKp";
            this.motorConfigurationSpeedKp.ParameterBinding = null;
            this.motorConfigurationSpeedKp.ParameterFormatSpecifier = null;
            this.motorConfigurationSpeedKp.PickValueFunction = null;
            this.motorConfigurationSpeedKp.Size = new System.Drawing.Size(398, 26);
            this.motorConfigurationSpeedKp.TabIndex = 30;
            this.motorConfigurationSpeedKp.TextBoxFontOverride = null;
            this.motorConfigurationSpeedKp.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationSpeedKp.TextBoxMaxLength = 0;
            this.motorConfigurationSpeedKp.ToolTipText = null;
            this.motorConfigurationSpeedKp.TrackbarMaximum = 10F;
            this.motorConfigurationSpeedKp.TrackbarMinimum = 0F;
            this.motorConfigurationSpeedKp.TrackbarStepPrecision = 1F;
            this.motorConfigurationSpeedKp.ValueName = "Speed";
            this.motorConfigurationSpeedKp.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationSpeedKp.ValueText = "";
            this.motorConfigurationSpeedKp.ValueUnit = "";
            // groupBox10
            this.groupBox10.AutoSize = true;
            this.groupBox10.Controls.Add(this.motorConfigurationKiIq);
            this.groupBox10.Controls.Add(this.motorConfigurationKiId);
            this.groupBox10.Controls.Add(this.motorConfigurationSpeedKi);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox10.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.groupBox10.Location = new System.Drawing.Point(0, 0);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(450, 100);
            this.groupBox10.TabIndex = 40;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Integral";
            // motorConfigurationKiIq
            this.motorConfigurationKiIq.AllowDrag = true;
            this.motorConfigurationKiIq.AllowModifyingValueText = false;
            this.motorConfigurationKiIq.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationKiIq.BackColor = System.Drawing.Color.White;
            this.motorConfigurationKiIq.ButtonFont = null;
            this.motorConfigurationKiIq.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationKiIq.ButtonTextOverride = null;
            this.motorConfigurationKiIq.ComboboxOptionsEnum = null;
            this.motorConfigurationKiIq.ComponentWidthOffsetOverride = 0;
            rangesKiIq.Maximum = 0D;
            rangesKiIq.Minimum = 0D;
            this.motorConfigurationKiIq.CurrentValueRange = rangesKiIq;
            this.motorConfigurationKiIq.DisableWriteRetries = false;
            this.motorConfigurationKiIq.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationKiIq.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationKiIq.Enabled = false;
            this.motorConfigurationKiIq.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationKiIq.LabelWidthOffsetOverride = 50;
            this.motorConfigurationKiIq.Location = new System.Drawing.Point(3, 73);
            this.motorConfigurationKiIq.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationKiIq.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationKiIq.Name = "motorConfigurationKiIq";
            this.motorConfigurationKiIq.ParameterBinding = null;
            this.motorConfigurationKiIq.ParameterFormatSpecifier = null;
            this.motorConfigurationKiIq.PickValueFunction = null;
            this.motorConfigurationKiIq.Size = new System.Drawing.Size(444, 26);
            this.motorConfigurationKiIq.TabIndex = 34;
            this.motorConfigurationKiIq.TextBoxFontOverride = null;
            this.motorConfigurationKiIq.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationKiIq.TextBoxMaxLength = 0;
            this.motorConfigurationKiIq.ToolTipText = null;
            this.motorConfigurationKiIq.TrackbarMaximum = 10F;
            this.motorConfigurationKiIq.TrackbarMinimum = 0F;
            this.motorConfigurationKiIq.TrackbarStepPrecision = 1F;
            this.motorConfigurationKiIq.ValueName = "Iq";
            this.motorConfigurationKiIq.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationKiIq.ValueText = "";
            this.motorConfigurationKiIq.ValueUnit = "";
            // motorConfigurationKiId
            this.motorConfigurationKiId.AllowDrag = true;
            this.motorConfigurationKiId.AllowModifyingValueText = false;
            this.motorConfigurationKiId.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationKiId.BackColor = System.Drawing.Color.White;
            this.motorConfigurationKiId.ButtonFont = null;
            this.motorConfigurationKiId.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationKiId.ButtonTextOverride = null;
            this.motorConfigurationKiId.ComboboxOptionsEnum = null;
            this.motorConfigurationKiId.ComponentWidthOffsetOverride = 0;
            rangesKiId.Maximum = 0D;
            rangesKiId.Minimum = 0D;
            this.motorConfigurationKiId.CurrentValueRange = rangesKiId;
            this.motorConfigurationKiId.DisableWriteRetries = false;
            this.motorConfigurationKiId.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationKiId.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationKiId.Enabled = false;
            this.motorConfigurationKiId.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationKiId.LabelWidthOffsetOverride = 50;
            this.motorConfigurationKiId.Location = new System.Drawing.Point(3, 47);
            this.motorConfigurationKiId.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationKiId.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationKiId.Name = "motorConfigurationKiId";
            this.motorConfigurationKiId.ParameterBinding = null;
            this.motorConfigurationKiId.ParameterFormatSpecifier = null;
            this.motorConfigurationKiId.PickValueFunction = null;
            this.motorConfigurationKiId.Size = new System.Drawing.Size(444, 26);
            this.motorConfigurationKiId.TabIndex = 35;
            this.motorConfigurationKiId.TextBoxFontOverride = null;
            this.motorConfigurationKiId.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationKiId.TextBoxMaxLength = 0;
            this.motorConfigurationKiId.ToolTipText = null;
            this.motorConfigurationKiId.TrackbarMaximum = 10F;
            this.motorConfigurationKiId.TrackbarMinimum = 0F;
            this.motorConfigurationKiId.TrackbarStepPrecision = 1F;
            this.motorConfigurationKiId.ValueName = "Id";
            this.motorConfigurationKiId.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationKiId.ValueText = "";
            this.motorConfigurationKiId.ValueUnit = "";
            // motorConfigurationSpeedKi
            this.motorConfigurationSpeedKi.AllowDrag = true;
            this.motorConfigurationSpeedKi.AllowModifyingValueText = false;
            this.motorConfigurationSpeedKi.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationSpeedKi.BackColor = System.Drawing.Color.White;
            this.motorConfigurationSpeedKi.ButtonFont = null;
            this.motorConfigurationSpeedKi.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationSpeedKi.ButtonTextOverride = null;
            this.motorConfigurationSpeedKi.ComboboxOptionsEnum = null;
            this.motorConfigurationSpeedKi.ComponentWidthOffsetOverride = 0;
            rangesSpeedKi.Maximum = 0D;
            rangesSpeedKi.Minimum = 0D;
            this.motorConfigurationSpeedKi.CurrentValueRange = rangesSpeedKi;
            this.motorConfigurationSpeedKi.DisableWriteRetries = false;
            this.motorConfigurationSpeedKi.Dock = System.Windows.Forms.DockStyle.Top;
            this.motorConfigurationSpeedKi.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationSpeedKi.Enabled = false;
            this.motorConfigurationSpeedKi.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationSpeedKi.LabelWidthOffsetOverride = 50;
            this.motorConfigurationSpeedKi.Location = new System.Drawing.Point(3, 21);
            this.motorConfigurationSpeedKi.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationSpeedKi.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationSpeedKi.Name = "motorConfigurationSpeedKi";
            this.motorConfigurationSpeedKi.ParameterBinding = null;
            this.motorConfigurationSpeedKi.ParameterFormatSpecifier = null;
            this.motorConfigurationSpeedKi.PickValueFunction = null;
            this.motorConfigurationSpeedKi.Size = new System.Drawing.Size(444, 26);
            this.motorConfigurationSpeedKi.TabIndex = 31;
            this.motorConfigurationSpeedKi.TextBoxFontOverride = null;
            this.motorConfigurationSpeedKi.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationSpeedKi.TextBoxMaxLength = 0;
            this.motorConfigurationSpeedKi.ToolTipText = null;
            this.motorConfigurationSpeedKi.TrackbarMaximum = 10F;
            this.motorConfigurationSpeedKi.TrackbarMinimum = 0F;
            this.motorConfigurationSpeedKi.TrackbarStepPrecision = 1F;
            this.motorConfigurationSpeedKi.ValueName = "Speed";
            this.motorConfigurationSpeedKi.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationSpeedKi.ValueText = "";
            this.motorConfigurationSpeedKi.ValueUnit = "";
            // panel1
            this.panel1.Controls.Add(this.parMotorType);
            this.panel1.Controls.Add(this.motorConfigurationMotorPosition);
            this.panel1.Controls.Add(this.parameterEditControlSetLimits);
            this.panel1.Controls.Add(this.motorConfigurationMaxPhaseCurrent);
            this.panel1.Controls.Add(this.motorConfigurationGearRatio);
            this.panel1.Controls.Add(this.motorConfigurationPolePairs);
            this.panel1.Controls.Add(this.motorConfigurationLq);
            this.panel1.Controls.Add(this.motorConfigurationFlux);
            this.panel1.Controls.Add(this.motorConfigurationStatorResistance);
            this.panel1.Controls.Add(this.motorConfigurationLd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(864, 209);
            this.panel1.TabIndex = 40;
            // parMotorType
            this.parMotorType.AllowDrag = false;
            this.parMotorType.AllowModifyingValueText = false;
            this.parMotorType.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.COMBOBOX;
            this.parMotorType.BackColor = System.Drawing.Color.White;
            this.parMotorType.ButtonFont = null;
            this.parMotorType.ButtonForeColor = System.Drawing.Color.Empty;
            this.parMotorType.ButtonTextOverride = null;
            this.parMotorType.ComboboxOptionsEnum = null;
            this.parMotorType.ComponentWidthOffsetOverride = 0;
            rangesMotorType.Maximum = 0D;
            rangesMotorType.Minimum = 0D;
            this.parMotorType.CurrentValueRange = rangesMotorType;
            this.parMotorType.DisableWriteRetries = false;
            this.parMotorType.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.parMotorType.Enabled = false;
            this.parMotorType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parMotorType.LabelWidthOffsetOverride = 120;
            this.parMotorType.Location = new System.Drawing.Point(3, 4);
            this.parMotorType.Margin = new System.Windows.Forms.Padding(4);
            this.parMotorType.MinimumSize = new System.Drawing.Size(60, 20);
            this.parMotorType.Name = "parMotorType";
            this.parMotorType.ParameterBinding = null;
            this.parMotorType.ParameterFormatSpecifier = null;
            this.parMotorType.PickValueFunction = null;
            this.parMotorType.Size = new System.Drawing.Size(852, 26);
            this.parMotorType.TabIndex = 44;
            this.parMotorType.TextBoxFontOverride = null;
            this.parMotorType.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parMotorType.TextBoxMaxLength = 0;
            this.parMotorType.ToolTipText = null;
            this.parMotorType.TrackbarMaximum = 10F;
            this.parMotorType.TrackbarMinimum = 0F;
            this.parMotorType.TrackbarStepPrecision = 1F;
            this.parMotorType.ValueName = "Motor Selection";
            this.parMotorType.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.parMotorType.ValueText = "";
            this.parMotorType.ValueUnit = "";
            // motorConfigurationMotorPosition
            this.motorConfigurationMotorPosition.AllowDrag = false;
            this.motorConfigurationMotorPosition.AllowModifyingValueText = false;
            this.motorConfigurationMotorPosition.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.COMBOBOX;
            this.motorConfigurationMotorPosition.BackColor = System.Drawing.Color.White;
            this.motorConfigurationMotorPosition.ButtonFont = null;
            this.motorConfigurationMotorPosition.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationMotorPosition.ButtonTextOverride = null;
            this.motorConfigurationMotorPosition.ComboboxOptionsEnum = null;
            this.motorConfigurationMotorPosition.ComponentWidthOffsetOverride = 0;
            rangesMotorPosition.Maximum = 0D;
            rangesMotorPosition.Minimum = 0D;
            this.motorConfigurationMotorPosition.CurrentValueRange = rangesMotorPosition;
            this.motorConfigurationMotorPosition.DisableWriteRetries = false;
            this.motorConfigurationMotorPosition.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationMotorPosition.Enabled = false;
            this.motorConfigurationMotorPosition.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationMotorPosition.LabelWidthOffsetOverride = 120;
            this.motorConfigurationMotorPosition.Location = new System.Drawing.Point(444, 172);
            this.motorConfigurationMotorPosition.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationMotorPosition.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationMotorPosition.Name = "motorConfigurationMotorPosition";
            this.motorConfigurationMotorPosition.ParameterBinding = null;
            this.motorConfigurationMotorPosition.ParameterFormatSpecifier = null;
            this.motorConfigurationMotorPosition.PickValueFunction = null;
            this.motorConfigurationMotorPosition.Size = new System.Drawing.Size(411, 26);
            this.motorConfigurationMotorPosition.TabIndex = 43;
            this.motorConfigurationMotorPosition.TextBoxFontOverride = null;
            this.motorConfigurationMotorPosition.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationMotorPosition.TextBoxMaxLength = 0;
            this.motorConfigurationMotorPosition.ToolTipText = null;
            this.motorConfigurationMotorPosition.TrackbarMaximum = 10F;
            this.motorConfigurationMotorPosition.TrackbarMinimum = 0F;
            this.motorConfigurationMotorPosition.TrackbarStepPrecision = 1F;
            this.motorConfigurationMotorPosition.ValueName = "Motor Position";
            this.motorConfigurationMotorPosition.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationMotorPosition.ValueText = "";
            this.motorConfigurationMotorPosition.ValueUnit = "";
            // parameterEditControlSetLimits
            this.parameterEditControlSetLimits.AllowDrag = true;
            this.parameterEditControlSetLimits.AllowModifyingValueText = false;
            this.parameterEditControlSetLimits.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parameterEditControlSetLimits.BackColor = System.Drawing.Color.White;
            this.parameterEditControlSetLimits.ButtonFont = null;
            this.parameterEditControlSetLimits.ButtonForeColor = System.Drawing.Color.Empty;
            this.parameterEditControlSetLimits.ButtonTextOverride = null;
            this.parameterEditControlSetLimits.ComboboxOptionsEnum = null;
            this.parameterEditControlSetLimits.ComponentWidthOffsetOverride = 0;
            rangesSetLimits.Maximum = 0D;
            rangesSetLimits.Minimum = 0D;
            this.parameterEditControlSetLimits.CurrentValueRange = rangesSetLimits;
            this.parameterEditControlSetLimits.DisableWriteRetries = false;
            this.parameterEditControlSetLimits.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.parameterEditControlSetLimits.Enabled = false;
            this.parameterEditControlSetLimits.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parameterEditControlSetLimits.LabelWidthOffsetOverride = 120;
            this.parameterEditControlSetLimits.Location = new System.Drawing.Point(444, 138);
            this.parameterEditControlSetLimits.Margin = new System.Windows.Forms.Padding(4);
            this.parameterEditControlSetLimits.MinimumSize = new System.Drawing.Size(60, 20);
            this.parameterEditControlSetLimits.Name = "parameterEditControlSetLimits";
            this.parameterEditControlSetLimits.ParameterBinding = null;
            this.parameterEditControlSetLimits.ParameterFormatSpecifier = null;
            this.parameterEditControlSetLimits.PickValueFunction = null;
            this.parameterEditControlSetLimits.Size = new System.Drawing.Size(411, 26);
            this.parameterEditControlSetLimits.TabIndex = 39;
            this.parameterEditControlSetLimits.TextBoxFontOverride = null;
            this.parameterEditControlSetLimits.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parameterEditControlSetLimits.TextBoxMaxLength = 0;
            this.parameterEditControlSetLimits.ToolTipText = null;
            this.parameterEditControlSetLimits.TrackbarMaximum = 10F;
            this.parameterEditControlSetLimits.TrackbarMinimum = 0F;
            this.parameterEditControlSetLimits.TrackbarStepPrecision = 1F;
            this.parameterEditControlSetLimits.ValueName = "Limits";
            this.parameterEditControlSetLimits.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.parameterEditControlSetLimits.ValueText = "";
            this.parameterEditControlSetLimits.ValueUnit = "";
            // motorConfigurationMaxPhaseCurrent
            this.motorConfigurationMaxPhaseCurrent.AllowDrag = true;
            this.motorConfigurationMaxPhaseCurrent.AllowModifyingValueText = false;
            this.motorConfigurationMaxPhaseCurrent.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationMaxPhaseCurrent.BackColor = System.Drawing.Color.White;
            this.motorConfigurationMaxPhaseCurrent.ButtonFont = null;
            this.motorConfigurationMaxPhaseCurrent.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationMaxPhaseCurrent.ButtonTextOverride = null;
            this.motorConfigurationMaxPhaseCurrent.ComboboxOptionsEnum = null;
            this.motorConfigurationMaxPhaseCurrent.ComponentWidthOffsetOverride = 0;
            rangesMaxPhaseCurrent.Maximum = 0D;
            rangesMaxPhaseCurrent.Minimum = 0D;
            this.motorConfigurationMaxPhaseCurrent.CurrentValueRange = rangesMaxPhaseCurrent;
            this.motorConfigurationMaxPhaseCurrent.DisableWriteRetries = false;
            this.motorConfigurationMaxPhaseCurrent.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationMaxPhaseCurrent.Enabled = false;
            this.motorConfigurationMaxPhaseCurrent.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationMaxPhaseCurrent.LabelWidthOffsetOverride = 120;
            this.motorConfigurationMaxPhaseCurrent.Location = new System.Drawing.Point(444, 39);
            this.motorConfigurationMaxPhaseCurrent.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationMaxPhaseCurrent.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationMaxPhaseCurrent.Name = "motorConfigurationMaxPhaseCurrent";
            this.motorConfigurationMaxPhaseCurrent.ParameterBinding = null;
            this.motorConfigurationMaxPhaseCurrent.ParameterFormatSpecifier = null;
            this.motorConfigurationMaxPhaseCurrent.PickValueFunction = null;
            this.motorConfigurationMaxPhaseCurrent.Size = new System.Drawing.Size(411, 26);
            this.motorConfigurationMaxPhaseCurrent.TabIndex = 29;
            this.motorConfigurationMaxPhaseCurrent.TextBoxFontOverride = null;
            this.motorConfigurationMaxPhaseCurrent.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationMaxPhaseCurrent.TextBoxMaxLength = 0;
            this.motorConfigurationMaxPhaseCurrent.ToolTipText = null;
            this.motorConfigurationMaxPhaseCurrent.TrackbarMaximum = 10F;
            this.motorConfigurationMaxPhaseCurrent.TrackbarMinimum = 0F;
            this.motorConfigurationMaxPhaseCurrent.TrackbarStepPrecision = 1F;
            this.motorConfigurationMaxPhaseCurrent.ValueName = "Max Phase Current";
            this.motorConfigurationMaxPhaseCurrent.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationMaxPhaseCurrent.ValueText = "";
            this.motorConfigurationMaxPhaseCurrent.ValueUnit = "A";
            // motorConfigurationGearRatio
            this.motorConfigurationGearRatio.AllowDrag = true;
            this.motorConfigurationGearRatio.AllowModifyingValueText = false;
            this.motorConfigurationGearRatio.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationGearRatio.BackColor = System.Drawing.Color.White;
            this.motorConfigurationGearRatio.ButtonFont = null;
            this.motorConfigurationGearRatio.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationGearRatio.ButtonTextOverride = null;
            this.motorConfigurationGearRatio.ComboboxOptionsEnum = null;
            this.motorConfigurationGearRatio.ComponentWidthOffsetOverride = 0;
            rangesGearRatio.Maximum = 0D;
            rangesGearRatio.Minimum = 0D;
            this.motorConfigurationGearRatio.CurrentValueRange = rangesGearRatio;
            this.motorConfigurationGearRatio.DisableWriteRetries = false;
            this.motorConfigurationGearRatio.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationGearRatio.Enabled = false;
            this.motorConfigurationGearRatio.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationGearRatio.LabelWidthOffsetOverride = 70;
            this.motorConfigurationGearRatio.Location = new System.Drawing.Point(5, 39);
            this.motorConfigurationGearRatio.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationGearRatio.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationGearRatio.Name = "motorConfigurationGearRatio";
            this.motorConfigurationGearRatio.ParameterBinding = null;
            this.motorConfigurationGearRatio.ParameterFormatSpecifier = null;
            this.motorConfigurationGearRatio.PickValueFunction = null;
            this.motorConfigurationGearRatio.Size = new System.Drawing.Size(401, 26);
            this.motorConfigurationGearRatio.TabIndex = 34;
            this.motorConfigurationGearRatio.TextBoxFontOverride = null;
            this.motorConfigurationGearRatio.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationGearRatio.TextBoxMaxLength = 0;
            this.motorConfigurationGearRatio.ToolTipText = null;
            this.motorConfigurationGearRatio.TrackbarMaximum = 10F;
            this.motorConfigurationGearRatio.TrackbarMinimum = 0F;
            this.motorConfigurationGearRatio.TrackbarStepPrecision = 1F;
            this.motorConfigurationGearRatio.ValueName = "Gear Ratio";
            this.motorConfigurationGearRatio.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationGearRatio.ValueText = "";
            this.motorConfigurationGearRatio.ValueUnit = ":1";
            // motorConfigurationPolePairs
            this.motorConfigurationPolePairs.AllowDrag = true;
            this.motorConfigurationPolePairs.AllowModifyingValueText = false;
            this.motorConfigurationPolePairs.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationPolePairs.BackColor = System.Drawing.Color.White;
            this.motorConfigurationPolePairs.ButtonFont = null;
            this.motorConfigurationPolePairs.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationPolePairs.ButtonTextOverride = null;
            this.motorConfigurationPolePairs.ComboboxOptionsEnum = null;
            this.motorConfigurationPolePairs.ComponentWidthOffsetOverride = 0;
            rangesPolePairs.Maximum = 0D;
            rangesPolePairs.Minimum = 0D;
            this.motorConfigurationPolePairs.CurrentValueRange = rangesPolePairs;
            this.motorConfigurationPolePairs.DisableWriteRetries = false;
            this.motorConfigurationPolePairs.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationPolePairs.Enabled = false;
            this.motorConfigurationPolePairs.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationPolePairs.LabelWidthOffsetOverride = 120;
            this.motorConfigurationPolePairs.Location = new System.Drawing.Point(444, 105);
            this.motorConfigurationPolePairs.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationPolePairs.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationPolePairs.Name = "motorConfigurationPolePairs";
            this.motorConfigurationPolePairs.ParameterBinding = null;
            this.motorConfigurationPolePairs.ParameterFormatSpecifier = null;
            this.motorConfigurationPolePairs.PickValueFunction = null;
            this.motorConfigurationPolePairs.Size = new System.Drawing.Size(411, 26);
            this.motorConfigurationPolePairs.TabIndex = 24;
            this.motorConfigurationPolePairs.TextBoxFontOverride = null;
            this.motorConfigurationPolePairs.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationPolePairs.TextBoxMaxLength = 0;
            this.motorConfigurationPolePairs.ToolTipText = null;
            this.motorConfigurationPolePairs.TrackbarMaximum = 10F;
            this.motorConfigurationPolePairs.TrackbarMinimum = 0F;
            this.motorConfigurationPolePairs.TrackbarStepPrecision = 1F;
            this.motorConfigurationPolePairs.ValueName = "Pole Pairs";
            this.motorConfigurationPolePairs.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationPolePairs.ValueText = "";
            this.motorConfigurationPolePairs.ValueUnit = "";
            // motorConfigurationLq
            this.motorConfigurationLq.AllowDrag = true;
            this.motorConfigurationLq.AllowModifyingValueText = false;
            this.motorConfigurationLq.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationLq.BackColor = System.Drawing.Color.White;
            this.motorConfigurationLq.ButtonFont = null;
            this.motorConfigurationLq.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationLq.ButtonTextOverride = null;
            this.motorConfigurationLq.ComboboxOptionsEnum = null;
            this.motorConfigurationLq.ComponentWidthOffsetOverride = 0;
            rangesLq.Maximum = 0D;
            rangesLq.Minimum = 0D;
            this.motorConfigurationLq.CurrentValueRange = rangesLq;
            this.motorConfigurationLq.DisableWriteRetries = false;
            this.motorConfigurationLq.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationLq.Enabled = false;
            this.motorConfigurationLq.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationLq.LabelWidthOffsetOverride = 70;
            this.motorConfigurationLq.Location = new System.Drawing.Point(5, 105);
            this.motorConfigurationLq.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationLq.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationLq.Name = "motorConfigurationLq";
            this.motorConfigurationLq.ParameterBinding = null;
            this.motorConfigurationLq.ParameterFormatSpecifier = null;
            this.motorConfigurationLq.PickValueFunction = null;
            this.motorConfigurationLq.Size = new System.Drawing.Size(401, 26);
            this.motorConfigurationLq.TabIndex = 28;
            this.motorConfigurationLq.TextBoxFontOverride = null;
            this.motorConfigurationLq.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationLq.TextBoxMaxLength = 0;
            this.motorConfigurationLq.ToolTipText = null;
            this.motorConfigurationLq.TrackbarMaximum = 10F;
            this.motorConfigurationLq.TrackbarMinimum = 0F;
            this.motorConfigurationLq.TrackbarStepPrecision = 1F;
            this.motorConfigurationLq.ValueName = "LQ";
            this.motorConfigurationLq.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationLq.ValueText = "";
            this.motorConfigurationLq.ValueUnit = "";
            // motorConfigurationFlux
            this.motorConfigurationFlux.AllowDrag = true;
            this.motorConfigurationFlux.AllowModifyingValueText = false;
            this.motorConfigurationFlux.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationFlux.BackColor = System.Drawing.Color.White;
            this.motorConfigurationFlux.ButtonFont = null;
            this.motorConfigurationFlux.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationFlux.ButtonTextOverride = null;
            this.motorConfigurationFlux.ComboboxOptionsEnum = null;
            this.motorConfigurationFlux.ComponentWidthOffsetOverride = 0;
            rangesFlux.Maximum = 0D;
            rangesFlux.Minimum = 0D;
            this.motorConfigurationFlux.CurrentValueRange = rangesFlux;
            this.motorConfigurationFlux.DisableWriteRetries = false;
            this.motorConfigurationFlux.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationFlux.Enabled = false;
            this.motorConfigurationFlux.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationFlux.LabelWidthOffsetOverride = 70;
            this.motorConfigurationFlux.Location = new System.Drawing.Point(5, 138);
            this.motorConfigurationFlux.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationFlux.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationFlux.Name = "motorConfigurationFlux";
            this.motorConfigurationFlux.ParameterBinding = null;
            this.motorConfigurationFlux.ParameterFormatSpecifier = null;
            this.motorConfigurationFlux.PickValueFunction = null;
            this.motorConfigurationFlux.Size = new System.Drawing.Size(401, 26);
            this.motorConfigurationFlux.TabIndex = 25;
            this.motorConfigurationFlux.TextBoxFontOverride = null;
            this.motorConfigurationFlux.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationFlux.TextBoxMaxLength = 0;
            this.motorConfigurationFlux.ToolTipText = null;
            this.motorConfigurationFlux.TrackbarMaximum = 10F;
            this.motorConfigurationFlux.TrackbarMinimum = 0F;
            this.motorConfigurationFlux.TrackbarStepPrecision = 1F;
            this.motorConfigurationFlux.ValueName = "Flux";
            this.motorConfigurationFlux.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationFlux.ValueText = "";
            this.motorConfigurationFlux.ValueUnit = "Φ";
            // motorConfigurationStatorResistance
            this.motorConfigurationStatorResistance.AllowDrag = true;
            this.motorConfigurationStatorResistance.AllowModifyingValueText = false;
            this.motorConfigurationStatorResistance.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationStatorResistance.BackColor = System.Drawing.Color.White;
            this.motorConfigurationStatorResistance.ButtonFont = null;
            this.motorConfigurationStatorResistance.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationStatorResistance.ButtonTextOverride = null;
            this.motorConfigurationStatorResistance.ComboboxOptionsEnum = null;
            this.motorConfigurationStatorResistance.ComponentWidthOffsetOverride = 0;
            rangesStatorResistance.Maximum = 0D;
            rangesStatorResistance.Minimum = 0D;
            this.motorConfigurationStatorResistance.CurrentValueRange = rangesStatorResistance;
            this.motorConfigurationStatorResistance.DisableWriteRetries = false;
            this.motorConfigurationStatorResistance.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationStatorResistance.Enabled = false;
            this.motorConfigurationStatorResistance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationStatorResistance.LabelWidthOffsetOverride = 120;
            this.motorConfigurationStatorResistance.Location = new System.Drawing.Point(444, 72);
            this.motorConfigurationStatorResistance.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationStatorResistance.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationStatorResistance.Name = "motorConfigurationStatorResistance";
            this.motorConfigurationStatorResistance.ParameterBinding = null;
            this.motorConfigurationStatorResistance.ParameterFormatSpecifier = null;
            this.motorConfigurationStatorResistance.PickValueFunction = null;
            this.motorConfigurationStatorResistance.Size = new System.Drawing.Size(411, 26);
            this.motorConfigurationStatorResistance.TabIndex = 26;
            this.motorConfigurationStatorResistance.TextBoxFontOverride = null;
            this.motorConfigurationStatorResistance.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationStatorResistance.TextBoxMaxLength = 0;
            this.motorConfigurationStatorResistance.ToolTipText = null;
            this.motorConfigurationStatorResistance.TrackbarMaximum = 10F;
            this.motorConfigurationStatorResistance.TrackbarMinimum = 0F;
            this.motorConfigurationStatorResistance.TrackbarStepPrecision = 1F;
            this.motorConfigurationStatorResistance.ValueName = "Stator Resistance";
            this.motorConfigurationStatorResistance.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationStatorResistance.ValueText = "";
            this.motorConfigurationStatorResistance.ValueUnit = "Ω";
            // motorConfigurationLd
            this.motorConfigurationLd.AllowDrag = true;
            this.motorConfigurationLd.AllowModifyingValueText = false;
            this.motorConfigurationLd.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.motorConfigurationLd.BackColor = System.Drawing.Color.White;
            this.motorConfigurationLd.ButtonFont = null;
            this.motorConfigurationLd.ButtonForeColor = System.Drawing.Color.Empty;
            this.motorConfigurationLd.ButtonTextOverride = null;
            this.motorConfigurationLd.ComboboxOptionsEnum = null;
            this.motorConfigurationLd.ComponentWidthOffsetOverride = 0;
            rangesLd.Maximum = 0D;
            rangesLd.Minimum = 0D;
            this.motorConfigurationLd.CurrentValueRange = rangesLd;
            this.motorConfigurationLd.DisableWriteRetries = false;
            this.motorConfigurationLd.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.motorConfigurationLd.Enabled = false;
            this.motorConfigurationLd.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.motorConfigurationLd.LabelWidthOffsetOverride = 70;
            this.motorConfigurationLd.Location = new System.Drawing.Point(5, 72);
            this.motorConfigurationLd.Margin = new System.Windows.Forms.Padding(4);
            this.motorConfigurationLd.MinimumSize = new System.Drawing.Size(60, 20);
            this.motorConfigurationLd.Name = "motorConfigurationLd";
            this.motorConfigurationLd.ParameterBinding = null;
            this.motorConfigurationLd.ParameterFormatSpecifier = null;
            this.motorConfigurationLd.PickValueFunction = null;
            this.motorConfigurationLd.Size = new System.Drawing.Size(401, 26);
            this.motorConfigurationLd.TabIndex = 27;
            this.motorConfigurationLd.TextBoxFontOverride = null;
            this.motorConfigurationLd.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.motorConfigurationLd.TextBoxMaxLength = 0;
            this.motorConfigurationLd.ToolTipText = null;
            this.motorConfigurationLd.TrackbarMaximum = 10F;
            this.motorConfigurationLd.TrackbarMinimum = 0F;
            this.motorConfigurationLd.TrackbarStepPrecision = 1F;
            this.motorConfigurationLd.ValueName = "LD";
            this.motorConfigurationLd.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.motorConfigurationLd.ValueText = "";
            this.motorConfigurationLd.ValueUnit = "";
            // grpImportConfiguration
            this.grpImportConfiguration.AutoSize = true;
            this.grpImportConfiguration.Controls.Add(this.panel3);
            this.grpImportConfiguration.Controls.Add(this.parCurrentConfigurationName);
            this.grpImportConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpImportConfiguration.Location = new System.Drawing.Point(0, 96);
            this.grpImportConfiguration.Name = "grpImportConfiguration";
            this.grpImportConfiguration.Size = new System.Drawing.Size(870, 166);
            this.grpImportConfiguration.TabIndex = 3;
            this.grpImportConfiguration.TabStop = false;
            this.grpImportConfiguration.Text = "Import Configuration";
            // panel3
            this.panel3.Controls.Add(this.btnImportXML);
            this.panel3.Controls.Add(this.btnDefaultConfiguration);
            this.panel3.Controls.Add(this.lblXMLWarning);
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 47);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(864, 116);
            this.panel3.TabIndex = 5;
            // btnImportXML
            this.btnImportXML.BackColor = System.Drawing.Color.LightGray;
            this.btnImportXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnImportXML.FlatAppearance.BorderSize = 0;
            this.btnImportXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportXML.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportXML.Image = Resources.xml_imports1;
            this.btnImportXML.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImportXML.Location = new System.Drawing.Point(301, 15);
            this.btnImportXML.Name = "btnImportXML";
            this.btnImportXML.Padding = new System.Windows.Forms.Padding(15, 2, 0, 0);
            this.btnImportXML.Size = new System.Drawing.Size(263, 30);
            this.btnImportXML.TabIndex = 2;
            this.btnImportXML.Text = "Import XML Configuration";
            this.btnImportXML.UseVisualStyleBackColor = false;
            this.btnImportXML.Click += new System.EventHandler(this.btnImportXML_Click);
            // lblXMLWarning
            this.lblXMLWarning.AutoSize = true;
            this.lblXMLWarning.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblXMLWarning.Location = new System.Drawing.Point(111, 67);
            this.lblXMLWarning.Name = "lblXMLWarning";
            this.lblXMLWarning.Size = new System.Drawing.Size(683, 34);
            this.lblXMLWarning.TabIndex = 1;
            this.lblXMLWarning.Text = "Verify carefully that the correct configurational XML file has been chosen.\r\nUploading wrong XML file may lead to fault of the bike, and the diagnostics may not detect some of these states properly.";
            // pictureBox1
            this.pictureBox1.Image = Resources.error;
            this.pictureBox1.Location = new System.Drawing.Point(71, 67);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 34);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // parCurrentConfigurationName
            this.parCurrentConfigurationName.AllowDrag = true;
            this.parCurrentConfigurationName.AllowModifyingValueText = false;
            this.parCurrentConfigurationName.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parCurrentConfigurationName.BackColor = System.Drawing.Color.White;
            this.parCurrentConfigurationName.ButtonFont = null;
            this.parCurrentConfigurationName.ButtonForeColor = System.Drawing.Color.Empty;
            this.parCurrentConfigurationName.ButtonTextOverride = null;
            this.parCurrentConfigurationName.ComboboxOptionsEnum = null;
            this.parCurrentConfigurationName.ComponentWidthOffsetOverride = -60;
            rangesConfigurationName.Maximum = 0D;
            rangesConfigurationName.Minimum = 0D;
            this.parCurrentConfigurationName.CurrentValueRange = rangesConfigurationName;
            this.parCurrentConfigurationName.DisableWriteRetries = false;
            this.parCurrentConfigurationName.Dock = System.Windows.Forms.DockStyle.Top;
            this.parCurrentConfigurationName.EditType = ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.parCurrentConfigurationName.Enabled = false;
            this.parCurrentConfigurationName.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parCurrentConfigurationName.LabelWidthOffsetOverride = 150;
            this.parCurrentConfigurationName.Location = new System.Drawing.Point(3, 21);
            this.parCurrentConfigurationName.Margin = new System.Windows.Forms.Padding(4);
            this.parCurrentConfigurationName.MinimumSize = new System.Drawing.Size(52, 21);
            this.parCurrentConfigurationName.Name = "parCurrentConfigurationName";
            this.parCurrentConfigurationName.ParameterBinding = null;
            this.parCurrentConfigurationName.ParameterFormatSpecifier = null;
            this.parCurrentConfigurationName.PickValueFunction = null;
            this.parCurrentConfigurationName.Size = new System.Drawing.Size(864, 26);
            this.parCurrentConfigurationName.TabIndex = 3;
            this.parCurrentConfigurationName.TextBoxFontOverride = null;
            this.parCurrentConfigurationName.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parCurrentConfigurationName.TextBoxMaxLength = 0;
            this.parCurrentConfigurationName.ToolTipText = null;
            this.parCurrentConfigurationName.TrackbarMaximum = 10F;
            this.parCurrentConfigurationName.TrackbarMinimum = 0F;
            this.parCurrentConfigurationName.TrackbarStepPrecision = 1F;
            permissionService.UserPermissions = Permissions.Visible;
            permissionService.UserRange = rangesConfigurationName;
            permissionService.UserRole = UserManager.UserRoles.service;
            permissionDefault.UserPermissions = Permissions.Read | Permissions.Write | Permissions.Visible;
            rangesPermissionDefault.Maximum = 0D;
            rangesPermissionDefault.Minimum = 0D;
            permissionDefault.UserRange = rangesPermissionDefault;
            this.parCurrentConfigurationName.UserPermissionsList.Add(permissionService);
            this.parCurrentConfigurationName.UserPermissionsList.Add(permissionDefault);
            this.parCurrentConfigurationName.ValueName = "Current Configuration";
            this.parCurrentConfigurationName.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.parCurrentConfigurationName.ValueText = "";
            this.parCurrentConfigurationName.ValueUnit = null;
            // grpDefaultConfiguration
            this.grpDefaultConfiguration.Controls.Add(this.label4);
            this.grpDefaultConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpDefaultConfiguration.Location = new System.Drawing.Point(0, 0);
            this.grpDefaultConfiguration.Name = "grpDefaultConfiguration";
            this.grpDefaultConfiguration.Size = new System.Drawing.Size(870, 96);
            this.grpDefaultConfiguration.TabIndex = 3;
            this.grpDefaultConfiguration.TabStop = false;
            this.grpDefaultConfiguration.Text = "Default Configuration";
            // label4
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(197, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(476, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "Press the button to reset the motor controller to its factory default configuration";
            // btnDefaultConfiguration
            this.btnDefaultConfiguration.BackColor = System.Drawing.Color.LightGray;
            this.btnDefaultConfiguration.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnDefaultConfiguration.FlatAppearance.BorderSize = 0;
            this.btnDefaultConfiguration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefaultConfiguration.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDefaultConfiguration.Image = Resources.screwdriver1;
            this.btnDefaultConfiguration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDefaultConfiguration.Location = new System.Drawing.Point(625, 15);
            this.btnDefaultConfiguration.Name = "btnDefaultConfiguration";
            this.btnDefaultConfiguration.Padding = new System.Windows.Forms.Padding(15, 2, 0, 0);
            this.btnDefaultConfiguration.Size = new System.Drawing.Size(213, 30);
            this.btnDefaultConfiguration.TabIndex = 1;
            this.btnDefaultConfiguration.Text = "Default Configuration";
            this.btnDefaultConfiguration.UseVisualStyleBackColor = false;
            this.btnDefaultConfiguration.Click += new System.EventHandler(this.btnDefaultConfig_Click);
            // tabMotorLearning
            this.tabMotorLearning.Controls.Add(this.panel2);
            this.tabMotorLearning.Controls.Add(this.groupBoxParameters);
            this.tabMotorLearning.Controls.Add(this.groupBox2);
            this.tabMotorLearning.Controls.Add(this.lblSafetyWarning);
            this.tabMotorLearning.Location = new System.Drawing.Point(4, 26);
            this.tabMotorLearning.Margin = new System.Windows.Forms.Padding(4);
            this.tabMotorLearning.Name = "tabMotorLearning";
            this.tabMotorLearning.Padding = new System.Windows.Forms.Padding(4);
            this.tabMotorLearning.Size = new System.Drawing.Size(887, 453);
            this.tabMotorLearning.TabIndex = 0;
            this.tabMotorLearning.Text = "Motor Learning";
            this.tabMotorLearning.UseVisualStyleBackColor = true;
            // panel2
            this.panel2.Controls.Add(this.groupBoxAdvise);
            this.panel2.Controls.Add(this.grpMotorQuicktest);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 310);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(879, 142);
            this.panel2.TabIndex = 15;
            // groupBoxAdvise
            this.groupBoxAdvise.Controls.Add(this.txtLearningErrorInformation);
            this.groupBoxAdvise.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxAdvise.Location = new System.Drawing.Point(0, 0);
            this.groupBoxAdvise.Name = "groupBoxAdvise";
            this.groupBoxAdvise.Size = new System.Drawing.Size(560, 142);
            this.groupBoxAdvise.TabIndex = 14;
            this.groupBoxAdvise.TabStop = false;
            this.groupBoxAdvise.Text = "Advise";
            // txtLearningErrorInformation
            this.txtLearningErrorInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLearningErrorInformation.Location = new System.Drawing.Point(3, 21);
            this.txtLearningErrorInformation.Multiline = true;
            this.txtLearningErrorInformation.Name = "txtLearningErrorInformation";
            this.txtLearningErrorInformation.ReadOnly = true;
            this.txtLearningErrorInformation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLearningErrorInformation.Size = new System.Drawing.Size(554, 118);
            this.txtLearningErrorInformation.TabIndex = 11;
            this.txtLearningErrorInformation.Text = "Run motor learning to view advise...";
            // grpMotorQuicktest
            this.grpMotorQuicktest.Controls.Add(this.btnStopMotorQuicktest);
            this.grpMotorQuicktest.Controls.Add(this.btnTurnMotorSpeed2);
            this.grpMotorQuicktest.Controls.Add(this.btnTurnMotorSpeed1);
            this.grpMotorQuicktest.Dock = System.Windows.Forms.DockStyle.Right;
            this.grpMotorQuicktest.Location = new System.Drawing.Point(560, 0);
            this.grpMotorQuicktest.Name = "grpMotorQuicktest";
            this.grpMotorQuicktest.Size = new System.Drawing.Size(319, 142);
            this.grpMotorQuicktest.TabIndex = 18;
            this.grpMotorQuicktest.TabStop = false;
            this.grpMotorQuicktest.Text = "Motor quick-test";
            // btnStopMotorQuicktest
            this.btnStopMotorQuicktest.BackColor = System.Drawing.Color.LightGray;
            this.btnStopMotorQuicktest.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnStopMotorQuicktest.FlatAppearance.BorderSize = 0;
            this.btnStopMotorQuicktest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStopMotorQuicktest.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStopMotorQuicktest.Location = new System.Drawing.Point(10, 100);
            this.btnStopMotorQuicktest.Margin = new System.Windows.Forms.Padding(4);
            this.btnStopMotorQuicktest.Name = "btnStopMotorQuicktest";
            this.btnStopMotorQuicktest.Size = new System.Drawing.Size(299, 35);
            this.btnStopMotorQuicktest.TabIndex = 17;
            this.btnStopMotorQuicktest.Text = "Stop / Restore";
            this.btnStopMotorQuicktest.UseVisualStyleBackColor = false;
            this.btnStopMotorQuicktest.Click += new System.EventHandler(this.btnStopMotorQuicktest_Click);
            // btnTurnMotorSpeed2
            this.btnTurnMotorSpeed2.BackColor = System.Drawing.Color.LightGray;
            this.btnTurnMotorSpeed2.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnTurnMotorSpeed2.FlatAppearance.BorderSize = 0;
            this.btnTurnMotorSpeed2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTurnMotorSpeed2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTurnMotorSpeed2.Location = new System.Drawing.Point(165, 25);
            this.btnTurnMotorSpeed2.Margin = new System.Windows.Forms.Padding(4);
            this.btnTurnMotorSpeed2.Name = "btnTurnMotorSpeed2";
            this.btnTurnMotorSpeed2.Size = new System.Drawing.Size(147, 34);
            this.btnTurnMotorSpeed2.TabIndex = 16;
            this.btnTurnMotorSpeed2.Text = "Turn motor: speed 2";
            this.btnTurnMotorSpeed2.UseVisualStyleBackColor = false;
            this.btnTurnMotorSpeed2.Click += new System.EventHandler(this.btnTurnMotorSpeed2_Click);
            // btnTurnMotorSpeed1
            this.btnTurnMotorSpeed1.BackColor = System.Drawing.Color.LightGray;
            this.btnTurnMotorSpeed1.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnTurnMotorSpeed1.FlatAppearance.BorderSize = 0;
            this.btnTurnMotorSpeed1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTurnMotorSpeed1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTurnMotorSpeed1.Location = new System.Drawing.Point(10, 25);
            this.btnTurnMotorSpeed1.Margin = new System.Windows.Forms.Padding(4);
            this.btnTurnMotorSpeed1.Name = "btnTurnMotorSpeed1";
            this.btnTurnMotorSpeed1.Size = new System.Drawing.Size(147, 34);
            this.btnTurnMotorSpeed1.TabIndex = 15;
            this.btnTurnMotorSpeed1.Text = "Turn motor: speed 1";
            this.btnTurnMotorSpeed1.UseVisualStyleBackColor = false;
            this.btnTurnMotorSpeed1.Click += new System.EventHandler(this.btnTurnMotorSpeed1_Click);
            // groupBoxParameters
            this.groupBoxParameters.Controls.Add(this.valMotorMonitoringLQ);
            this.groupBoxParameters.Controls.Add(this.valMotorMonitoringStatorResistance);
            this.groupBoxParameters.Controls.Add(this.valMotorMonitoringLD);
            this.groupBoxParameters.Controls.Add(this.valMotorMonitoringFlux);
            this.groupBoxParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxParameters.Location = new System.Drawing.Point(4, 230);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.Size = new System.Drawing.Size(879, 80);
            this.groupBoxParameters.TabIndex = 13;
            this.groupBoxParameters.TabStop = false;
            this.groupBoxParameters.Text = "Parameters";
            // valMotorMonitoringLQ
            this.valMotorMonitoringLQ.AllowDrag = true;
            this.valMotorMonitoringLQ.AllowModifyingValueText = false;
            this.valMotorMonitoringLQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valMotorMonitoringLQ.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorMonitoringLQ.BackColor = System.Drawing.Color.White;
            this.valMotorMonitoringLQ.ButtonFont = null;
            this.valMotorMonitoringLQ.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorMonitoringLQ.ButtonTextOverride = null;
            this.valMotorMonitoringLQ.ComboboxOptionsEnum = null;
            this.valMotorMonitoringLQ.ComponentWidthOffsetOverride = 0;
            rangesMonitoringLQ.Maximum = 0D;
            rangesMonitoringLQ.Minimum = 0D;
            this.valMotorMonitoringLQ.CurrentValueRange = rangesMonitoringLQ;
            this.valMotorMonitoringLQ.DisableWriteRetries = false;
            this.valMotorMonitoringLQ.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.valMotorMonitoringLQ.Enabled = false;
            this.valMotorMonitoringLQ.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorMonitoringLQ.LabelWidthOffsetOverride = 0;
            this.valMotorMonitoringLQ.Location = new System.Drawing.Point(475, 19);
            this.valMotorMonitoringLQ.Margin = new System.Windows.Forms.Padding(4);
            this.valMotorMonitoringLQ.MinimumSize = new System.Drawing.Size(200, 20);
            this.valMotorMonitoringLQ.Name = "valMotorMonitoringLQ";
            this.valMotorMonitoringLQ.ParameterBinding = null;
            this.valMotorMonitoringLQ.ParameterFormatSpecifier = "";
            this.valMotorMonitoringLQ.PickValueFunction = null;
            this.valMotorMonitoringLQ.Size = new System.Drawing.Size(393, 26);
            this.valMotorMonitoringLQ.TabIndex = 17;
            this.valMotorMonitoringLQ.TextBoxFontOverride = null;
            this.valMotorMonitoringLQ.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorMonitoringLQ.TextBoxMaxLength = 0;
            this.valMotorMonitoringLQ.ToolTipText = null;
            this.valMotorMonitoringLQ.TrackbarMaximum = 10F;
            this.valMotorMonitoringLQ.TrackbarMinimum = 0F;
            this.valMotorMonitoringLQ.TrackbarStepPrecision = 1F;
            this.valMotorMonitoringLQ.ValueName = "LQ";
            this.valMotorMonitoringLQ.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.valMotorMonitoringLQ.ValueText = "";
            this.valMotorMonitoringLQ.ValueUnit = "H";
            // valMotorMonitoringStatorResistance
            this.valMotorMonitoringStatorResistance.AllowDrag = true;
            this.valMotorMonitoringStatorResistance.AllowModifyingValueText = false;
            this.valMotorMonitoringStatorResistance.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorMonitoringStatorResistance.BackColor = System.Drawing.Color.White;
            this.valMotorMonitoringStatorResistance.ButtonFont = null;
            this.valMotorMonitoringStatorResistance.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorMonitoringStatorResistance.ButtonTextOverride = null;
            this.valMotorMonitoringStatorResistance.ComboboxOptionsEnum = null;
            this.valMotorMonitoringStatorResistance.ComponentWidthOffsetOverride = 0;
            rangesMonitoringStatorResistance.Maximum = 0D;
            rangesMonitoringStatorResistance.Minimum = 0D;
            this.valMotorMonitoringStatorResistance.CurrentValueRange = rangesMonitoringStatorResistance;
            this.valMotorMonitoringStatorResistance.DisableWriteRetries = false;
            this.valMotorMonitoringStatorResistance.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.valMotorMonitoringStatorResistance.Enabled = false;
            this.valMotorMonitoringStatorResistance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorMonitoringStatorResistance.LabelWidthOffsetOverride = 0;
            this.valMotorMonitoringStatorResistance.Location = new System.Drawing.Point(10, 49);
            this.valMotorMonitoringStatorResistance.Margin = new System.Windows.Forms.Padding(4);
            this.valMotorMonitoringStatorResistance.MinimumSize = new System.Drawing.Size(200, 20);
            this.valMotorMonitoringStatorResistance.Name = "valMotorMonitoringStatorResistance";
            this.valMotorMonitoringStatorResistance.ParameterBinding = null;
            this.valMotorMonitoringStatorResistance.ParameterFormatSpecifier = "";
            this.valMotorMonitoringStatorResistance.PickValueFunction = null;
            this.valMotorMonitoringStatorResistance.Size = new System.Drawing.Size(393, 26);
            this.valMotorMonitoringStatorResistance.TabIndex = 16;
            this.valMotorMonitoringStatorResistance.TextBoxFontOverride = null;
            this.valMotorMonitoringStatorResistance.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorMonitoringStatorResistance.TextBoxMaxLength = 0;
            this.valMotorMonitoringStatorResistance.ToolTipText = null;
            this.valMotorMonitoringStatorResistance.TrackbarMaximum = 10F;
            this.valMotorMonitoringStatorResistance.TrackbarMinimum = 0F;
            this.valMotorMonitoringStatorResistance.TrackbarStepPrecision = 1F;
            this.valMotorMonitoringStatorResistance.ValueName = "Stator Resistance";
            this.valMotorMonitoringStatorResistance.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.valMotorMonitoringStatorResistance.ValueText = "";
            this.valMotorMonitoringStatorResistance.ValueUnit = "Ω";
            // valMotorMonitoringLD
            this.valMotorMonitoringLD.AllowDrag = true;
            this.valMotorMonitoringLD.AllowModifyingValueText = false;
            this.valMotorMonitoringLD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valMotorMonitoringLD.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorMonitoringLD.BackColor = System.Drawing.Color.White;
            this.valMotorMonitoringLD.ButtonFont = null;
            this.valMotorMonitoringLD.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorMonitoringLD.ButtonTextOverride = null;
            this.valMotorMonitoringLD.ComboboxOptionsEnum = null;
            this.valMotorMonitoringLD.ComponentWidthOffsetOverride = 0;
            rangesMonitoringLD.Maximum = 0D;
            rangesMonitoringLD.Minimum = 0D;
            this.valMotorMonitoringLD.CurrentValueRange = rangesMonitoringLD;
            this.valMotorMonitoringLD.DisableWriteRetries = false;
            this.valMotorMonitoringLD.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.valMotorMonitoringLD.Enabled = false;
            this.valMotorMonitoringLD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorMonitoringLD.LabelWidthOffsetOverride = 0;
            this.valMotorMonitoringLD.Location = new System.Drawing.Point(475, 49);
            this.valMotorMonitoringLD.Margin = new System.Windows.Forms.Padding(4);
            this.valMotorMonitoringLD.MinimumSize = new System.Drawing.Size(200, 20);
            this.valMotorMonitoringLD.Name = "valMotorMonitoringLD";
            this.valMotorMonitoringLD.ParameterBinding = null;
            this.valMotorMonitoringLD.ParameterFormatSpecifier = "";
            this.valMotorMonitoringLD.PickValueFunction = null;
            this.valMotorMonitoringLD.Size = new System.Drawing.Size(393, 26);
            this.valMotorMonitoringLD.TabIndex = 15;
            this.valMotorMonitoringLD.TextBoxFontOverride = null;
            this.valMotorMonitoringLD.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorMonitoringLD.TextBoxMaxLength = 0;
            this.valMotorMonitoringLD.ToolTipText = null;
            this.valMotorMonitoringLD.TrackbarMaximum = 10F;
            this.valMotorMonitoringLD.TrackbarMinimum = 0F;
            this.valMotorMonitoringLD.TrackbarStepPrecision = 1F;
            this.valMotorMonitoringLD.ValueName = "LD";
            this.valMotorMonitoringLD.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.valMotorMonitoringLD.ValueText = "";
            this.valMotorMonitoringLD.ValueUnit = "H";
            // valMotorMonitoringFlux
            this.valMotorMonitoringFlux.AllowDrag = true;
            this.valMotorMonitoringFlux.AllowModifyingValueText = false;
            this.valMotorMonitoringFlux.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorMonitoringFlux.BackColor = System.Drawing.Color.White;
            this.valMotorMonitoringFlux.ButtonFont = null;
            this.valMotorMonitoringFlux.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorMonitoringFlux.ButtonTextOverride = null;
            this.valMotorMonitoringFlux.ComboboxOptionsEnum = null;
            this.valMotorMonitoringFlux.ComponentWidthOffsetOverride = 0;
            rangesMonitoringFlux.Maximum = 0D;
            rangesMonitoringFlux.Minimum = 0D;
            this.valMotorMonitoringFlux.CurrentValueRange = rangesMonitoringFlux;
            this.valMotorMonitoringFlux.DisableWriteRetries = false;
            this.valMotorMonitoringFlux.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.valMotorMonitoringFlux.Enabled = false;
            this.valMotorMonitoringFlux.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorMonitoringFlux.LabelWidthOffsetOverride = 105;
            this.valMotorMonitoringFlux.Location = new System.Drawing.Point(10, 19);
            this.valMotorMonitoringFlux.Margin = new System.Windows.Forms.Padding(4);
            this.valMotorMonitoringFlux.MinimumSize = new System.Drawing.Size(200, 20);
            this.valMotorMonitoringFlux.Name = "valMotorMonitoringFlux";
            this.valMotorMonitoringFlux.ParameterBinding = null;
            this.valMotorMonitoringFlux.ParameterFormatSpecifier = "";
            this.valMotorMonitoringFlux.PickValueFunction = null;
            this.valMotorMonitoringFlux.Size = new System.Drawing.Size(393, 26);
            this.valMotorMonitoringFlux.TabIndex = 14;
            this.valMotorMonitoringFlux.TextBoxFontOverride = null;
            this.valMotorMonitoringFlux.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorMonitoringFlux.TextBoxMaxLength = 0;
            this.valMotorMonitoringFlux.ToolTipText = null;
            this.valMotorMonitoringFlux.TrackbarMaximum = 10F;
            this.valMotorMonitoringFlux.TrackbarMinimum = 0F;
            this.valMotorMonitoringFlux.TrackbarStepPrecision = 1F;
            this.valMotorMonitoringFlux.ValueName = "Flux";
            this.valMotorMonitoringFlux.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.valMotorMonitoringFlux.ValueText = "";
            this.valMotorMonitoringFlux.ValueUnit = "Φ";
            // groupBox2
            this.groupBox2.Controls.Add(this.LearningProgressBar);
            this.groupBox2.Controls.Add(this.picLearningProgressSpinner);
            this.groupBox2.Controls.Add(this.btnAutomaticLearning);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(4, 37);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(879, 193);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Monitoring";
            // LearningProgressBar
            this.LearningProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LearningProgressBar.Location = new System.Drawing.Point(16, 116);
            this.LearningProgressBar.Maximum = 8;
            this.LearningProgressBar.Name = "LearningProgressBar";
            this.LearningProgressBar.Size = new System.Drawing.Size(847, 24);
            this.LearningProgressBar.TabIndex = 12;
            // picLearningProgressSpinner
            this.picLearningProgressSpinner.Enabled = false;
            this.picLearningProgressSpinner.Image = Resources.progress_spinner;
            this.picLearningProgressSpinner.Location = new System.Drawing.Point(394, 20);
            this.picLearningProgressSpinner.Margin = new System.Windows.Forms.Padding(4);
            this.picLearningProgressSpinner.Name = "picLearningProgressSpinner";
            this.picLearningProgressSpinner.Size = new System.Drawing.Size(90, 90);
            this.picLearningProgressSpinner.TabIndex = 1;
            this.picLearningProgressSpinner.TabStop = false;
            // btnAutomaticLearning
            this.btnAutomaticLearning.BackColor = System.Drawing.Color.LightGray;
            this.btnAutomaticLearning.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnAutomaticLearning.FlatAppearance.BorderSize = 0;
            this.btnAutomaticLearning.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAutomaticLearning.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnAutomaticLearning.Location = new System.Drawing.Point(313, 148);
            this.btnAutomaticLearning.Margin = new System.Windows.Forms.Padding(4);
            this.btnAutomaticLearning.Name = "btnAutomaticLearning";
            this.btnAutomaticLearning.Size = new System.Drawing.Size(259, 34);
            this.btnAutomaticLearning.TabIndex = 0;
            this.btnAutomaticLearning.Text = "Start Automatic Motor Learning";
            this.btnAutomaticLearning.UseVisualStyleBackColor = false;
            this.btnAutomaticLearning.Click += new System.EventHandler(this.btnAutomaticLearningStart_Click);
            // lblSafetyWarning
            this.lblSafetyWarning.BackColor = System.Drawing.Color.LightYellow;
            this.lblSafetyWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSafetyWarning.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSafetyWarning.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSafetyWarning.ForeColor = System.Drawing.Color.Tomato;
            this.lblSafetyWarning.Image = Resources.bullet_error;
            this.lblSafetyWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSafetyWarning.Location = new System.Drawing.Point(4, 4);
            this.lblSafetyWarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSafetyWarning.Name = "lblSafetyWarning";
            this.lblSafetyWarning.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.lblSafetyWarning.Size = new System.Drawing.Size(879, 33);
            this.lblSafetyWarning.TabIndex = 7;
            this.lblSafetyWarning.Text = "Warning: The wheel will spin automatically. The wheel must be clear at all times.";
            this.lblSafetyWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // valDirectMotorControllerStatus
            this.valDirectMotorControllerStatus.AllowDrag = true;
            this.valDirectMotorControllerStatus.AllowModifyingValueText = false;
            this.valDirectMotorControllerStatus.AppearanceType = ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valDirectMotorControllerStatus.BackColor = System.Drawing.Color.White;
            this.valDirectMotorControllerStatus.ButtonFont = null;
            this.valDirectMotorControllerStatus.ButtonForeColor = System.Drawing.Color.Empty;
            this.valDirectMotorControllerStatus.ButtonTextOverride = null;
            this.valDirectMotorControllerStatus.ComboboxOptionsEnum = null;
            this.valDirectMotorControllerStatus.ComponentWidthOffsetOverride = 0;
            rangesControllerStatus.Maximum = 0D;
            rangesControllerStatus.Minimum = 0D;
            this.valDirectMotorControllerStatus.CurrentValueRange = rangesControllerStatus;
            this.valDirectMotorControllerStatus.DisableWriteRetries = false;
            this.valDirectMotorControllerStatus.EditType = ParameterEditControl.EDIT_TYPE.READONLY;
            this.valDirectMotorControllerStatus.Enabled = false;
            this.valDirectMotorControllerStatus.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valDirectMotorControllerStatus.LabelWidthOffsetOverride = 0;
            this.valDirectMotorControllerStatus.Location = new System.Drawing.Point(18, 4);
            this.valDirectMotorControllerStatus.Margin = new System.Windows.Forms.Padding(4);
            this.valDirectMotorControllerStatus.MinimumSize = new System.Drawing.Size(52, 21);
            this.valDirectMotorControllerStatus.Name = "valDirectMotorControllerStatus";
            this.valDirectMotorControllerStatus.ParameterBinding = null;
            this.valDirectMotorControllerStatus.ParameterFormatSpecifier = null;
            this.valDirectMotorControllerStatus.PickValueFunction = null;
            this.valDirectMotorControllerStatus.Size = new System.Drawing.Size(861, 26);
            this.valDirectMotorControllerStatus.TabIndex = 5;
            this.valDirectMotorControllerStatus.TextBoxFontOverride = null;
            this.valDirectMotorControllerStatus.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valDirectMotorControllerStatus.TextBoxMaxLength = 0;
            this.valDirectMotorControllerStatus.ToolTipText = null;
            this.valDirectMotorControllerStatus.TrackbarMaximum = 10F;
            this.valDirectMotorControllerStatus.TrackbarMinimum = 0F;
            this.valDirectMotorControllerStatus.TrackbarStepPrecision = 1F;
            this.valDirectMotorControllerStatus.ValueName = "Motor Controller Status:";
            this.valDirectMotorControllerStatus.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
            this.valDirectMotorControllerStatus.ValueText = "";
            this.valDirectMotorControllerStatus.ValueUnit = "";
            // frmMotorConfiguration
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(895, 516);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.valDirectMotorControllerStatus);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMotorConfiguration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Motor Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDirectMotorControl_FormClosing);
            this.tabControl.ResumeLayout(false);
            this.tabConfiguration.ResumeLayout(false);
            this.tabConfiguration.PerformLayout();
            this.groupBoxMotorCurrentConfiguration.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.grpImportConfiguration.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpDefaultConfiguration.ResumeLayout(false);
            this.grpDefaultConfiguration.PerformLayout();
            this.tabMotorLearning.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBoxAdvise.ResumeLayout(false);
            this.groupBoxAdvise.PerformLayout();
            this.grpMotorQuicktest.ResumeLayout(false);
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLearningProgressSpinner)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
