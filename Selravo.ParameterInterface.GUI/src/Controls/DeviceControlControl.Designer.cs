using Selravo.DataTypes;
using Selravo.ParameterInterface.Device.Function;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selravo.ParameterInterface.GUI.Controls {
  using Parameter = Selravo.ParameterInterface;
  public class DeviceControlControl : UserControl {

    #region Aspearance Configuration
    public AppearanceConfig AppearanceSettings {
      get => _appearanceSettings;
      set {
        _appearanceSettings = value;
        lblDeviceUTCTime.Visible = _appearanceSettings.ShowSystemClock;
        btnResetDevice.Visible = _appearanceSettings.ShowResetDeviceButton;
        btnResetToBootloader.Visible = _appearanceSettings.ShowButtonResetToBootloader;
        btnReportAll.Visible = _appearanceSettings.ShowButtonReportAll;
        btnFactoryDefaultSettings.Visible = _appearanceSettings.ShowButtonFactoryDefault;
        btnSyncDeviceClock.Visible = _appearanceSettings.ShowButtonSyncClock;
      }
    }
    [Browsable(true), DefaultValue(false), Category("Appearance")]
    AppearanceConfig _appearanceSettings = new AppearanceConfig();
    public class AppearanceConfig {
      public string DeviceName {  get; set; }
      public bool ShowSystemClock { get; set; } = true;
      public bool ShowResetDeviceButton { get; set; } = true;
      public bool ShowButtonResetToBootloader { get; set; } = true;
      public bool ShowButtonReportAll { get; set; } = true;
      public bool ShowButtonFactoryDefault { get; set; } = true;
      public bool ShowButtonSyncClock { get; set; } = true;
    }
    #endregion

    #region Console Configure/Run commands
    DeviceControl _deviceControl;
    public DeviceControl DeviceControl {
      set {
        if (_deviceControl != null) {
          _deviceControl.DeviceUptime.NewValueEvent -= DeviceUptime_NewValueEvent;
          _deviceControl.FirmwareInfoApplication.NewValueEvent -= FirmwareInfoApplication_NewValueEvent;
          _deviceControl.FirmwareInfoBootloader.NewValueEvent -= FirmwareInfoBootloader_NewValueEvent;
          _deviceControl.SystemClockUTC.NewValueEvent -= SystemClockUTC_NewValueEvent;
        }
        _deviceControl = value;
        if (_deviceControl == null) {
          Enabled = false;
          return;
        }
        Enabled = true;
        try {
          grpDeviceName.Text = _deviceControl.ParentDevice.DeviceName;
        } catch {
          grpDeviceName.Text = "";
        }
        _deviceControl.DeviceUptime.NewValueEvent += DeviceUptime_NewValueEvent;
        _deviceControl.FirmwareInfoApplication.NewValueEvent += FirmwareInfoApplication_NewValueEvent;
        _deviceControl.FirmwareInfoBootloader.NewValueEvent += FirmwareInfoBootloader_NewValueEvent;
        _deviceControl.SystemClockUTC.NewValueEvent += SystemClockUTC_NewValueEvent;

      }
    }

    // Set System Clock
    private void SystemClockUTC_NewValueEvent(Parameter.Parameter sender, Parameter.Parameter.NewValueEventArgs e) {
      RalvoLix.Helper.GUIHelper.InvokeIfRequired(lblDeviceUTCTime, () => {
        string displayFormat = "d-M-yyyy H:mm:ss";
        uint deviceEpoch = (uint)e.newValue;
        DateTime time = new(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0, DateTimeKind.Utc);
        time = time.AddSeconds(deviceEpoch);
        if (_appearanceSettings.ShowSystemClock) {
          lblDeviceUTCTime.Text = $"System time (Localized): {time.ToLocalTime().ToString(displayFormat)}";
          toolTip.SetToolTip(lblDeviceUTCTime, $"System time (UTC): {time.ToString(displayFormat)}" + Environment.NewLine + $"Epoch: {deviceEpoch}");
        }
      }
      );
    }

    // Set Bootloader Firmware Version
    private void FirmwareInfoBootloader_NewValueEvent(Parameter.Parameter sender, Parameter.Parameter.NewValueEventArgs e) {
      CymeVio.Header.CymeVioHeader fwh = (CymeVio.Header.CymeVioHeader)e.newValue;
      RalvoLix.Helper.GUIHelper.InvokeIfRequired(lblBootloaderVersion, () => {
        lblBootloaderVersion.Text = "Bootloader version: " + fwh.firmwareVersion.Major.ToString() + "." + fwh.firmwareVersion.Minor.ToString() + "." + fwh.firmwareVersion.Build.ToString();
        toolTip.SetToolTip(lblBootloaderVersion, fwh.ToString());
      }
      );
    }
    // Set Application Firmware Version
    private void FirmwareInfoApplication_NewValueEvent(Parameter.Parameter sender, Parameter.Parameter.NewValueEventArgs e) {
      CymeVio.Header.CymeVioHeader fwh = (CymeVio.Header.CymeVioHeader)e.newValue;
      RalvoLix.Helper.GUIHelper.InvokeIfRequired(lblApplicationVersion, () => {
        lblApplicationVersion.Text = "Application version: " + fwh.firmwareVersion.Major.ToString() + "." + fwh.firmwareVersion.Minor.ToString() + "." + fwh.firmwareVersion.Build.ToString();
        toolTip.SetToolTip(lblApplicationVersion, fwh.ToString());
      }
      );
    }

    private void DeviceUptime_NewValueEvent(Parameter.Parameter sender, Parameter.Parameter.NewValueEventArgs e) {
      // Set Device Uptime
      RalvoLix.Helper.GUIHelper.InvokeIfRequired(lblUptime, () => {
        lblUptime.Text = "Uptime: " + e.newValue.ToString() + " seconds";
      }
      );
    }
    #endregion

    // Begin form
    public DeviceControlControl() {
      InitializeComponent();
      AppearanceSettings = new AppearanceConfig();
      FontChanged += DeviceControlControl_FontChanged;
      if (_deviceControl == null) { 
        Enabled = false; 
      }
    }
    private void DeviceControlControl_FontChanged(object sender, System.EventArgs e) {
      grpDeviceName.Font = Font;
    }

    #region Controls
    private void btnResetDevice_Click(object sender, EventArgs e) {
      _deviceControl.DeviceReset();
    }
    private void btnResetToBootloader_Click(object sender, EventArgs e) {
      if (MessageBox.Show("Veranderen naar bootloader vereist een fysieke rest om te stoppen." + Environment.NewLine + "100% zeker dat switchen naar bootloader nodig is?", "Verder gaan?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
        _deviceControl.DeviceResetToBootloader();
      }
    }
    private void btnFactoryDefaultSettings_Click(object sender, EventArgs e) {
      if ((ModifierKeys & Keys.Control) == Keys.Control && (ModifierKeys & Keys.Alt) == Keys.Alt) {
        if (MessageBox.Show("--- Productie standaard geactiveerd ---" + Environment.NewLine +
          Environment.NewLine +
          "Niet bekend met wat dit betekent, klik meteen op \"cancel\"." + Environment.NewLine +
          "Productie standaard kan het apparaat kapot maken!" + Environment.NewLine +
          Environment.NewLine +
          "Klik ok om door te gaan" + Environment.NewLine +
          Environment.NewLine +
          "--- Productie standaard geactiveerd ---", "Verder gaan?", MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == DialogResult.OK) {
          _deviceControl.ParameterProductionDefaultAll();
        }
        return;
      } else {
        if (MessageBox.Show("Terugzetten naar fabrieksinstellingen reset alle instellingen." + Environment.NewLine + "100% zeker dat alles settings gereset moeten worden?", "Verder gaan?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
          _deviceControl.ParameterFactoryDefaultAll();
        }
      }
    }
    private void lblUptime_DoubleClick(object sender, EventArgs e) {
      _deviceControl.RequestDeviceUptime();
    }
    private void lblVersion_DoubleClick(object sender, EventArgs e) {
      _deviceControl.RequestFirmwareInfo();
    }
    private void btnSyncDeviceClock_Click(object sender, EventArgs e) {
      _deviceControl.SyncUTCTime();
    }
    private void lblDeviceUTCTime_DoubleClick(object sender, EventArgs e) {
      _deviceControl.RequestSystemUTCTime();
    }
    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.grpDeviceName = new System.Windows.Forms.GroupBox();
      this.pnlInfo = new System.Windows.Forms.Panel();
      this.lblDeviceUTCTime = new System.Windows.Forms.Label();
      this.lblUptime = new System.Windows.Forms.Label();
      this.lblBootloaderVersion = new System.Windows.Forms.Label();
      this.lblApplicationVersion = new System.Windows.Forms.Label();
      this.btnSyncDeviceClock = new System.Windows.Forms.Button();
      this.btnFactoryDefaultSettings = new System.Windows.Forms.Button();
      this.btnResetToBootloader = new System.Windows.Forms.Button();
      this.btnReportAll = new System.Windows.Forms.Button();
      this.btnResetDevice = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.pnlButtonsList = new System.Windows.Forms.FlowLayoutPanel();
      this.grpDeviceName.SuspendLayout();
      this.pnlInfo.SuspendLayout();
      this.pnlButtonsList.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpDeviceName
      // 
      this.grpDeviceName.AutoSize = true;
      this.grpDeviceName.Controls.Add(this.pnlInfo);
      this.grpDeviceName.Controls.Add(this.pnlButtonsList);
      this.grpDeviceName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpDeviceName.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
      this.grpDeviceName.Location = new System.Drawing.Point(0, 0);
      this.grpDeviceName.Name = "grpDeviceName";
      this.grpDeviceName.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.grpDeviceName.Size = new System.Drawing.Size(552, 193);
      this.grpDeviceName.TabIndex = 0;
      this.grpDeviceName.TabStop = false;
      this.grpDeviceName.Text = "<Device Name>";
      // 
      // pnlInfo
      // 
      this.pnlInfo.AutoSize = true;
      this.pnlInfo.Controls.Add(this.lblBootloaderVersion);
      this.pnlInfo.Controls.Add(this.lblApplicationVersion);
      this.pnlInfo.Controls.Add(this.lblDeviceUTCTime);
      this.pnlInfo.Controls.Add(this.lblUptime);
      this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlInfo.Location = new System.Drawing.Point(199, 18);
      this.pnlInfo.Name = "pnlInfo";
      this.pnlInfo.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
      this.pnlInfo.Size = new System.Drawing.Size(350, 172);
      this.pnlInfo.TabIndex = 8;
      // 
      // lblDeviceUTCTime
      // 
      this.lblDeviceUTCTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblDeviceUTCTime.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.lblDeviceUTCTime.Location = new System.Drawing.Point(8, 22);
      this.lblDeviceUTCTime.Margin = new System.Windows.Forms.Padding(0);
      this.lblDeviceUTCTime.Name = "lblDeviceUTCTime";
      this.lblDeviceUTCTime.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.lblDeviceUTCTime.Size = new System.Drawing.Size(342, 22);
      this.lblDeviceUTCTime.TabIndex = 13;
      this.lblDeviceUTCTime.Text = "System time: ...";
      this.lblDeviceUTCTime.DoubleClick += new System.EventHandler(this.lblDeviceUTCTime_DoubleClick);
      // 
      // lblUptime
      // 
      this.lblUptime.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblUptime.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.lblUptime.Location = new System.Drawing.Point(8, 0);
      this.lblUptime.Margin = new System.Windows.Forms.Padding(0);
      this.lblUptime.Name = "lblUptime";
      this.lblUptime.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.lblUptime.Size = new System.Drawing.Size(342, 22);
      this.lblUptime.TabIndex = 12;
      this.lblUptime.Text = "Uptime: ...";
      this.lblUptime.DoubleClick += new System.EventHandler(this.lblUptime_DoubleClick);
      // 
      // lblBootloaderVersion
      // 
      this.lblBootloaderVersion.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblBootloaderVersion.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.lblBootloaderVersion.Location = new System.Drawing.Point(8, 66);
      this.lblBootloaderVersion.Margin = new System.Windows.Forms.Padding(0);
      this.lblBootloaderVersion.Name = "lblBootloaderVersion";
      this.lblBootloaderVersion.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.lblBootloaderVersion.Size = new System.Drawing.Size(342, 22);
      this.lblBootloaderVersion.TabIndex = 11;
      this.lblBootloaderVersion.Text = "Bootloader version: ...";
      this.lblBootloaderVersion.DoubleClick += new System.EventHandler(this.lblVersion_DoubleClick);
      // 
      // lblApplicationVersion
      // 
      this.lblApplicationVersion.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblApplicationVersion.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.lblApplicationVersion.Location = new System.Drawing.Point(8, 44);
      this.lblApplicationVersion.Margin = new System.Windows.Forms.Padding(0);
      this.lblApplicationVersion.Name = "lblApplicationVersion";
      this.lblApplicationVersion.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.lblApplicationVersion.Size = new System.Drawing.Size(342, 22);
      this.lblApplicationVersion.TabIndex = 10;
      this.lblApplicationVersion.Text = "Application version: ...";
      this.lblApplicationVersion.DoubleClick += new System.EventHandler(this.lblVersion_DoubleClick);
      // 
      // btnSyncDeviceClock
      // 
      this.btnSyncDeviceClock.BackColor = System.Drawing.Color.LightGray;
      this.btnSyncDeviceClock.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
      this.btnSyncDeviceClock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnSyncDeviceClock.Location = new System.Drawing.Point(3, 3);
      this.btnSyncDeviceClock.Name = "btnSyncDeviceClock";
      this.btnSyncDeviceClock.Size = new System.Drawing.Size(190, 28);
      this.btnSyncDeviceClock.TabIndex = 8;
      this.btnSyncDeviceClock.Text = "Sync Clock";
      this.btnSyncDeviceClock.UseVisualStyleBackColor = false;
      this.btnSyncDeviceClock.Click += new System.EventHandler(this.btnSyncDeviceClock_Click);
      // 
      // btnFactoryDefaultSettings
      // 
      this.btnFactoryDefaultSettings.BackColor = System.Drawing.Color.LightGray;
      this.btnFactoryDefaultSettings.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
      this.btnFactoryDefaultSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnFactoryDefaultSettings.Location = new System.Drawing.Point(3, 139);
      this.btnFactoryDefaultSettings.Name = "btnFactoryDefaultSettings";
      this.btnFactoryDefaultSettings.Size = new System.Drawing.Size(190, 28);
      this.btnFactoryDefaultSettings.TabIndex = 7;
      this.btnFactoryDefaultSettings.Text = "Factory default settings";
      this.btnFactoryDefaultSettings.UseVisualStyleBackColor = false;
      this.btnFactoryDefaultSettings.Click += new System.EventHandler(this.btnFactoryDefaultSettings_Click);
      // 
      // btnResetToBootloader
      // 
      this.btnResetToBootloader.BackColor = System.Drawing.Color.LightGray;
      this.btnResetToBootloader.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
      this.btnResetToBootloader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnResetToBootloader.Location = new System.Drawing.Point(3, 105);
      this.btnResetToBootloader.Name = "btnResetToBootloader";
      this.btnResetToBootloader.Size = new System.Drawing.Size(190, 28);
      this.btnResetToBootloader.TabIndex = 6;
      this.btnResetToBootloader.Text = "Go to Bootloader";
      this.btnResetToBootloader.UseVisualStyleBackColor = false;
      this.btnResetToBootloader.Click += new System.EventHandler(this.btnResetToBootloader_Click);
      // 
      // btnReportAll
      // 
      this.btnReportAll.BackColor = System.Drawing.Color.LightGray;
      this.btnReportAll.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
      this.btnReportAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnReportAll.Location = new System.Drawing.Point(3, 71);
      this.btnReportAll.Name = "btnReportAll";
      this.btnReportAll.Size = new System.Drawing.Size(190, 28);
      this.btnReportAll.TabIndex = 5;
      this.btnReportAll.Text = "Report All";
      this.btnReportAll.UseVisualStyleBackColor = false;
      // 
      // btnResetDevice
      // 
      this.btnResetDevice.BackColor = System.Drawing.Color.LightGray;
      this.btnResetDevice.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
      this.btnResetDevice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnResetDevice.Location = new System.Drawing.Point(3, 37);
      this.btnResetDevice.Name = "btnResetDevice";
      this.btnResetDevice.Size = new System.Drawing.Size(190, 28);
      this.btnResetDevice.TabIndex = 4;
      this.btnResetDevice.Text = "Reset Device";
      this.btnResetDevice.UseVisualStyleBackColor = false;
      this.btnResetDevice.Click += new System.EventHandler(this.btnResetDevice_Click);
      // 
      // pnlButtonsList
      // 
      this.pnlButtonsList.AutoSize = true;
      this.pnlButtonsList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.pnlButtonsList.Controls.Add(this.btnSyncDeviceClock);
      this.pnlButtonsList.Controls.Add(this.btnResetDevice);
      this.pnlButtonsList.Controls.Add(this.btnReportAll);
      this.pnlButtonsList.Controls.Add(this.btnResetToBootloader);
      this.pnlButtonsList.Controls.Add(this.btnFactoryDefaultSettings);
      this.pnlButtonsList.Dock = System.Windows.Forms.DockStyle.Left;
      this.pnlButtonsList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.pnlButtonsList.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.pnlButtonsList.Location = new System.Drawing.Point(3, 18);
      this.pnlButtonsList.Name = "pnlButtonsList";
      this.pnlButtonsList.Size = new System.Drawing.Size(196, 172);
      this.pnlButtonsList.TabIndex = 10;
      // 
      // DeviceControlControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.grpDeviceName);
      this.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.Name = "DeviceControlControl";
      this.Size = new System.Drawing.Size(552, 193);
      this.grpDeviceName.ResumeLayout(false);
      this.grpDeviceName.PerformLayout();
      this.pnlInfo.ResumeLayout(false);
      this.pnlButtonsList.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    private System.ComponentModel.IContainer components;
    private GroupBox grpDeviceName;
    private Button btnFactoryDefaultSettings;
    private Button btnResetToBootloader;
    private Button btnReportAll;
    private Button btnResetDevice;
    private Panel pnlInfo;
    private Label lblUptime;
    private Label lblBootloaderVersion;
    private Label lblApplicationVersion;
    private ToolTip toolTip;
    private Label lblDeviceUTCTime;
    private Button btnSyncDeviceClock;
    private FlowLayoutPanel pnlButtonsList;
  }
}
