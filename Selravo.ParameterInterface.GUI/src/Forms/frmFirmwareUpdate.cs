/*
 * Drives a firmware upgrade from a dialog: the user picks a file, the form copies the chosen step
 * checkboxes into the controller's AdvancedProcessControl and calls StartFirmwareUpdate, and the
 * controller then reports progress through its NewFirmwareUpgradeStatus event. A single handler
 * turns each status into the progress bar value, the status text, the progress bar colour state,
 * and which buttons are enabled. The same browse button aborts a running upgrade instead of
 * starting one. Closing the form asks for confirmation while an upgrade runs, then aborts,
 * detaches the handler and closes any child windows opened through the child form manager.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static Selravo.ParameterInterface.Device.Function.FirmwareUpgrade;

using Selravo.ParameterInterface.Device.Function;
using Selravo.ParameterInterface.GUI;
using RalvoLix.Helper;
using System.Runtime.InteropServices;


namespace Selravo.ParameterInterface.GUI.Forms {
    public partial class frmFirmwareUpdate : Form {

        /// <summary>
        /// Shared by every handler in the form; its isActive() result decides whether the browse
        /// button starts or aborts and whether controls are locked.
        /// </summary>
        private FirmwareUpgrade _firmwareUpgradeController;

        private string _deviceName;
        private string _upgradeCompleteUserInstruction;
        /// <summary>
        /// Used to open the debug console and event log on their own threads and to close them
        /// again when this form closes.
        /// </summary>
        private RalvoLix.Forms.ChildFormManager _childFormManager;

        /// <summary>
        /// The integer values are passed unchanged as the wParam of the native message in
        /// SetProgessState, so renumbering them changes what the progress bar control receives.
        /// </summary>
        public enum ProgressState {
            NORMAL = 1,
            ERROR = 2,
            WARNING = 3
        }




        /// <summary>
        /// Null until a file is accepted in the dialog; after that, its folder is the starting
        /// folder for the next browse.
        /// </summary>
        private string? lastSelectedFile = null;

        private bool _advancedUpgradeEnabled = false;
        /// <summary>
        /// Starts true so that the first InitAdvancedView call to ExpandAdvancedView(false) counts
        /// as a real collapse and removes the group's height from the form.
        /// </summary>
        private bool _advancedUpgradeViewExpanded = true;

        public frmFirmwareUpdate(FirmwareUpgrade firmwareUpdateController, string deviceName, bool advancedFirmwareUpdate = false, string? upgradeCompleteUserInstruction = null, RalvoLix.Forms.ChildFormManager? childFormManager = null) {

            _firmwareUpgradeController = firmwareUpdateController;
            _deviceName = deviceName;
            // May be null or blank; in that case no message box is shown when the status reaches
            // COMPLETED.
            _upgradeCompleteUserInstruction = upgradeCompleteUserInstruction;

            _childFormManager = childFormManager;
            if (_childFormManager == null) {
                _childFormManager = new RalvoLix.Forms.ChildFormManager(this);
            }

            InitializeComponent();

            this.Text = _deviceName + " - Firmware Update";

            InitAdvancedView(advancedFirmwareUpdate);

            
            // Must run after InitializeComponent because the handler writes to controls. It is
            // called once by hand with GetStatus() so the form shows the controller's current
            // state before any event arrives.
            _firmwareUpgradeController_NewFirmwareUpgradeStatus(_firmwareUpgradeController, _firmwareUpgradeController.GetStatus());
            _firmwareUpgradeController.NewFirmwareUpgradeStatus += _firmwareUpgradeController_NewFirmwareUpgradeStatus;

        }

        private void btnBrowseFile_Click(object sender, EventArgs e) {


            // The button has two roles. When no upgrade runs, it opens the file dialog and starts
            // one; otherwise it aborts. The status handler only enables it during a run in
            // advanced mode.
            if(_firmwareUpgradeController.isActive() == false) {

                try {

                    string? selectFileInitiaDir = null;
                    // With no earlier choice, the dialog opens in the folder of the entry
                    // assembly's executable.
                    if(string.IsNullOrWhiteSpace(lastSelectedFile)) {
                        selectFileInitiaDir = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                    } else {
                        selectFileInitiaDir = Path.GetDirectoryName(lastSelectedFile);
                    }


                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = "Select " + _deviceName + " firmware file";
                    ofd.InitialDirectory = selectFileInitiaDir;
                    ofd.RestoreDirectory = true;
                    ofd.ValidateNames = true;
                    ofd.Filter = _firmwareUpgradeController.FirmwareUpgradeConfiguration.FileSelectionFilter;
                    ofd.FileName = "";

                    if(ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

                        // The step flags are copied from the checkboxes only here, just before the
                        // start, so ticking boxes during a run has no effect on that run. In
                        // simple mode the checkboxes keep their designer defaults (all checked).
                        _firmwareUpgradeController.AdvancedProcessControl.DoSwitchToBootloaderCommand = chkAdvandcedDoSwitchToBootloader.Checked;
                        _firmwareUpgradeController.AdvancedProcessControl.DoStartCommand = chkAdvancedDoStart.Checked;
                        _firmwareUpgradeController.AdvancedProcessControl.DoDataSending = chkAdvancedDoSendData.Checked;
                        _firmwareUpgradeController.AdvancedProcessControl.DoVerify = chkAdvancedDoVerifyData.Checked;
                        _firmwareUpgradeController.AdvancedProcessControl.DoBootload = chkAdvancedDoUpgrade.Checked;

                        lastSelectedFile = ofd.FileName;

                        _firmwareUpgradeController.StartFirmwareUpdate(ofd.FileName);
                    }
                } catch(Exception ex) {
                    // A failure while building the dialog or starting the upgrade is written to
                    // the console and shown in an error box; it is not rethrown.
                    System.Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                    MessageBox.Show("Fout bij het opstarten van firmware update", "Firmware update startem fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } else {
                _firmwareUpgradeController.Abort();
            }
        }

        private void frmFirmwareUpdate_FormClosing(object sender, FormClosingEventArgs e) {

            try {
                // Confirmation is asked only when all of these hold: the dialog result is not
                // Abort, the user closed the window, and an upgrade is active. Answering No
                // cancels the close and keeps the upgrade running.
                if(this.DialogResult != System.Windows.Forms.DialogResult.Abort &&
                        e.CloseReason == System.Windows.Forms.CloseReason.UserClosing &&
                        _firmwareUpgradeController != null &&
                        _firmwareUpgradeController.isActive() &&
                        System.Windows.Forms.MessageBox.Show("Dit scherm kan niet gesloten worden terwijl bootlaoding actief is." + Environment.NewLine + "De upgrade afbreken kan voor onverwacht gedrag zorgen." + Environment.NewLine + Environment.NewLine + "Upgrade afbreken?", "Waarschuwing: Upgrade bezig", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.No) {
                    e.Cancel = true;
                    return;
                }

                try {
                    // Abort is called on every close that gets this far, including when nothing is
                    // running. Each cleanup step has its own empty catch, so a failure in one step
                    // does not skip the next.
                    _firmwareUpgradeController.Abort();
                    _firmwareUpgradeController.NewFirmwareUpgradeStatus -= _firmwareUpgradeController_NewFirmwareUpgradeStatus;
                } catch { }

                try { 
                    _childFormManager.CloseChildForms(this);
                } catch { }
               

            } catch { }
        }

        /// <summary>
        /// Every control update is wrapped in GUIHelper.InvokeIfRequired. States that are not
        /// listed in the switch leave the status text as it was.
        /// </summary>
        private void _firmwareUpgradeController_NewFirmwareUpgradeStatus(FirmwareUpgrade sender, FirmwareUpgradeStatus e) {

            GUIHelper.InvokeIfRequired(this, delegate {

                // Set progress bar
                if(e.PercentageComplete >= 0 && e.PercentageComplete <= 100) {
                    // Values outside 0..100 are skipped, because ProgressBar.Value throws outside
                    // its default Minimum and Maximum.
                    prgLoadingStatusBar.Value = e.PercentageComplete; 
                }

                // Set status text
                switch(e.State) {
                    case FIRMWARE_UPGRADE_STATUS.IDLE: {
                            lblStatusText.Text = "Select a firmware file to start...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.OPENING_FIRMARE_FILE: {
                            lblStatusText.Text = "Reading local firmware file";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.SWITCH_TO_BOOTLOADER: {
                            lblStatusText.Text = "Switching to " + _deviceName + " bootloader...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.CONNECTING: {
                            lblStatusText.Text = "Connecting to " + _deviceName + " ...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.STARTING: {
                            lblStatusText.Text = "Initializing upgrade on " + _deviceName + " ...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.UPLOADING_DATA: {
                            lblStatusText.Text = "Uploading data to " + _deviceName + "..." + System.Environment.NewLine + e.BytesTransferred.ToString() + " bytes of " + e.TotalBytes + " bytes sent";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.READING_DATA: {
                            lblStatusText.Text = "Reading data from " + _deviceName + "..." + System.Environment.NewLine + e.BytesTransferred.ToString() + " bytes of " + e.TotalBytes + " bytes read";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.VERIFIYING_DATA_ON_TARGET: {
                            lblStatusText.Text = "Verifying data on " + _deviceName + "...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.BOOTLOADING: {
                            lblStatusText.Text = "Restarting " + _deviceName + " to install new firmware...";
                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.COMPLETED: {
                            lblStatusText.Text = "Upgrade of " + _deviceName + " completed";

                            if(!String.IsNullOrWhiteSpace(_upgradeCompleteUserInstruction)) {
                                // This box is modal inside the handler, so the remaining UI
                                // updates for this status wait until the user dismisses it.
                                MessageBox.Show(_upgradeCompleteUserInstruction, "Upgrade Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            break;
                        }
                    case FIRMWARE_UPGRADE_STATUS.ERROR: {
                            lblStatusText.Text = "Error occurred during upgrade of " + _deviceName + ":" + System.Environment.NewLine + e.StatusMessage;
                            break;
                        }
                }


                // Every status that is not ERROR resets the bar to the normal state, so an error
                // colour lasts only until the next status arrives.
                if(e.State == FIRMWARE_UPGRADE_STATUS.ERROR) {
                    SetProgessState(ProgressState.ERROR);
                } else {
                    SetProgessState(ProgressState.NORMAL);
                }
                    

                // Set upgrade button / loading spinner visibility 
                if(sender.isActive()) {

                    // The retry count is appended after the switch, so it ends up on the text that
                    // was just set. For example, TryNumber 2 gives "(Retry: 2)".
                    if(e.TryNumber > 0) {
                        lblStatusText.Text += "   (Retry: " + e.TryNumber + ")";
                    }

                    picLoadingSpinner.Visible = true;
                    
                    // In simple mode, a running upgrade cannot be aborted from this button.
                    // Advanced mode relabels the button so it can abort.
                    if(!_advancedUpgradeEnabled) {
                        btnBrowseFile.Enabled = false;
                    } else {
                        btnBrowseFile.Enabled = true;
                        btnBrowseFile.Text = "Abort upgrade";
                    }
                    

                } else {
                    picLoadingSpinner.Visible = false;
                    btnBrowseFile.Enabled = true;
                    btnBrowseFile.Text = "Open firmware file...";
                }


                // Advanced
                if(_advancedUpgradeEnabled) {

                    // Step selection and readback are locked while the controller is active,
                    // because the flags are only read at start.
                    grpUpdateEnableSteps.Enabled = !(sender.isActive());
                    btnAdvancedReadbackData.Enabled = !(sender.isActive());

                    // The duration line appears only for a positive Duration. The attempt line is
                    // shown one-based while active: TryNumber 0 with MaximumTries 3 reads "Step
                    // attempt: 1 / 4".
                    lblAdvancedInfo.Text = ((e.Duration > TimeSpan.Zero) ? ("Duration: " + MelroVel.Helper.TimeHelper.TimespanToDurationString(e.Duration, true) + Environment.NewLine) : "") + ((sender.isActive()) ? ("Step attempt: " + (e.TryNumber + 1) + " / " + (e.MaximumTries + 1) + Environment.NewLine) : "");
                    // The repetition count is added only when repeat mode is on and at least one
                    // repetition has been counted.
                    if(_firmwareUpgradeController.AdvancedProcessControl.RepeatProcess && _firmwareUpgradeController.AdvancedProcessControl.CurrentProcessRepetition > 0) {
                        lblAdvancedInfo.Text += Environment.NewLine + "Process repetitions: " + _firmwareUpgradeController.AdvancedProcessControl.CurrentProcessRepetition + Environment.NewLine;
                    }
                    
                }

            });
        }

        // Set progress bar state (normal / error / warning)
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr w, IntPtr l);

        /// <summary>
        /// Sends message 1040 to the progress bar's native window with the enum value as wParam.
        /// Reading Handle creates the native window if it does not exist yet. Any exception is
        /// swallowed.
        /// </summary>
        public void SetProgessState(ProgressState state) {
            try {
                int codeValue = (int)state;

                switch(state) {
                    case ProgressState.NORMAL: {
                            SendMessage(prgLoadingStatusBar.Handle, 1040, (IntPtr)codeValue, IntPtr.Zero);
                            break;
                        }
                    case ProgressState.WARNING: {
                            SendMessage(prgLoadingStatusBar.Handle, 1040, (IntPtr)codeValue, IntPtr.Zero);
                            break;
                        }
                    case ProgressState.ERROR: {
                            // For an error, the bar is filled to Maximum and set to Continuous
                            // style before the state message is sent, so the error shows across
                            // the whole bar.
                            prgLoadingStatusBar.Value = prgLoadingStatusBar.Maximum;
                            prgLoadingStatusBar.Value = prgLoadingStatusBar.Maximum;
                            prgLoadingStatusBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                            SendMessage(prgLoadingStatusBar.Handle, 1040, (IntPtr)codeValue, IntPtr.Zero);
                            break;
                        }
                }
            } catch { }
        }


        // Advanced
        private void InitAdvancedView(bool advancedEnabled) {

            // Stored before the collapse below so that the status handler and this method agree on
            // the mode.
            _advancedUpgradeEnabled = advancedEnabled;
            // Always collapses first, whatever the mode; in simple mode the toggle button is then
            // hidden, so the form stays collapsed.
            ExpandAdvancedView(false);
            btnToggleAdvancedView.Visible = _advancedUpgradeEnabled;


            if(_advancedUpgradeEnabled) {
                // Each of these two steps is both enabled and checked from the configuration. A
                // step the configuration turns off is unchecked and cannot be turned back on.
                // Start, send and verify keep their designer defaults.
                chkAdvandcedDoSwitchToBootloader.Enabled = _firmwareUpgradeController.FirmwareUpgradeConfiguration.SwitchToBootloaderEnable;
                chkAdvandcedDoSwitchToBootloader.Checked = _firmwareUpgradeController.FirmwareUpgradeConfiguration.SwitchToBootloaderEnable;
                chkAdvancedDoUpgrade.Enabled = _firmwareUpgradeController.FirmwareUpgradeConfiguration.UpgradeCommandEnable;
                chkAdvancedDoUpgrade.Checked = _firmwareUpgradeController.FirmwareUpgradeConfiguration.UpgradeCommandEnable;

                // Setting Checked raises CheckedChanged when the value differs, which writes the
                // same value back to the controller.
                chkRepeatUpgradeProcess.Checked = _firmwareUpgradeController.AdvancedProcessControl.RepeatProcess;
            }
            

        }


        private void ExpandAdvancedView(bool expand) {
            // The flag guard makes repeated calls with the same argument harmless. The height
            // changes only on a real transition, by the group's height (161 from the designer).
            // Visibility is set on every call.
            if(!expand && _advancedUpgradeViewExpanded) {
                _advancedUpgradeViewExpanded = false;
                Height -= grpAdvancedFirmwareUpdate.Height;
                btnToggleAdvancedView.Text = "▼ Advanced";
            } else if(expand && !_advancedUpgradeViewExpanded) {
                _advancedUpgradeViewExpanded = true;
                Height += grpAdvancedFirmwareUpdate.Height;
                btnToggleAdvancedView.Text = "▲ Simple";
            }

            grpAdvancedFirmwareUpdate.Visible = expand;
        }

        private void btnToggleAdvancedView_Click(object sender, EventArgs e) {
            ExpandAdvancedView(!_advancedUpgradeViewExpanded);
        }

        private void btnAdvancedOpenFirmwareParameterEventLog_Click(object sender, EventArgs e) {
            try {
                // With no firmware upgrade parameter, the click does nothing. The window key
                // combines a fixed prefix with the parameter's local enum ID.
                if(_firmwareUpgradeController.FirmwareUpgradeParameter != null) {
                    _childFormManager.OpenChildFormOnNewThread(() => { return new Forms.ParameterOverview.frmParameterEventLogger(_firmwareUpgradeController.FirmwareUpgradeParameter); }, this, "frmParameterValueLogger" + _firmwareUpgradeController.FirmwareUpgradeParameter.ParameterIdentifier.GetLocalEnumID().ToString());
                }
            } catch { }
        }

        private void btnAdvancedReadbackData_Click(object sender, EventArgs e) {

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Select " + _deviceName + " readback output file";
            // The output is limited to .bin files. This method does not check isActive(); the
            // status handler disables the button while a run is active.
            sfd.Filter = "Binary Firmware File|*.bin";
            sfd.FileName = "";

            if(sfd.ShowDialog() == DialogResult.OK) {
                _firmwareUpgradeController.StartFirmwareReadback(sfd.FileName);
            }

        }


        private void btnAdvancedDebugConsole_Click(object sender, EventArgs e) {
            
            // The form is built inside the factory lambda passed to OpenChildFormOnNewThread. It
            // registers the controller as its debug source and gives each of three line prefixes
            // its own colour. "firmwareDebugConsole" is the key passed to the manager.
            _childFormManager.OpenChildFormOnNewThread(() => { 
                RalvoLix.Forms.ObjectDebugOutputConsoleForm f = new RalvoLix.Forms.ObjectDebugOutputConsoleForm("Firmware Upgrade - Debug Console");
                f.AddDebugOutputObject(_firmwareUpgradeController);
                f.SerialDebugConsole.AutoLineColoring.Add("New Status: ", Color.White);
                f.SerialDebugConsole.AutoLineColoring.Add("FW Response: ", Color.Aquamarine);
                f.SerialDebugConsole.AutoLineColoring.Add("FW Command: ", Color.Aqua);
                return f;
            }, this, "firmwareDebugConsole");
           
        }

        private void chkRepeatUpgradeProcess_CheckedChanged(object sender, EventArgs e) {
            // Written straight to the controller whenever it is toggled, including during a run,
            // unlike the step flags, which are copied only at start.
            _firmwareUpgradeController.AdvancedProcessControl.RepeatProcess = chkRepeatUpgradeProcess.Checked;
        }
    }
}
