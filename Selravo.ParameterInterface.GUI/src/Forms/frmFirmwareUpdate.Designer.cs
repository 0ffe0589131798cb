namespace Selravo.ParameterInterface.GUI.Forms {
    partial class frmFirmwareUpdate {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmwareUpdate));
            this.lblStatusText = new System.Windows.Forms.Label();
            this.prgLoadingStatusBar = new System.Windows.Forms.ProgressBar();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.grpAdvancedFirmwareUpdate = new System.Windows.Forms.GroupBox();
            this.grpAdvancedInfo = new System.Windows.Forms.GroupBox();
            this.lblAdvancedInfo = new System.Windows.Forms.Label();
            this.grpUpdateEnableSteps = new System.Windows.Forms.GroupBox();
            this.chkAdvandcedDoSwitchToBootloader = new System.Windows.Forms.CheckBox();
            this.chkAdvancedDoStart = new System.Windows.Forms.CheckBox();
            this.chkAdvancedDoSendData = new System.Windows.Forms.CheckBox();
            this.chkAdvancedDoVerifyData = new System.Windows.Forms.CheckBox();
            this.chkAdvancedDoUpgrade = new System.Windows.Forms.CheckBox();
            this.btnToggleAdvancedView = new System.Windows.Forms.Button();
            this.btnAdvancedOpenFirmwareParameterEventLog = new System.Windows.Forms.Button();
            this.btnAdvancedDebugConsole = new System.Windows.Forms.Button();
            this.btnAdvancedReadbackData = new System.Windows.Forms.Button();
            this.picLoadingSpinner = new System.Windows.Forms.PictureBox();
            this.chkRepeatUpgradeProcess = new System.Windows.Forms.CheckBox();
            this.toolTipController = new System.Windows.Forms.ToolTip(this.components);
            this.grpAdvancedFirmwareUpdate.SuspendLayout();
            this.grpAdvancedInfo.SuspendLayout();
            this.grpUpdateEnableSteps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatusText
            // 
            this.lblStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusText.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusText.Location = new System.Drawing.Point(16, 96);
            this.lblStatusText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(594, 65);
            this.lblStatusText.TabIndex = 1;
            this.lblStatusText.Text = "Select File to start transfer";
            this.lblStatusText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // prgLoadingStatusBar
            // 
            this.prgLoadingStatusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.prgLoadingStatusBar.Location = new System.Drawing.Point(16, 72);
            this.prgLoadingStatusBar.Name = "prgLoadingStatusBar";
            this.prgLoadingStatusBar.Size = new System.Drawing.Size(594, 16);
            this.prgLoadingStatusBar.TabIndex = 2;
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnBrowseFile.BackColor = System.Drawing.Color.LightGray;
            this.btnBrowseFile.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnBrowseFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseFile.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseFile.Location = new System.Drawing.Point(179, 169);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(269, 32);
            this.btnBrowseFile.TabIndex = 5;
            this.btnBrowseFile.Text = "Open firmware file...";
            this.btnBrowseFile.UseVisualStyleBackColor = false;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // grpAdvancedFirmwareUpdate
            // 
            this.grpAdvancedFirmwareUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdvancedFirmwareUpdate.Controls.Add(this.btnAdvancedOpenFirmwareParameterEventLog);
            this.grpAdvancedFirmwareUpdate.Controls.Add(this.grpAdvancedInfo);
            this.grpAdvancedFirmwareUpdate.Controls.Add(this.grpUpdateEnableSteps);
            this.grpAdvancedFirmwareUpdate.Controls.Add(this.btnAdvancedDebugConsole);
            this.grpAdvancedFirmwareUpdate.Controls.Add(this.btnAdvancedReadbackData);
            this.grpAdvancedFirmwareUpdate.Location = new System.Drawing.Point(2, 236);
            this.grpAdvancedFirmwareUpdate.Name = "grpAdvancedFirmwareUpdate";
            this.grpAdvancedFirmwareUpdate.Size = new System.Drawing.Size(622, 161);
            this.grpAdvancedFirmwareUpdate.TabIndex = 7;
            this.grpAdvancedFirmwareUpdate.TabStop = false;
            this.grpAdvancedFirmwareUpdate.Text = "Advanced options";
            this.grpAdvancedFirmwareUpdate.Visible = false;
            // 
            // grpAdvancedInfo
            // 
            this.grpAdvancedInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdvancedInfo.Controls.Add(this.chkRepeatUpgradeProcess);
            this.grpAdvancedInfo.Controls.Add(this.lblAdvancedInfo);
            this.grpAdvancedInfo.Location = new System.Drawing.Point(155, 9);
            this.grpAdvancedInfo.Name = "grpAdvancedInfo";
            this.grpAdvancedInfo.Size = new System.Drawing.Size(281, 146);
            this.grpAdvancedInfo.TabIndex = 11;
            this.grpAdvancedInfo.TabStop = false;
            // 
            // lblAdvancedInfo
            // 
            this.lblAdvancedInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAdvancedInfo.Location = new System.Drawing.Point(3, 19);
            this.lblAdvancedInfo.Name = "lblAdvancedInfo";
            this.lblAdvancedInfo.Size = new System.Drawing.Size(275, 99);
            this.lblAdvancedInfo.TabIndex = 6;
            this.lblAdvancedInfo.Text = "<Detailed status info will appear here>";
            // 
            // grpUpdateEnableSteps
            // 
            this.grpUpdateEnableSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpUpdateEnableSteps.Controls.Add(this.chkAdvandcedDoSwitchToBootloader);
            this.grpUpdateEnableSteps.Controls.Add(this.chkAdvancedDoStart);
            this.grpUpdateEnableSteps.Controls.Add(this.chkAdvancedDoSendData);
            this.grpUpdateEnableSteps.Controls.Add(this.chkAdvancedDoVerifyData);
            this.grpUpdateEnableSteps.Controls.Add(this.chkAdvancedDoUpgrade);
            this.grpUpdateEnableSteps.Location = new System.Drawing.Point(443, 9);
            this.grpUpdateEnableSteps.Name = "grpUpdateEnableSteps";
            this.grpUpdateEnableSteps.Size = new System.Drawing.Size(174, 147);
            this.grpUpdateEnableSteps.TabIndex = 10;
            this.grpUpdateEnableSteps.TabStop = false;
            this.grpUpdateEnableSteps.Text = "Enable steps";
            // 
            // chkAdvandcedDoSwitchToBootloader
            // 
            this.chkAdvandcedDoSwitchToBootloader.AutoSize = true;
            this.chkAdvandcedDoSwitchToBootloader.Checked = true;
            this.chkAdvandcedDoSwitchToBootloader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdvandcedDoSwitchToBootloader.Location = new System.Drawing.Point(15, 18);
            this.chkAdvandcedDoSwitchToBootloader.Name = "chkAdvandcedDoSwitchToBootloader";
            this.chkAdvandcedDoSwitchToBootloader.Size = new System.Drawing.Size(136, 19);
            this.chkAdvandcedDoSwitchToBootloader.TabIndex = 8;
            this.chkAdvandcedDoSwitchToBootloader.Text = "Switch to bootloader";
            this.toolTipController.SetToolTip(this.chkAdvandcedDoSwitchToBootloader, "Issue the switch to bootloader command");
            this.chkAdvandcedDoSwitchToBootloader.UseVisualStyleBackColor = true;
            // 
            // chkAdvancedDoStart
            // 
            this.chkAdvancedDoStart.AutoSize = true;
            this.chkAdvancedDoStart.Checked = true;
            this.chkAdvancedDoStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdvancedDoStart.Location = new System.Drawing.Point(15, 49);
            this.chkAdvancedDoStart.Name = "chkAdvancedDoStart";
            this.chkAdvancedDoStart.Size = new System.Drawing.Size(88, 19);
            this.chkAdvancedDoStart.TabIndex = 0;
            this.chkAdvancedDoStart.Text = "Start (erase)";
            this.toolTipController.SetToolTip(this.chkAdvancedDoStart, "Do or skip the firmware start (erases all flash on target device)");
            this.chkAdvancedDoStart.UseVisualStyleBackColor = true;
            // 
            // chkAdvancedDoSendData
            // 
            this.chkAdvancedDoSendData.AutoSize = true;
            this.chkAdvancedDoSendData.Checked = true;
            this.chkAdvancedDoSendData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdvancedDoSendData.Location = new System.Drawing.Point(15, 68);
            this.chkAdvancedDoSendData.Name = "chkAdvancedDoSendData";
            this.chkAdvancedDoSendData.Size = new System.Drawing.Size(78, 19);
            this.chkAdvancedDoSendData.TabIndex = 1;
            this.chkAdvancedDoSendData.Text = "Send data";
            this.toolTipController.SetToolTip(this.chkAdvancedDoSendData, "Do or skip the sending data process");
            this.chkAdvancedDoSendData.UseVisualStyleBackColor = true;
            // 
            // chkAdvancedDoVerifyData
            // 
            this.chkAdvancedDoVerifyData.AutoSize = true;
            this.chkAdvancedDoVerifyData.Checked = true;
            this.chkAdvancedDoVerifyData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdvancedDoVerifyData.Location = new System.Drawing.Point(15, 87);
            this.chkAdvancedDoVerifyData.Name = "chkAdvancedDoVerifyData";
            this.chkAdvancedDoVerifyData.Size = new System.Drawing.Size(81, 19);
            this.chkAdvancedDoVerifyData.TabIndex = 2;
            this.chkAdvancedDoVerifyData.Text = "Verify data";
            this.toolTipController.SetToolTip(this.chkAdvancedDoVerifyData, "Do or skip the verify command");
            this.chkAdvancedDoVerifyData.UseVisualStyleBackColor = true;
            // 
            // chkAdvancedDoUpgrade
            // 
            this.chkAdvancedDoUpgrade.AutoSize = true;
            this.chkAdvancedDoUpgrade.Checked = true;
            this.chkAdvancedDoUpgrade.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdvancedDoUpgrade.Location = new System.Drawing.Point(15, 122);
            this.chkAdvancedDoUpgrade.Name = "chkAdvancedDoUpgrade";
            this.chkAdvancedDoUpgrade.Size = new System.Drawing.Size(130, 19);
            this.chkAdvancedDoUpgrade.TabIndex = 3;
            this.chkAdvancedDoUpgrade.Text = "Upgrade (Bootload)";
            this.toolTipController.SetToolTip(this.chkAdvancedDoUpgrade, "Issue the upgrade command");
            this.chkAdvancedDoUpgrade.UseVisualStyleBackColor = true;
            // 
            // btnToggleAdvancedView
            // 
            this.btnToggleAdvancedView.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnToggleAdvancedView.BackColor = System.Drawing.Color.LightGray;
            this.btnToggleAdvancedView.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnToggleAdvancedView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnToggleAdvancedView.Location = new System.Drawing.Point(540, 215);
            this.btnToggleAdvancedView.Name = "btnToggleAdvancedView";
            this.btnToggleAdvancedView.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.btnToggleAdvancedView.Size = new System.Drawing.Size(84, 24);
            this.btnToggleAdvancedView.TabIndex = 8;
            this.btnToggleAdvancedView.Text = "▲ Simple";
            this.toolTipController.SetToolTip(this.btnToggleAdvancedView, "Toggle advanced mode");
            this.btnToggleAdvancedView.UseVisualStyleBackColor = false;
            this.btnToggleAdvancedView.Click += new System.EventHandler(this.btnToggleAdvancedView_Click);
            // 
            // btnAdvancedOpenFirmwareParameterEventLog
            // 
            this.btnAdvancedOpenFirmwareParameterEventLog.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.view_list_outline;
            this.btnAdvancedOpenFirmwareParameterEventLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdvancedOpenFirmwareParameterEventLog.Location = new System.Drawing.Point(6, 57);
            this.btnAdvancedOpenFirmwareParameterEventLog.Name = "btnAdvancedOpenFirmwareParameterEventLog";
            this.btnAdvancedOpenFirmwareParameterEventLog.Size = new System.Drawing.Size(143, 26);
            this.btnAdvancedOpenFirmwareParameterEventLog.TabIndex = 12;
            this.btnAdvancedOpenFirmwareParameterEventLog.Text = "ParameterEvent log...";
            this.btnAdvancedOpenFirmwareParameterEventLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipController.SetToolTip(this.btnAdvancedOpenFirmwareParameterEventLog, "Open a event monitoring window from the parameter interface, to view packet data");
            this.btnAdvancedOpenFirmwareParameterEventLog.UseVisualStyleBackColor = true;
            this.btnAdvancedOpenFirmwareParameterEventLog.Click += new System.EventHandler(this.btnAdvancedOpenFirmwareParameterEventLog_Click);
            // 
            // btnAdvancedDebugConsole
            // 
            this.btnAdvancedDebugConsole.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.console;
            this.btnAdvancedDebugConsole.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdvancedDebugConsole.Location = new System.Drawing.Point(6, 26);
            this.btnAdvancedDebugConsole.Name = "btnAdvancedDebugConsole";
            this.btnAdvancedDebugConsole.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnAdvancedDebugConsole.Size = new System.Drawing.Size(143, 26);
            this.btnAdvancedDebugConsole.TabIndex = 9;
            this.btnAdvancedDebugConsole.Text = "Debug output...";
            this.btnAdvancedDebugConsole.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipController.SetToolTip(this.btnAdvancedDebugConsole, "Open console with debug output from the firmware update control process");
            this.btnAdvancedDebugConsole.UseVisualStyleBackColor = true;
            this.btnAdvancedDebugConsole.Click += new System.EventHandler(this.btnAdvancedDebugConsole_Click);
            // 
            // btnAdvancedReadbackData
            // 
            this.btnAdvancedReadbackData.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.download_box_outline;
            this.btnAdvancedReadbackData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdvancedReadbackData.Location = new System.Drawing.Point(6, 129);
            this.btnAdvancedReadbackData.Name = "btnAdvancedReadbackData";
            this.btnAdvancedReadbackData.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnAdvancedReadbackData.Size = new System.Drawing.Size(143, 26);
            this.btnAdvancedReadbackData.TabIndex = 7;
            this.btnAdvancedReadbackData.Text = "Readback data";
            this.btnAdvancedReadbackData.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipController.SetToolTip(this.btnAdvancedReadbackData, "Readback the firmware data from the device to the PC");
            this.btnAdvancedReadbackData.UseVisualStyleBackColor = true;
            this.btnAdvancedReadbackData.Click += new System.EventHandler(this.btnAdvancedReadbackData_Click);
            // 
            // picLoadingSpinner
            // 
            this.picLoadingSpinner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picLoadingSpinner.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.loading_spinner_circle_big;
            this.picLoadingSpinner.Location = new System.Drawing.Point(16, 13);
            this.picLoadingSpinner.Margin = new System.Windows.Forms.Padding(4);
            this.picLoadingSpinner.Name = "picLoadingSpinner";
            this.picLoadingSpinner.Size = new System.Drawing.Size(594, 52);
            this.picLoadingSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picLoadingSpinner.TabIndex = 0;
            this.picLoadingSpinner.TabStop = false;
            this.picLoadingSpinner.Visible = false;
            // 
            // chkRepeatUpgradeProcess
            // 
            this.chkRepeatUpgradeProcess.AutoSize = true;
            this.chkRepeatUpgradeProcess.Location = new System.Drawing.Point(6, 121);
            this.chkRepeatUpgradeProcess.Name = "chkRepeatUpgradeProcess";
            this.chkRepeatUpgradeProcess.Size = new System.Drawing.Size(208, 19);
            this.chkRepeatUpgradeProcess.TabIndex = 7;
            this.chkRepeatUpgradeProcess.Text = "Automatic repeat upgrade process";
            this.toolTipController.SetToolTip(this.chkRepeatUpgradeProcess, "Automatically repeat the process to do endurance testing");
            this.chkRepeatUpgradeProcess.UseVisualStyleBackColor = true;
            this.chkRepeatUpgradeProcess.CheckedChanged += new System.EventHandler(this.chkRepeatUpgradeProcess_CheckedChanged);
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 30000;
            this.toolTipController.InitialDelay = 300;
            this.toolTipController.ReshowDelay = 100;
            this.toolTipController.ToolTipTitle = "Information";
            // 
            // frmFirmwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(624, 400);
            this.Controls.Add(this.btnToggleAdvancedView);
            this.Controls.Add(this.grpAdvancedFirmwareUpdate);
            this.Controls.Add(this.btnBrowseFile);
            this.Controls.Add(this.prgLoadingStatusBar);
            this.Controls.Add(this.lblStatusText);
            this.Controls.Add(this.picLoadingSpinner);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(282, 39);
            this.Name = "frmFirmwareUpdate";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFirmwareUpdate_FormClosing);
            this.grpAdvancedFirmwareUpdate.ResumeLayout(false);
            this.grpAdvancedInfo.ResumeLayout(false);
            this.grpAdvancedInfo.PerformLayout();
            this.grpUpdateEnableSteps.ResumeLayout(false);
            this.grpUpdateEnableSteps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picLoadingSpinner;
        private System.Windows.Forms.Label lblStatusText;
        private System.Windows.Forms.ProgressBar prgLoadingStatusBar;
        private System.Windows.Forms.Button btnBrowseFile;
        private System.Windows.Forms.GroupBox grpAdvancedFirmwareUpdate;
        private System.Windows.Forms.CheckBox chkAdvancedDoStart;
        private System.Windows.Forms.CheckBox chkAdvancedDoUpgrade;
        private System.Windows.Forms.CheckBox chkAdvancedDoVerifyData;
        private System.Windows.Forms.CheckBox chkAdvancedDoSendData;
        private System.Windows.Forms.Label lblAdvancedInfo;
        private System.Windows.Forms.Button btnAdvancedReadbackData;
        private System.Windows.Forms.CheckBox chkAdvandcedDoSwitchToBootloader;
        private System.Windows.Forms.Button btnAdvancedDebugConsole;
        private System.Windows.Forms.GroupBox grpAdvancedInfo;
        private System.Windows.Forms.GroupBox grpUpdateEnableSteps;
        private System.Windows.Forms.Button btnToggleAdvancedView;
        private System.Windows.Forms.Button btnAdvancedOpenFirmwareParameterEventLog;
        private System.Windows.Forms.CheckBox chkRepeatUpgradeProcess;
        private System.Windows.Forms.ToolTip toolTipController;
    }
}
