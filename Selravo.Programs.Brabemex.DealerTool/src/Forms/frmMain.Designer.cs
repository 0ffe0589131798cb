using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalvoLix.UserManagement;
using Selravo.ParameterInterface.GUI.Controls;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    public partial class frmMain : Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            RalvoLix.UserManagement.Ranges ranges1 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission1 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges2 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission2 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges3 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges4 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission3 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges5 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission4 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.UserPermission userPermission5 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges6 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges7 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission6 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.UserPermission userPermission7 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges8 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission8 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges9 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission9 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges10 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges11 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission10 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges12 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission11 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges13 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission12 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges14 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission13 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges15 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission14 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges16 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges17 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges18 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission15 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges19 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission16 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges20 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission17 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges21 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission18 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges22 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission19 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges23 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges24 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission20 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges25 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges26 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission21 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges27 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges28 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission22 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.UserPermission userPermission23 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges29 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges30 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges31 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission24 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges32 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission25 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges33 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.Ranges ranges34 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission26 = new RalvoLix.UserManagement.UserPermission();
            RalvoLix.UserManagement.Ranges ranges35 = new RalvoLix.UserManagement.Ranges();
            RalvoLix.UserManagement.UserPermission userPermission27 = new RalvoLix.UserManagement.UserPermission();
            this.grpImage = new System.Windows.Forms.GroupBox();
            this.picSystemOverview = new System.Windows.Forms.PictureBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblConnectionStatus = new RalvoLix.Controls.ModernLabel();
            this.btnSelectConnection = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabSystemOverview = new System.Windows.Forms.TabPage();
            this.grpOverviewButtons = new System.Windows.Forms.GroupBox();
            this.btnPrintReportmanufacturer = new System.Windows.Forms.Button();
            this.btnMotorSupportAdjustment = new System.Windows.Forms.Button();
            this.btnGenerateXML = new System.Windows.Forms.Button();
            this.buttonLiveLogging = new System.Windows.Forms.Button();
            this.btnDirectMotorControl = new System.Windows.Forms.Button();
            this.btnMotorControllerErrorLog = new System.Windows.Forms.Button();
            this.lblSensor = new System.Windows.Forms.Label();
            this.SelectSensor1 = new System.Windows.Forms.Button();
            this.SelectSensor2 = new System.Windows.Forms.Button();
            this.valPulses = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.lblButtons = new System.Windows.Forms.Label();
            this.grpMotorControllerProperties = new System.Windows.Forms.GroupBox();
            this.grpMotorControllerDeviceInfo = new System.Windows.Forms.GroupBox();
            this.valMotorControllerBootloaderVersion = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valMotorControllerSoftwareVersion = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valMotorControllerHardwareRevision = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valMotorControllerSerialNumber = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.grpOverviewGeneric = new System.Windows.Forms.GroupBox();
            this.parODOManufacture = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valODO = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valFrameNumber = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.grpAdvise = new System.Windows.Forms.GroupBox();
            this.textBoxAdvise = new RalvoLix.Controls.ModernTextbox();
            this.btnCheckBike = new System.Windows.Forms.Button();
            this.valProposedNextServiceODO = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valCurrentServiceODO = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.grpUserInterfaceDeviceStatus = new System.Windows.Forms.GroupBox();
            this.valUserInterfaceSerialNumber = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valUserInterfaceSoftwareVersion = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valUserInterfaceHardwareRevision = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.windowContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fullscreenModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripLogonButton = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripAuthenticationLevelLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFiller = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripLabelDealerToolVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblContactInfo = new System.Windows.Forms.Label();
            this.picLogoBanner = new System.Windows.Forms.PictureBox();
            this.tmrGUIUpdate = new System.Windows.Forms.Timer(this.components);
            this.grpUserInterfaceDisplay = new System.Windows.Forms.GroupBox();
            this.pnlSupportLevelRecording = new System.Windows.Forms.Panel();
            this.btnSupportLevelRecording = new System.Windows.Forms.Button();
            this.parHMIPassword = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.parHMIPasswordOnOff = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valHMILayoutMode = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valHMISupportFactor = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valHMISupportMode = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valHMIDistanceUnit = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.grpMotorController = new System.Windows.Forms.GroupBox();
            this.valHMIDisplayType = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.valUserInterfaceStatus = new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl();
            this.grpUserInterfaceDeviceInfo = new System.Windows.Forms.GroupBox();
            this.grpImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSystemOverview)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).BeginInit();
            this.splitContainerLeft.Panel1.SuspendLayout();
            this.splitContainerLeft.Panel2.SuspendLayout();
            this.splitContainerLeft.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabSystemOverview.SuspendLayout();
            this.grpOverviewButtons.SuspendLayout();
            this.grpMotorControllerProperties.SuspendLayout();
            this.grpMotorControllerDeviceInfo.SuspendLayout();
            this.grpOverviewGeneric.SuspendLayout();
            this.grpAdvise.SuspendLayout();
            this.grpUserInterfaceDeviceStatus.SuspendLayout();
            this.windowContextMenu.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogoBanner)).BeginInit();
            this.grpUserInterfaceDisplay.SuspendLayout();
            this.pnlSupportLevelRecording.SuspendLayout();
            this.grpUserInterfaceDeviceInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpImage
            // 
            this.grpImage.Controls.Add(this.picSystemOverview);
            this.grpImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpImage.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpImage.Location = new System.Drawing.Point(0, 0);
            this.grpImage.Name = "grpImage";
            this.grpImage.Size = new System.Drawing.Size(970, 504);
            this.grpImage.TabIndex = 2;
            this.grpImage.TabStop = false;
            this.grpImage.Text = "Status overzicht";
            // 
            // picSystemOverview
            // 
            this.picSystemOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSystemOverview.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.bike_status_background_infografic;
            this.picSystemOverview.Location = new System.Drawing.Point(3, 30);
            this.picSystemOverview.Name = "picSystemOverview";
            this.picSystemOverview.Size = new System.Drawing.Size(964, 471);
            this.picSystemOverview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSystemOverview.TabIndex = 0;
            this.picSystemOverview.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.splitContainerLeft);
            this.pnlMain.Location = new System.Drawing.Point(3, 80);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1876, 751);
            this.pnlMain.TabIndex = 3;
            // 
            // splitContainerLeft
            // 
            this.splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLeft.Name = "splitContainerLeft";
            this.splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLeft.Panel1
            // 
            this.splitContainerLeft.Panel1.Controls.Add(this.groupBox3);
            // 
            // splitContainerLeft.Panel2
            // 
            this.splitContainerLeft.Panel2.Controls.Add(this.splitContainer);
            this.splitContainerLeft.Size = new System.Drawing.Size(1876, 751);
            this.splitContainerLeft.SplitterDistance = 65;
            this.splitContainerLeft.SplitterWidth = 7;
            this.splitContainerLeft.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblConnectionStatus);
            this.groupBox3.Controls.Add(this.btnSelectConnection);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1876, 80);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Fiets verbinding";
            // 
            // lblConnectionStatus
            // 
            this.lblConnectionStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConnectionStatus.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblConnectionStatus.BorderColor = System.Drawing.Color.DarkGray;
            this.lblConnectionStatus.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectionStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.lblConnectionStatus.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.bullet_gray;
            this.lblConnectionStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblConnectionStatus.Location = new System.Drawing.Point(2, 29);
            this.lblConnectionStatus.Name = "lblConnectionStatus";
            this.lblConnectionStatus.Padding = new System.Windows.Forms.Padding(3);
            this.lblConnectionStatus.Size = new System.Drawing.Size(1681, 35);
            this.lblConnectionStatus.TabIndex = 8;
            this.lblConnectionStatus.Text = "Geen verbinding";
            this.lblConnectionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSelectConnection
            // 
            this.btnSelectConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectConnection.BackColor = System.Drawing.Color.LightGray;
            this.btnSelectConnection.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnSelectConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectConnection.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectConnection.Location = new System.Drawing.Point(1689, 29);
            this.btnSelectConnection.Name = "btnSelectConnection";
            this.btnSelectConnection.Size = new System.Drawing.Size(190, 35);
            this.btnSelectConnection.TabIndex = 7;
            this.btnSelectConnection.Text = "Verbinding verbroken";
            this.btnSelectConnection.UseVisualStyleBackColor = false;
            this.btnSelectConnection.Click += new System.EventHandler(this.btnSelectConnection_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tabControl);
            this.splitContainer.Panel1MinSize = 350;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.grpImage);
            this.splitContainer.Panel2.Controls.Add(this.grpAdvise);
            this.splitContainer.Panel2MinSize = 462;
            this.splitContainer.Size = new System.Drawing.Size(1876, 679);
            this.splitContainer.SplitterDistance = 899;
            this.splitContainer.SplitterWidth = 7;
            this.splitContainer.TabIndex = 7;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabSystemOverview);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(899, 679);
            this.tabControl.TabIndex = 0;
            // 
            // tabSystemOverview
            // 
            this.tabSystemOverview.AutoScroll = true;
            this.tabSystemOverview.BackColor = System.Drawing.Color.White;
            this.tabSystemOverview.Controls.Add(this.grpOverviewButtons);
            this.tabSystemOverview.Controls.Add(this.grpMotorControllerProperties);
            this.tabSystemOverview.Controls.Add(this.grpOverviewGeneric);
            this.tabSystemOverview.Location = new System.Drawing.Point(4, 37);
            this.tabSystemOverview.Name = "tabSystemOverview";
            this.tabSystemOverview.Padding = new System.Windows.Forms.Padding(3);
            this.tabSystemOverview.Size = new System.Drawing.Size(891, 638);
            this.tabSystemOverview.TabIndex = 0;
            this.tabSystemOverview.Text = "Systeem overzicht";
            // 
            // grpOverviewButtons
            // 
            this.grpOverviewButtons.AutoSize = true;
            this.grpOverviewButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpOverviewButtons.Controls.Add(this.btnPrintReportmanufacturer);
            this.grpOverviewButtons.Controls.Add(this.btnMotorSupportAdjustment);
            this.grpOverviewButtons.Controls.Add(this.btnGenerateXML);
            this.grpOverviewButtons.Controls.Add(this.buttonLiveLogging);
            this.grpOverviewButtons.Controls.Add(this.btnDirectMotorControl);
            this.grpOverviewButtons.Controls.Add(this.btnMotorControllerErrorLog);
            this.grpOverviewButtons.Controls.Add(this.lblSensor);
            this.grpOverviewButtons.Controls.Add(this.SelectSensor1);
            this.grpOverviewButtons.Controls.Add(this.SelectSensor2);
            this.grpOverviewButtons.Controls.Add(this.valPulses);
            this.grpOverviewButtons.Controls.Add(this.lblButtons);
            this.grpOverviewButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpOverviewButtons.Location = new System.Drawing.Point(3, 275);
            this.grpOverviewButtons.Name = "grpOverviewButtons";
            this.grpOverviewButtons.Size = new System.Drawing.Size(868, 372);
            this.grpOverviewButtons.TabIndex = 11;
            this.grpOverviewButtons.TabStop = false;
            // 
            // btnPrintReportmanufacturer
            // 
            this.btnPrintReportmanufacturer.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnPrintReportmanufacturer.BackColor = System.Drawing.Color.LightGray;
            this.btnPrintReportmanufacturer.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnPrintReportmanufacturer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrintReportmanufacturer.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrintReportmanufacturer.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.printer;
            this.btnPrintReportmanufacturer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrintReportmanufacturer.Location = new System.Drawing.Point(489, 153);
            this.btnPrintReportmanufacturer.Name = "btnPrintReportmanufacturer";
            this.btnPrintReportmanufacturer.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnPrintReportmanufacturer.Size = new System.Drawing.Size(361, 42);
            this.btnPrintReportmanufacturer.TabIndex = 10;
            this.btnPrintReportmanufacturer.Text = "Print rapport";
            this.btnPrintReportmanufacturer.UseVisualStyleBackColor = false;
            this.btnPrintReportmanufacturer.Click += new System.EventHandler(this.btnPrintReportManufacturer_Click);
            // 
            // btnMotorSupportAdjustment
            // 
            this.btnMotorSupportAdjustment.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnMotorSupportAdjustment.BackColor = System.Drawing.Color.LightGray;
            this.btnMotorSupportAdjustment.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnMotorSupportAdjustment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMotorSupportAdjustment.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMotorSupportAdjustment.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.color_adjustment_blue;
            this.btnMotorSupportAdjustment.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMotorSupportAdjustment.Location = new System.Drawing.Point(489, 297);
            this.btnMotorSupportAdjustment.Name = "btnMotorSupportAdjustment";
            this.btnMotorSupportAdjustment.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnMotorSupportAdjustment.Size = new System.Drawing.Size(361, 42);
            this.btnMotorSupportAdjustment.TabIndex = 14;
            this.btnMotorSupportAdjustment.Text = "Support Adjustment";
            this.btnMotorSupportAdjustment.UseVisualStyleBackColor = false;
            this.btnMotorSupportAdjustment.Click += new System.EventHandler(this.btnMotorSupportAdjustment_Click);
            // 
            // btnGenerateXML
            // 
            this.btnGenerateXML.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnGenerateXML.BackColor = System.Drawing.Color.LightGray;
            this.btnGenerateXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnGenerateXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGenerateXML.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGenerateXML.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.xml_exports;
            this.btnGenerateXML.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGenerateXML.Location = new System.Drawing.Point(489, 201);
            this.btnGenerateXML.Name = "btnGenerateXML";
            this.btnGenerateXML.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnGenerateXML.Size = new System.Drawing.Size(361, 42);
            this.btnGenerateXML.TabIndex = 10;
            this.btnGenerateXML.Text = "Generate XML";
            this.btnGenerateXML.UseVisualStyleBackColor = false;
            this.btnGenerateXML.Click += new System.EventHandler(this.btnGenerateXML_Click);
            // 
            // buttonLiveLogging
            // 
            this.buttonLiveLogging.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonLiveLogging.BackColor = System.Drawing.Color.LightGray;
            this.buttonLiveLogging.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonLiveLogging.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLiveLogging.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLiveLogging.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.table_go;
            this.buttonLiveLogging.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonLiveLogging.Location = new System.Drawing.Point(489, 249);
            this.buttonLiveLogging.Name = "buttonLiveLogging";
            this.buttonLiveLogging.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.buttonLiveLogging.Size = new System.Drawing.Size(361, 42);
            this.buttonLiveLogging.TabIndex = 13;
            this.buttonLiveLogging.Text = "Start Live Logging";
            this.buttonLiveLogging.UseVisualStyleBackColor = false;
            this.buttonLiveLogging.Click += new System.EventHandler(this.btnStartLoggingMode_Click);
            // 
            // btnDirectMotorControl
            // 
            this.btnDirectMotorControl.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnDirectMotorControl.BackColor = System.Drawing.Color.LightGray;
            this.btnDirectMotorControl.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnDirectMotorControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDirectMotorControl.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDirectMotorControl.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.screwdriver2;
            this.btnDirectMotorControl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDirectMotorControl.Location = new System.Drawing.Point(489, 58);
            this.btnDirectMotorControl.Name = "btnDirectMotorControl";
            this.btnDirectMotorControl.Padding = new System.Windows.Forms.Padding(23, 0, 0, 0);
            this.btnDirectMotorControl.Size = new System.Drawing.Size(361, 42);
            this.btnDirectMotorControl.TabIndex = 11;
            this.btnDirectMotorControl.Text = "Fabrieksinstellingen";
            this.btnDirectMotorControl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDirectMotorControl.UseVisualStyleBackColor = false;
            this.btnDirectMotorControl.Click += new System.EventHandler(this.btnDirectMotorControl_Click);
            // 
            // btnMotorControllerErrorLog
            // 
            this.btnMotorControllerErrorLog.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnMotorControllerErrorLog.BackColor = System.Drawing.Color.LightGray;
            this.btnMotorControllerErrorLog.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnMotorControllerErrorLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMotorControllerErrorLog.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMotorControllerErrorLog.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.error_log1;
            this.btnMotorControllerErrorLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMotorControllerErrorLog.Location = new System.Drawing.Point(489, 106);
            this.btnMotorControllerErrorLog.Name = "btnMotorControllerErrorLog";
            this.btnMotorControllerErrorLog.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnMotorControllerErrorLog.Size = new System.Drawing.Size(361, 42);
            this.btnMotorControllerErrorLog.TabIndex = 7;
            this.btnMotorControllerErrorLog.Text = "Fout log";
            this.btnMotorControllerErrorLog.UseVisualStyleBackColor = false;
            this.btnMotorControllerErrorLog.Click += new System.EventHandler(this.btnMotorControllerErrorLog_Click);
            // 
            // lblSensor
            // 
            this.lblSensor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSensor.BackColor = System.Drawing.Color.White;
            this.lblSensor.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSensor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.lblSensor.Location = new System.Drawing.Point(9, 21);
            this.lblSensor.Name = "lblSensor";
            this.lblSensor.Padding = new System.Windows.Forms.Padding(3);
            this.lblSensor.Size = new System.Drawing.Size(460, 34);
            this.lblSensor.TabIndex = 8;
            this.lblSensor.Text = "Selecteer sensor (oriëntatie vanaf zit positie): ";
            this.lblSensor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SelectSensor1
            // 
            this.SelectSensor1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.SelectSensor1.BackColor = System.Drawing.Color.LightGray;
            this.SelectSensor1.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.SelectSensor1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SelectSensor1.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectSensor1.Image = ((System.Drawing.Image)(resources.GetObject("SelectSensor1.Image")));
            this.SelectSensor1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SelectSensor1.Location = new System.Drawing.Point(47, 58);
            this.SelectSensor1.Name = "SelectSensor1";
            this.SelectSensor1.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.SelectSensor1.Size = new System.Drawing.Size(361, 42);
            this.SelectSensor1.TabIndex = 15;
            this.SelectSensor1.Text = "Sensor rechts: 12 pulsen";
            this.SelectSensor1.UseVisualStyleBackColor = false;
            this.SelectSensor1.Click += new System.EventHandler(this.SelectSensor_Click);
            // 
            // SelectSensor2
            // 
            this.SelectSensor2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.SelectSensor2.BackColor = System.Drawing.Color.LightGray;
            this.SelectSensor2.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.SelectSensor2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SelectSensor2.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectSensor2.Image = ((System.Drawing.Image)(resources.GetObject("SelectSensor2.Image")));
            this.SelectSensor2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SelectSensor2.Location = new System.Drawing.Point(47, 106);
            this.SelectSensor2.Name = "SelectSensor2";
            this.SelectSensor2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.SelectSensor2.Size = new System.Drawing.Size(361, 42);
            this.SelectSensor2.TabIndex = 15;
            this.SelectSensor2.Text = "Sensor links: 24 pulsen";
            this.SelectSensor2.UseVisualStyleBackColor = false;
            this.SelectSensor2.Click += new System.EventHandler(this.SelectSensor_Click);
            // 
            // valPulses
            // 
            this.valPulses.AllowDrag = true;
            this.valPulses.AllowModifyingValueText = false;
            this.valPulses.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valPulses.BackColor = System.Drawing.Color.White;
            this.valPulses.ButtonFont = null;
            this.valPulses.ButtonForeColor = System.Drawing.Color.Empty;
            this.valPulses.ButtonTextOverride = null;
            this.valPulses.ComboboxOptionsEnum = null;
            this.valPulses.ComponentWidthOffsetOverride = 0;
            ranges1.Maximum = 0D;
            ranges1.Minimum = 0D;
            this.valPulses.CurrentValueRange = ranges1;
            this.valPulses.DisableWriteRetries = false;
            this.valPulses.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valPulses.Enabled = false;
            this.valPulses.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valPulses.LabelWidthOffsetOverride = 140;
            this.valPulses.Location = new System.Drawing.Point(4, 157);
            this.valPulses.Margin = new System.Windows.Forms.Padding(5);
            this.valPulses.MinimumSize = new System.Drawing.Size(233, 23);
            this.valPulses.Name = "valPulses";
            this.valPulses.ParameterBinding = null;
            this.valPulses.ParameterFormatSpecifier = "";
            this.valPulses.PickValueFunction = null;
            this.valPulses.Size = new System.Drawing.Size(465, 26);
            this.valPulses.TabIndex = 8;
            this.valPulses.TextBoxFontOverride = null;
            this.valPulses.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valPulses.TextBoxMaxLength = 0;
            this.valPulses.ToolTipText = null;
            this.valPulses.TrackbarMaximum = 10F;
            this.valPulses.TrackbarMinimum = 0F;
            this.valPulses.TrackbarStepPrecision = 1F;
            this.valPulses.ValueName = "Pulsen:";
            this.valPulses.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valPulses.ValueText = "";
            this.valPulses.ValueUnit = "";
            this.valPulses.Visible = false;
            this.valPulses.NewValue += new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.NewValueEvent(this.newPulsesValue);
            // 
            // lblButtons
            // 
            this.lblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblButtons.BackColor = System.Drawing.Color.White;
            this.lblButtons.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblButtons.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.lblButtons.Location = new System.Drawing.Point(489, 21);
            this.lblButtons.Name = "lblButtons";
            this.lblButtons.Padding = new System.Windows.Forms.Padding(3);
            this.lblButtons.Size = new System.Drawing.Size(361, 37);
            this.lblButtons.TabIndex = 8;
            this.lblButtons.Text = "Controller";
            this.lblButtons.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpMotorControllerProperties
            // 
            this.grpMotorControllerProperties.AutoSize = true;
            this.grpMotorControllerProperties.Controls.Add(this.grpMotorControllerDeviceInfo);
            this.grpMotorControllerProperties.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpMotorControllerProperties.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpMotorControllerProperties.Location = new System.Drawing.Point(3, 114);
            this.grpMotorControllerProperties.Name = "grpMotorControllerProperties";
            this.grpMotorControllerProperties.Size = new System.Drawing.Size(868, 161);
            this.grpMotorControllerProperties.TabIndex = 12;
            this.grpMotorControllerProperties.TabStop = false;
            this.grpMotorControllerProperties.Text = "Informatie";
            // 
            // grpMotorControllerDeviceInfo
            // 
            this.grpMotorControllerDeviceInfo.AutoSize = true;
            this.grpMotorControllerDeviceInfo.Controls.Add(this.valMotorControllerBootloaderVersion);
            this.grpMotorControllerDeviceInfo.Controls.Add(this.valMotorControllerSoftwareVersion);
            this.grpMotorControllerDeviceInfo.Controls.Add(this.valMotorControllerHardwareRevision);
            this.grpMotorControllerDeviceInfo.Controls.Add(this.valMotorControllerSerialNumber);
            this.grpMotorControllerDeviceInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpMotorControllerDeviceInfo.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpMotorControllerDeviceInfo.Location = new System.Drawing.Point(3, 30);
            this.grpMotorControllerDeviceInfo.Name = "grpMotorControllerDeviceInfo";
            this.grpMotorControllerDeviceInfo.Size = new System.Drawing.Size(862, 128);
            this.grpMotorControllerDeviceInfo.TabIndex = 17;
            this.grpMotorControllerDeviceInfo.TabStop = false;
            this.grpMotorControllerDeviceInfo.Text = "Motor controller";
            // 
            // valMotorControllerBootloaderVersion
            // 
            this.valMotorControllerBootloaderVersion.AllowDrag = true;
            this.valMotorControllerBootloaderVersion.AllowModifyingValueText = false;
            this.valMotorControllerBootloaderVersion.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorControllerBootloaderVersion.BackColor = System.Drawing.Color.White;
            this.valMotorControllerBootloaderVersion.ButtonFont = null;
            this.valMotorControllerBootloaderVersion.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorControllerBootloaderVersion.ButtonTextOverride = null;
            this.valMotorControllerBootloaderVersion.ComboboxOptionsEnum = null;
            this.valMotorControllerBootloaderVersion.ComponentWidthOffsetOverride = 0;
            this.valMotorControllerBootloaderVersion.CurrentValueRange = null;
            this.valMotorControllerBootloaderVersion.DisableWriteRetries = false;
            this.valMotorControllerBootloaderVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.valMotorControllerBootloaderVersion.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valMotorControllerBootloaderVersion.Enabled = false;
            this.valMotorControllerBootloaderVersion.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorControllerBootloaderVersion.LabelWidthOffsetOverride = 120;
            this.valMotorControllerBootloaderVersion.Location = new System.Drawing.Point(3, 99);
            this.valMotorControllerBootloaderVersion.Margin = new System.Windows.Forms.Padding(5);
            this.valMotorControllerBootloaderVersion.MinimumSize = new System.Drawing.Size(233, 23);
            this.valMotorControllerBootloaderVersion.Name = "valMotorControllerBootloaderVersion";
            this.valMotorControllerBootloaderVersion.ParameterBinding = null;
            this.valMotorControllerBootloaderVersion.ParameterFormatSpecifier = null;
            this.valMotorControllerBootloaderVersion.PickValueFunction = null;
            this.valMotorControllerBootloaderVersion.Size = new System.Drawing.Size(856, 26);
            this.valMotorControllerBootloaderVersion.TabIndex = 10;
            this.valMotorControllerBootloaderVersion.TextBoxFontOverride = null;
            this.valMotorControllerBootloaderVersion.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorControllerBootloaderVersion.TextBoxMaxLength = 0;
            this.valMotorControllerBootloaderVersion.ToolTipText = null;
            this.valMotorControllerBootloaderVersion.TrackbarMaximum = 10F;
            this.valMotorControllerBootloaderVersion.TrackbarMinimum = 0F;
            this.valMotorControllerBootloaderVersion.TrackbarStepPrecision = 1F;
            userPermission1.UserPermissions = RalvoLix.UserManagement.Permissions.NO_READ_NO_WRITE;
            ranges2.Maximum = 0D;
            ranges2.Minimum = 0D;
            userPermission1.UserRange = ranges2;
            userPermission1.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission2.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges3.Maximum = 0D;
            ranges3.Minimum = 0D;
            userPermission2.UserRange = ranges3;
            userPermission2.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valMotorControllerBootloaderVersion.UserPermissionsList.Add(userPermission1);
            this.valMotorControllerBootloaderVersion.UserPermissionsList.Add(userPermission2);
            this.valMotorControllerBootloaderVersion.ValueName = "Bootloader Version:";
            this.valMotorControllerBootloaderVersion.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valMotorControllerBootloaderVersion.ValueText = "";
            this.valMotorControllerBootloaderVersion.ValueUnit = "";
            // 
            // valMotorControllerSoftwareVersion
            // 
            this.valMotorControllerSoftwareVersion.AllowDrag = true;
            this.valMotorControllerSoftwareVersion.AllowModifyingValueText = false;
            this.valMotorControllerSoftwareVersion.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorControllerSoftwareVersion.BackColor = System.Drawing.Color.White;
            this.valMotorControllerSoftwareVersion.ButtonFont = null;
            this.valMotorControllerSoftwareVersion.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorControllerSoftwareVersion.ButtonTextOverride = null;
            this.valMotorControllerSoftwareVersion.ComboboxOptionsEnum = null;
            this.valMotorControllerSoftwareVersion.ComponentWidthOffsetOverride = 0;
            this.valMotorControllerSoftwareVersion.CurrentValueRange = null;
            this.valMotorControllerSoftwareVersion.DisableWriteRetries = false;
            this.valMotorControllerSoftwareVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.valMotorControllerSoftwareVersion.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valMotorControllerSoftwareVersion.Enabled = false;
            this.valMotorControllerSoftwareVersion.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorControllerSoftwareVersion.LabelWidthOffsetOverride = 120;
            this.valMotorControllerSoftwareVersion.Location = new System.Drawing.Point(3, 73);
            this.valMotorControllerSoftwareVersion.Margin = new System.Windows.Forms.Padding(5);
            this.valMotorControllerSoftwareVersion.MinimumSize = new System.Drawing.Size(233, 23);
            this.valMotorControllerSoftwareVersion.Name = "valMotorControllerSoftwareVersion";
            this.valMotorControllerSoftwareVersion.ParameterBinding = null;
            this.valMotorControllerSoftwareVersion.ParameterFormatSpecifier = null;
            this.valMotorControllerSoftwareVersion.PickValueFunction = null;
            this.valMotorControllerSoftwareVersion.Size = new System.Drawing.Size(856, 26);
            this.valMotorControllerSoftwareVersion.TabIndex = 9;
            this.valMotorControllerSoftwareVersion.TextBoxFontOverride = null;
            this.valMotorControllerSoftwareVersion.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorControllerSoftwareVersion.TextBoxMaxLength = 0;
            this.valMotorControllerSoftwareVersion.ToolTipText = null;
            this.valMotorControllerSoftwareVersion.TrackbarMaximum = 10F;
            this.valMotorControllerSoftwareVersion.TrackbarMinimum = 0F;
            this.valMotorControllerSoftwareVersion.TrackbarStepPrecision = 1F;
            this.valMotorControllerSoftwareVersion.ValueName = "Firmware versie:";
            this.valMotorControllerSoftwareVersion.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valMotorControllerSoftwareVersion.ValueText = "";
            this.valMotorControllerSoftwareVersion.ValueUnit = "";
            this.valMotorControllerSoftwareVersion.NewValue += new Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.NewValueEvent(this.newSoftwareValue);
            // 
            // valMotorControllerHardwareRevision
            // 
            this.valMotorControllerHardwareRevision.AllowDrag = true;
            this.valMotorControllerHardwareRevision.AllowModifyingValueText = false;
            this.valMotorControllerHardwareRevision.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorControllerHardwareRevision.BackColor = System.Drawing.Color.White;
            this.valMotorControllerHardwareRevision.ButtonFont = null;
            this.valMotorControllerHardwareRevision.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorControllerHardwareRevision.ButtonTextOverride = null;
            this.valMotorControllerHardwareRevision.ComboboxOptionsEnum = null;
            this.valMotorControllerHardwareRevision.ComponentWidthOffsetOverride = 0;
            ranges4.Maximum = 0D;
            ranges4.Minimum = 0D;
            this.valMotorControllerHardwareRevision.CurrentValueRange = ranges4;
            this.valMotorControllerHardwareRevision.DisableWriteRetries = false;
            this.valMotorControllerHardwareRevision.Dock = System.Windows.Forms.DockStyle.Top;
            this.valMotorControllerHardwareRevision.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valMotorControllerHardwareRevision.Enabled = false;
            this.valMotorControllerHardwareRevision.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorControllerHardwareRevision.LabelWidthOffsetOverride = 120;
            this.valMotorControllerHardwareRevision.Location = new System.Drawing.Point(3, 47);
            this.valMotorControllerHardwareRevision.Margin = new System.Windows.Forms.Padding(5);
            this.valMotorControllerHardwareRevision.MinimumSize = new System.Drawing.Size(233, 23);
            this.valMotorControllerHardwareRevision.Name = "valMotorControllerHardwareRevision";
            this.valMotorControllerHardwareRevision.ParameterBinding = null;
            this.valMotorControllerHardwareRevision.ParameterFormatSpecifier = null;
            this.valMotorControllerHardwareRevision.PickValueFunction = null;
            this.valMotorControllerHardwareRevision.Size = new System.Drawing.Size(856, 26);
            this.valMotorControllerHardwareRevision.TabIndex = 8;
            this.valMotorControllerHardwareRevision.TextBoxFontOverride = null;
            this.valMotorControllerHardwareRevision.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorControllerHardwareRevision.TextBoxMaxLength = 0;
            this.valMotorControllerHardwareRevision.ToolTipText = null;
            this.valMotorControllerHardwareRevision.TrackbarMaximum = 10F;
            this.valMotorControllerHardwareRevision.TrackbarMinimum = 0F;
            this.valMotorControllerHardwareRevision.TrackbarStepPrecision = 1F;
            userPermission3.UserPermissions = RalvoLix.UserManagement.Permissions.NO_READ_NO_WRITE;
            ranges5.Maximum = 0D;
            ranges5.Minimum = 0D;
            userPermission3.UserRange = ranges5;
            userPermission3.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission4.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            userPermission4.UserRange = ranges4;
            userPermission4.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.SUPERVISOR;
            userPermission5.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges6.Maximum = 0D;
            ranges6.Minimum = 0D;
            userPermission5.UserRange = ranges6;
            userPermission5.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valMotorControllerHardwareRevision.UserPermissionsList.Add(userPermission3);
            this.valMotorControllerHardwareRevision.UserPermissionsList.Add(userPermission4);
            this.valMotorControllerHardwareRevision.UserPermissionsList.Add(userPermission5);
            this.valMotorControllerHardwareRevision.ValueName = "Hardware revisie:";
            this.valMotorControllerHardwareRevision.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valMotorControllerHardwareRevision.ValueText = "";
            this.valMotorControllerHardwareRevision.ValueUnit = "";
            // 
            // valMotorControllerSerialNumber
            // 
            this.valMotorControllerSerialNumber.AllowDrag = true;
            this.valMotorControllerSerialNumber.AllowModifyingValueText = false;
            this.valMotorControllerSerialNumber.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valMotorControllerSerialNumber.BackColor = System.Drawing.Color.White;
            this.valMotorControllerSerialNumber.ButtonFont = null;
            this.valMotorControllerSerialNumber.ButtonForeColor = System.Drawing.Color.Empty;
            this.valMotorControllerSerialNumber.ButtonTextOverride = null;
            this.valMotorControllerSerialNumber.ComboboxOptionsEnum = null;
            this.valMotorControllerSerialNumber.ComponentWidthOffsetOverride = 0;
            this.valMotorControllerSerialNumber.CurrentValueRange = null;
            this.valMotorControllerSerialNumber.DisableWriteRetries = false;
            this.valMotorControllerSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.valMotorControllerSerialNumber.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valMotorControllerSerialNumber.Enabled = false;
            this.valMotorControllerSerialNumber.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valMotorControllerSerialNumber.LabelWidthOffsetOverride = 120;
            this.valMotorControllerSerialNumber.Location = new System.Drawing.Point(3, 21);
            this.valMotorControllerSerialNumber.Margin = new System.Windows.Forms.Padding(5);
            this.valMotorControllerSerialNumber.MinimumSize = new System.Drawing.Size(233, 23);
            this.valMotorControllerSerialNumber.Name = "valMotorControllerSerialNumber";
            this.valMotorControllerSerialNumber.ParameterBinding = null;
            this.valMotorControllerSerialNumber.ParameterFormatSpecifier = null;
            this.valMotorControllerSerialNumber.PickValueFunction = null;
            this.valMotorControllerSerialNumber.Size = new System.Drawing.Size(856, 26);
            this.valMotorControllerSerialNumber.TabIndex = 7;
            this.valMotorControllerSerialNumber.TextBoxFontOverride = null;
            this.valMotorControllerSerialNumber.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valMotorControllerSerialNumber.TextBoxMaxLength = 0;
            this.valMotorControllerSerialNumber.ToolTipText = null;
            this.valMotorControllerSerialNumber.TrackbarMaximum = 10F;
            this.valMotorControllerSerialNumber.TrackbarMinimum = 0F;
            this.valMotorControllerSerialNumber.TrackbarStepPrecision = 1F;
            this.valMotorControllerSerialNumber.ValueName = "Serie nummer:";
            this.valMotorControllerSerialNumber.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valMotorControllerSerialNumber.ValueText = "";
            this.valMotorControllerSerialNumber.ValueUnit = "";
            // 
            // grpOverviewGeneric
            // 
            this.grpOverviewGeneric.AutoSize = true;
            this.grpOverviewGeneric.Controls.Add(this.parODOManufacture);
            this.grpOverviewGeneric.Controls.Add(this.valODO);
            this.grpOverviewGeneric.Controls.Add(this.valFrameNumber);
            this.grpOverviewGeneric.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpOverviewGeneric.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpOverviewGeneric.Location = new System.Drawing.Point(3, 3);
            this.grpOverviewGeneric.Name = "grpOverviewGeneric";
            this.grpOverviewGeneric.Size = new System.Drawing.Size(868, 111);
            this.grpOverviewGeneric.TabIndex = 6;
            this.grpOverviewGeneric.TabStop = false;
            this.grpOverviewGeneric.Text = "Algemeen";
            // 
            // parODOManufacture
            // 
            this.parODOManufacture.AllowDrag = true;
            this.parODOManufacture.AllowModifyingValueText = false;
            this.parODOManufacture.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parODOManufacture.BackColor = System.Drawing.Color.White;
            this.parODOManufacture.ButtonFont = null;
            this.parODOManufacture.ButtonForeColor = System.Drawing.Color.Empty;
            this.parODOManufacture.ButtonTextOverride = null;
            this.parODOManufacture.ComboboxOptionsEnum = null;
            this.parODOManufacture.ComponentWidthOffsetOverride = -53;
            ranges7.Maximum = 0D;
            ranges7.Minimum = 0D;
            this.parODOManufacture.CurrentValueRange = ranges7;
            this.parODOManufacture.DisableWriteRetries = false;
            this.parODOManufacture.Dock = System.Windows.Forms.DockStyle.Top;
            this.parODOManufacture.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.parODOManufacture.Enabled = false;
            this.parODOManufacture.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parODOManufacture.LabelWidthOffsetOverride = 140;
            this.parODOManufacture.Location = new System.Drawing.Point(3, 82);
            this.parODOManufacture.Margin = new System.Windows.Forms.Padding(5);
            this.parODOManufacture.MinimumSize = new System.Drawing.Size(233, 23);
            this.parODOManufacture.Name = "parODOManufacture";
            this.parODOManufacture.ParameterBinding = null;
            this.parODOManufacture.ParameterFormatSpecifier = "km";
            this.parODOManufacture.PickValueFunction = null;
            this.parODOManufacture.Size = new System.Drawing.Size(862, 26);
            this.parODOManufacture.TabIndex = 11;
            this.parODOManufacture.TextBoxFontOverride = null;
            this.parODOManufacture.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parODOManufacture.TextBoxMaxLength = 0;
            this.parODOManufacture.ToolTipText = null;
            this.parODOManufacture.TrackbarMaximum = 10F;
            this.parODOManufacture.TrackbarMinimum = 0F;
            this.parODOManufacture.TrackbarStepPrecision = 1F;
            userPermission6.UserPermissions = RalvoLix.UserManagement.Permissions.SERVICE_READWRITE;
            userPermission6.UserRange = ranges7;
            userPermission6.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.MANUFACTURER;
            userPermission7.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges8.Maximum = 0D;
            ranges8.Minimum = 0D;
            userPermission7.UserRange = ranges8;
            userPermission7.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.SUPERVISOR;
            userPermission8.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges9.Maximum = 0D;
            ranges9.Minimum = 0D;
            userPermission8.UserRange = ranges9;
            userPermission8.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            userPermission9.UserPermissions = RalvoLix.UserManagement.Permissions.NO_READ_NO_WRITE;
            ranges10.Maximum = 0D;
            ranges10.Minimum = 0D;
            userPermission9.UserRange = ranges10;
            userPermission9.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            this.parODOManufacture.UserPermissionsList.Add(userPermission6);
            this.parODOManufacture.UserPermissionsList.Add(userPermission7);
            this.parODOManufacture.UserPermissionsList.Add(userPermission8);
            this.parODOManufacture.UserPermissionsList.Add(userPermission9);
            this.parODOManufacture.ValueName = "ODO manufacture:";
            this.parODOManufacture.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.parODOManufacture.ValueText = "";
            this.parODOManufacture.ValueUnit = "km";
            // 
            // valODO
            // 
            this.valODO.AllowDrag = true;
            this.valODO.AllowModifyingValueText = false;
            this.valODO.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valODO.BackColor = System.Drawing.Color.White;
            this.valODO.ButtonFont = null;
            this.valODO.ButtonForeColor = System.Drawing.Color.Empty;
            this.valODO.ButtonTextOverride = null;
            this.valODO.ComboboxOptionsEnum = null;
            this.valODO.ComponentWidthOffsetOverride = 0;
            ranges11.Maximum = 0D;
            ranges11.Minimum = 0D;
            this.valODO.CurrentValueRange = ranges11;
            this.valODO.DisableWriteRetries = false;
            this.valODO.Dock = System.Windows.Forms.DockStyle.Top;
            this.valODO.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valODO.Enabled = false;
            this.valODO.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valODO.LabelWidthOffsetOverride = 140;
            this.valODO.Location = new System.Drawing.Point(3, 56);
            this.valODO.Margin = new System.Windows.Forms.Padding(5);
            this.valODO.MinimumSize = new System.Drawing.Size(233, 23);
            this.valODO.Name = "valODO";
            this.valODO.ParameterBinding = null;
            this.valODO.ParameterFormatSpecifier = "km";
            this.valODO.PickValueFunction = null;
            this.valODO.Size = new System.Drawing.Size(862, 26);
            this.valODO.TabIndex = 8;
            this.valODO.TextBoxFontOverride = null;
            this.valODO.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valODO.TextBoxMaxLength = 0;
            this.valODO.ToolTipText = null;
            this.valODO.TrackbarMaximum = 10F;
            this.valODO.TrackbarMinimum = 0F;
            this.valODO.TrackbarStepPrecision = 1F;
            this.valODO.ValueName = "Gereden kilometers:";
            this.valODO.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valODO.ValueText = "";
            this.valODO.ValueUnit = "km";
            // 
            // valFrameNumber
            // 
            this.valFrameNumber.AllowDrag = false;
            this.valFrameNumber.AllowModifyingValueText = false;
            this.valFrameNumber.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valFrameNumber.BackColor = System.Drawing.Color.White;
            this.valFrameNumber.ButtonFont = null;
            this.valFrameNumber.ButtonForeColor = System.Drawing.Color.Empty;
            this.valFrameNumber.ButtonTextOverride = null;
            this.valFrameNumber.ComboboxOptionsEnum = null;
            this.valFrameNumber.ComponentWidthOffsetOverride = 0;
            this.valFrameNumber.CurrentValueRange = null;
            this.valFrameNumber.DisableWriteRetries = false;
            this.valFrameNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.valFrameNumber.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valFrameNumber.Enabled = false;
            this.valFrameNumber.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valFrameNumber.LabelWidthOffsetOverride = 140;
            this.valFrameNumber.Location = new System.Drawing.Point(3, 30);
            this.valFrameNumber.Margin = new System.Windows.Forms.Padding(5);
            this.valFrameNumber.MinimumSize = new System.Drawing.Size(233, 23);
            this.valFrameNumber.Name = "valFrameNumber";
            this.valFrameNumber.ParameterBinding = null;
            this.valFrameNumber.ParameterFormatSpecifier = null;
            this.valFrameNumber.PickValueFunction = null;
            this.valFrameNumber.Size = new System.Drawing.Size(862, 26);
            this.valFrameNumber.TabIndex = 7;
            this.valFrameNumber.TextBoxFontOverride = null;
            this.valFrameNumber.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valFrameNumber.TextBoxMaxLength = 15;
            this.valFrameNumber.ToolTipText = "";
            this.valFrameNumber.TrackbarMaximum = 10F;
            this.valFrameNumber.TrackbarMinimum = 0F;
            this.valFrameNumber.TrackbarStepPrecision = 1F;
            userPermission10.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges12.Maximum = 0D;
            ranges12.Minimum = 0D;
            userPermission10.UserRange = ranges12;
            userPermission10.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission11.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges13.Maximum = 0D;
            ranges13.Minimum = 0D;
            userPermission11.UserRange = ranges13;
            userPermission11.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.SUPERVISOR;
            userPermission12.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges14.Maximum = 0D;
            ranges14.Minimum = 0D;
            userPermission12.UserRange = ranges14;
            userPermission12.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valFrameNumber.UserPermissionsList.Add(userPermission10);
            this.valFrameNumber.UserPermissionsList.Add(userPermission11);
            this.valFrameNumber.UserPermissionsList.Add(userPermission12);
            this.valFrameNumber.ValueName = "Frame nummer:";
            this.valFrameNumber.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valFrameNumber.ValueText = "";
            this.valFrameNumber.ValueUnit = "";
            // 
            // grpAdvise
            // 
            this.grpAdvise.Controls.Add(this.textBoxAdvise);
            this.grpAdvise.Controls.Add(this.btnCheckBike);
            this.grpAdvise.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpAdvise.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpAdvise.Location = new System.Drawing.Point(0, 504);
            this.grpAdvise.Name = "grpAdvise";
            this.grpAdvise.Size = new System.Drawing.Size(970, 175);
            this.grpAdvise.TabIndex = 1;
            this.grpAdvise.TabStop = false;
            this.grpAdvise.Text = "Advies";
            // 
            // textBoxAdvise
            // 
            this.textBoxAdvise.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBoxAdvise.BorderColor = System.Drawing.Color.DarkGray;
            this.textBoxAdvise.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxAdvise.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxAdvise.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxAdvise.ForeColor = System.Drawing.Color.Black;
            this.textBoxAdvise.Location = new System.Drawing.Point(3, 62);
            this.textBoxAdvise.Multiline = true;
            this.textBoxAdvise.Name = "textBoxAdvise";
            this.textBoxAdvise.ReadOnly = true;
            this.textBoxAdvise.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxAdvise.Size = new System.Drawing.Size(964, 110);
            this.textBoxAdvise.TabIndex = 6;
            this.textBoxAdvise.Text = "Opstarten, wachten ......";
            // 
            // btnCheckBike
            // 
            this.btnCheckBike.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCheckBike.BackColor = System.Drawing.Color.LightGray;
            this.btnCheckBike.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnCheckBike.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckBike.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCheckBike.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.check_boxes_series;
            this.btnCheckBike.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckBike.Location = new System.Drawing.Point(312, 15);
            this.btnCheckBike.Name = "btnCheckBike";
            this.btnCheckBike.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnCheckBike.Size = new System.Drawing.Size(361, 42);
            this.btnCheckBike.TabIndex = 8;
            this.btnCheckBike.Text = "Test de fiets";
            this.btnCheckBike.UseVisualStyleBackColor = false;
            this.btnCheckBike.Click += new System.EventHandler(this.btnCheckBike_Click);
            // 
            // valProposedNextServiceODO
            // 
            this.valProposedNextServiceODO.AllowDrag = true;
            this.valProposedNextServiceODO.AllowModifyingValueText = false;
            this.valProposedNextServiceODO.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valProposedNextServiceODO.BackColor = System.Drawing.Color.White;
            this.valProposedNextServiceODO.ButtonFont = null;
            this.valProposedNextServiceODO.ButtonForeColor = System.Drawing.Color.Empty;
            this.valProposedNextServiceODO.ButtonTextOverride = null;
            this.valProposedNextServiceODO.ComboboxOptionsEnum = null;
            this.valProposedNextServiceODO.ComponentWidthOffsetOverride = 0;
            this.valProposedNextServiceODO.CurrentValueRange = null;
            this.valProposedNextServiceODO.DisableWriteRetries = false;
            this.valProposedNextServiceODO.Dock = System.Windows.Forms.DockStyle.Top;
            this.valProposedNextServiceODO.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
            this.valProposedNextServiceODO.Enabled = false;
            this.valProposedNextServiceODO.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valProposedNextServiceODO.LabelWidthOffsetOverride = 140;
            this.valProposedNextServiceODO.Location = new System.Drawing.Point(3, 125);
            this.valProposedNextServiceODO.Margin = new System.Windows.Forms.Padding(5);
            this.valProposedNextServiceODO.MinimumSize = new System.Drawing.Size(233, 23);
            this.valProposedNextServiceODO.Name = "valProposedNextServiceODO";
            this.valProposedNextServiceODO.ParameterBinding = null;
            this.valProposedNextServiceODO.ParameterFormatSpecifier = "km";
            this.valProposedNextServiceODO.PickValueFunction = null;
            this.valProposedNextServiceODO.Size = new System.Drawing.Size(465, 26);
            this.valProposedNextServiceODO.TabIndex = 10;
            this.valProposedNextServiceODO.TextBoxFontOverride = null;
            this.valProposedNextServiceODO.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valProposedNextServiceODO.TextBoxMaxLength = 0;
            this.valProposedNextServiceODO.ToolTipText = null;
            this.valProposedNextServiceODO.TrackbarMaximum = 10F;
            this.valProposedNextServiceODO.TrackbarMinimum = 0F;
            this.valProposedNextServiceODO.TrackbarStepPrecision = 1F;
            this.valProposedNextServiceODO.ValueName = "Volgende servicebeurt:";
            this.valProposedNextServiceODO.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valProposedNextServiceODO.ValueText = "";
            this.valProposedNextServiceODO.ValueUnit = "km";
            // 
            // valCurrentServiceODO
            // 
            this.valCurrentServiceODO.AllowDrag = true;
            this.valCurrentServiceODO.AllowModifyingValueText = false;
            this.valCurrentServiceODO.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valCurrentServiceODO.BackColor = System.Drawing.Color.White;
            this.valCurrentServiceODO.ButtonFont = null;
            this.valCurrentServiceODO.ButtonForeColor = System.Drawing.Color.Empty;
            this.valCurrentServiceODO.ButtonTextOverride = null;
            this.valCurrentServiceODO.ComboboxOptionsEnum = null;
            this.valCurrentServiceODO.ComponentWidthOffsetOverride = -53;
            this.valCurrentServiceODO.CurrentValueRange = null;
            this.valCurrentServiceODO.DisableWriteRetries = false;
            this.valCurrentServiceODO.Dock = System.Windows.Forms.DockStyle.Top;
            this.valCurrentServiceODO.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valCurrentServiceODO.Enabled = false;
            this.valCurrentServiceODO.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valCurrentServiceODO.LabelWidthOffsetOverride = 140;
            this.valCurrentServiceODO.Location = new System.Drawing.Point(3, 99);
            this.valCurrentServiceODO.Margin = new System.Windows.Forms.Padding(5);
            this.valCurrentServiceODO.MinimumSize = new System.Drawing.Size(233, 23);
            this.valCurrentServiceODO.Name = "valCurrentServiceODO";
            this.valCurrentServiceODO.ParameterBinding = null;
            this.valCurrentServiceODO.ParameterFormatSpecifier = "km";
            this.valCurrentServiceODO.PickValueFunction = null;
            this.valCurrentServiceODO.Size = new System.Drawing.Size(465, 26);
            this.valCurrentServiceODO.TabIndex = 9;
            this.valCurrentServiceODO.TextBoxFontOverride = null;
            this.valCurrentServiceODO.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valCurrentServiceODO.TextBoxMaxLength = 0;
            this.valCurrentServiceODO.ToolTipText = null;
            this.valCurrentServiceODO.TrackbarMaximum = 10F;
            this.valCurrentServiceODO.TrackbarMinimum = 0F;
            this.valCurrentServiceODO.TrackbarStepPrecision = 1F;
            userPermission13.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges15.Maximum = 0D;
            ranges15.Minimum = 0D;
            userPermission13.UserRange = ranges15;
            userPermission13.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission14.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges16.Maximum = 0D;
            ranges16.Minimum = 0D;
            userPermission14.UserRange = ranges16;
            userPermission14.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valCurrentServiceODO.UserPermissionsList.Add(userPermission13);
            this.valCurrentServiceODO.UserPermissionsList.Add(userPermission14);
            this.valCurrentServiceODO.ValueName = "Servicebeurt bij:";
            this.valCurrentServiceODO.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valCurrentServiceODO.ValueText = "";
            this.valCurrentServiceODO.ValueUnit = "km";
            // 
            // grpUserInterfaceDeviceStatus
            // 
            this.grpUserInterfaceDeviceStatus.AutoSize = true;
            this.grpUserInterfaceDeviceStatus.Controls.Add(this.valUserInterfaceSerialNumber);
            this.grpUserInterfaceDeviceStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpUserInterfaceDeviceStatus.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpUserInterfaceDeviceStatus.Location = new System.Drawing.Point(3, 149);
            this.grpUserInterfaceDeviceStatus.Name = "grpUserInterfaceDeviceStatus";
            this.grpUserInterfaceDeviceStatus.Size = new System.Drawing.Size(465, 50);
            this.grpUserInterfaceDeviceStatus.TabIndex = 18;
            this.grpUserInterfaceDeviceStatus.TabStop = false;
            this.grpUserInterfaceDeviceStatus.Text = "Scherm";
            // 
            // valUserInterfaceSerialNumber
            // 
            this.valUserInterfaceSerialNumber.AllowDrag = true;
            this.valUserInterfaceSerialNumber.AllowModifyingValueText = false;
            this.valUserInterfaceSerialNumber.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valUserInterfaceSerialNumber.BackColor = System.Drawing.Color.White;
            this.valUserInterfaceSerialNumber.ButtonFont = null;
            this.valUserInterfaceSerialNumber.ButtonForeColor = System.Drawing.Color.Empty;
            this.valUserInterfaceSerialNumber.ButtonTextOverride = null;
            this.valUserInterfaceSerialNumber.ComboboxOptionsEnum = null;
            this.valUserInterfaceSerialNumber.ComponentWidthOffsetOverride = 0;
            ranges17.Maximum = 0D;
            ranges17.Minimum = 0D;
            this.valUserInterfaceSerialNumber.CurrentValueRange = ranges17;
            this.valUserInterfaceSerialNumber.DisableWriteRetries = false;
            this.valUserInterfaceSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.valUserInterfaceSerialNumber.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valUserInterfaceSerialNumber.Enabled = false;
            this.valUserInterfaceSerialNumber.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valUserInterfaceSerialNumber.LabelWidthOffsetOverride = 100;
            this.valUserInterfaceSerialNumber.Location = new System.Drawing.Point(3, 30);
            this.valUserInterfaceSerialNumber.Margin = new System.Windows.Forms.Padding(5);
            this.valUserInterfaceSerialNumber.MinimumSize = new System.Drawing.Size(233, 23);
            this.valUserInterfaceSerialNumber.Name = "valUserInterfaceSerialNumber";
            this.valUserInterfaceSerialNumber.ParameterBinding = null;
            this.valUserInterfaceSerialNumber.ParameterFormatSpecifier = null;
            this.valUserInterfaceSerialNumber.PickValueFunction = null;
            this.valUserInterfaceSerialNumber.Size = new System.Drawing.Size(459, 26);
            this.valUserInterfaceSerialNumber.TabIndex = 26;
            this.valUserInterfaceSerialNumber.TextBoxFontOverride = null;
            this.valUserInterfaceSerialNumber.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valUserInterfaceSerialNumber.TextBoxMaxLength = 0;
            this.valUserInterfaceSerialNumber.ToolTipText = null;
            this.valUserInterfaceSerialNumber.TrackbarMaximum = 10F;
            this.valUserInterfaceSerialNumber.TrackbarMinimum = 0F;
            this.valUserInterfaceSerialNumber.TrackbarStepPrecision = 1F;
            this.valUserInterfaceSerialNumber.ValueName = "Serie nummer:";
            this.valUserInterfaceSerialNumber.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valUserInterfaceSerialNumber.ValueText = "";
            this.valUserInterfaceSerialNumber.ValueUnit = "";
            // 
            // valUserInterfaceSoftwareVersion
            // 
            this.valUserInterfaceSoftwareVersion.AllowDrag = true;
            this.valUserInterfaceSoftwareVersion.AllowModifyingValueText = false;
            this.valUserInterfaceSoftwareVersion.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valUserInterfaceSoftwareVersion.BackColor = System.Drawing.Color.White;
            this.valUserInterfaceSoftwareVersion.ButtonFont = null;
            this.valUserInterfaceSoftwareVersion.ButtonForeColor = System.Drawing.Color.Empty;
            this.valUserInterfaceSoftwareVersion.ButtonTextOverride = null;
            this.valUserInterfaceSoftwareVersion.ComboboxOptionsEnum = null;
            this.valUserInterfaceSoftwareVersion.ComponentWidthOffsetOverride = 0;
            ranges18.Maximum = 0D;
            ranges18.Minimum = 0D;
            this.valUserInterfaceSoftwareVersion.CurrentValueRange = ranges18;
            this.valUserInterfaceSoftwareVersion.DisableWriteRetries = false;
            this.valUserInterfaceSoftwareVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.valUserInterfaceSoftwareVersion.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valUserInterfaceSoftwareVersion.Enabled = false;
            this.valUserInterfaceSoftwareVersion.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valUserInterfaceSoftwareVersion.LabelWidthOffsetOverride = 120;
            this.valUserInterfaceSoftwareVersion.Location = new System.Drawing.Point(3, 56);
            this.valUserInterfaceSoftwareVersion.Margin = new System.Windows.Forms.Padding(5);
            this.valUserInterfaceSoftwareVersion.MinimumSize = new System.Drawing.Size(233, 23);
            this.valUserInterfaceSoftwareVersion.Name = "valUserInterfaceSoftwareVersion";
            this.valUserInterfaceSoftwareVersion.ParameterBinding = null;
            this.valUserInterfaceSoftwareVersion.ParameterFormatSpecifier = null;
            this.valUserInterfaceSoftwareVersion.PickValueFunction = null;
            this.valUserInterfaceSoftwareVersion.Size = new System.Drawing.Size(453, 26);
            this.valUserInterfaceSoftwareVersion.TabIndex = 9;
            this.valUserInterfaceSoftwareVersion.TextBoxFontOverride = null;
            this.valUserInterfaceSoftwareVersion.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valUserInterfaceSoftwareVersion.TextBoxMaxLength = 0;
            this.valUserInterfaceSoftwareVersion.ToolTipText = null;
            this.valUserInterfaceSoftwareVersion.TrackbarMaximum = 10F;
            this.valUserInterfaceSoftwareVersion.TrackbarMinimum = 0F;
            this.valUserInterfaceSoftwareVersion.TrackbarStepPrecision = 1F;
            userPermission15.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges19.Maximum = 0D;
            ranges19.Minimum = 0D;
            userPermission15.UserRange = ranges19;
            userPermission15.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission16.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            userPermission16.UserRange = ranges18;
            userPermission16.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valUserInterfaceSoftwareVersion.UserPermissionsList.Add(userPermission15);
            this.valUserInterfaceSoftwareVersion.UserPermissionsList.Add(userPermission16);
            this.valUserInterfaceSoftwareVersion.ValueName = "Software version:";
            this.valUserInterfaceSoftwareVersion.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valUserInterfaceSoftwareVersion.ValueText = "";
            this.valUserInterfaceSoftwareVersion.ValueUnit = "";
            // 
            // valUserInterfaceHardwareRevision
            // 
            this.valUserInterfaceHardwareRevision.AllowDrag = true;
            this.valUserInterfaceHardwareRevision.AllowModifyingValueText = false;
            this.valUserInterfaceHardwareRevision.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valUserInterfaceHardwareRevision.BackColor = System.Drawing.Color.White;
            this.valUserInterfaceHardwareRevision.ButtonFont = null;
            this.valUserInterfaceHardwareRevision.ButtonForeColor = System.Drawing.Color.Empty;
            this.valUserInterfaceHardwareRevision.ButtonTextOverride = null;
            this.valUserInterfaceHardwareRevision.ComboboxOptionsEnum = null;
            this.valUserInterfaceHardwareRevision.ComponentWidthOffsetOverride = 0;
            ranges20.Maximum = 0D;
            ranges20.Minimum = 0D;
            this.valUserInterfaceHardwareRevision.CurrentValueRange = ranges20;
            this.valUserInterfaceHardwareRevision.DisableWriteRetries = false;
            this.valUserInterfaceHardwareRevision.Dock = System.Windows.Forms.DockStyle.Top;
            this.valUserInterfaceHardwareRevision.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valUserInterfaceHardwareRevision.Enabled = false;
            this.valUserInterfaceHardwareRevision.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valUserInterfaceHardwareRevision.LabelWidthOffsetOverride = 120;
            this.valUserInterfaceHardwareRevision.Location = new System.Drawing.Point(3, 30);
            this.valUserInterfaceHardwareRevision.Margin = new System.Windows.Forms.Padding(5);
            this.valUserInterfaceHardwareRevision.MinimumSize = new System.Drawing.Size(233, 23);
            this.valUserInterfaceHardwareRevision.Name = "valUserInterfaceHardwareRevision";
            this.valUserInterfaceHardwareRevision.ParameterBinding = null;
            this.valUserInterfaceHardwareRevision.ParameterFormatSpecifier = null;
            this.valUserInterfaceHardwareRevision.PickValueFunction = null;
            this.valUserInterfaceHardwareRevision.Size = new System.Drawing.Size(453, 26);
            this.valUserInterfaceHardwareRevision.TabIndex = 8;
            this.valUserInterfaceHardwareRevision.TextBoxFontOverride = null;
            this.valUserInterfaceHardwareRevision.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valUserInterfaceHardwareRevision.TextBoxMaxLength = 0;
            this.valUserInterfaceHardwareRevision.ToolTipText = null;
            this.valUserInterfaceHardwareRevision.TrackbarMaximum = 10F;
            this.valUserInterfaceHardwareRevision.TrackbarMinimum = 0F;
            this.valUserInterfaceHardwareRevision.TrackbarStepPrecision = 1F;
            userPermission17.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges21.Maximum = 0D;
            ranges21.Minimum = 0D;
            userPermission17.UserRange = ranges21;
            userPermission17.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission18.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            userPermission18.UserRange = ranges20;
            userPermission18.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valUserInterfaceHardwareRevision.UserPermissionsList.Add(userPermission17);
            this.valUserInterfaceHardwareRevision.UserPermissionsList.Add(userPermission18);
            this.valUserInterfaceHardwareRevision.ValueName = "Hardware Revision:";
            this.valUserInterfaceHardwareRevision.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valUserInterfaceHardwareRevision.ValueText = "";
            this.valUserInterfaceHardwareRevision.ValueUnit = "";
            // 
            // windowContextMenu
            // 
            this.windowContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullscreenModeToolStripMenuItem});
            this.windowContextMenu.Name = "windowContextMenu";
            this.windowContextMenu.Size = new System.Drawing.Size(167, 26);
            // 
            // fullscreenModeToolStripMenuItem
            // 
            this.fullscreenModeToolStripMenuItem.CheckOnClick = true;
            this.fullscreenModeToolStripMenuItem.Name = "fullscreenModeToolStripMenuItem";
            this.fullscreenModeToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.fullscreenModeToolStripMenuItem.Text = "Full-screen mode";
            this.fullscreenModeToolStripMenuItem.Click += new System.EventHandler(this.fullscreenModeToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.White;
            this.statusStrip.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLogonButton,
            this.toolStripAuthenticationLevelLabel,
            this.toolStripStatusLabelFiller,
            this.toolStripLabelDealerToolVersion});
            this.statusStrip.Location = new System.Drawing.Point(0, 831);
            this.statusStrip.Margin = new System.Windows.Forms.Padding(2);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip.Size = new System.Drawing.Size(1882, 23);
            this.statusStrip.TabIndex = 11;
            // 
            // toolStripLogonButton
            // 
            this.toolStripLogonButton.AutoSize = false;
            this.toolStripLogonButton.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLogonButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLogonButton.DoubleClickEnabled = true;
            this.toolStripLogonButton.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.key;
            this.toolStripLogonButton.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripLogonButton.Name = "toolStripLogonButton";
            this.toolStripLogonButton.Size = new System.Drawing.Size(16, 23);
            this.toolStripLogonButton.DoubleClick += new System.EventHandler(this.toolStripLogonButton_DoubleClick);
            // 
            // toolStripAuthenticationLevelLabel
            // 
            this.toolStripAuthenticationLevelLabel.AutoSize = false;
            this.toolStripAuthenticationLevelLabel.BackColor = System.Drawing.Color.Transparent;
            this.toolStripAuthenticationLevelLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripAuthenticationLevelLabel.DoubleClickEnabled = true;
            this.toolStripAuthenticationLevelLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.toolStripAuthenticationLevelLabel.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripAuthenticationLevelLabel.Name = "toolStripAuthenticationLevelLabel";
            this.toolStripAuthenticationLevelLabel.Size = new System.Drawing.Size(200, 23);
            this.toolStripAuthenticationLevelLabel.Text = "DEALER";
            this.toolStripAuthenticationLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripAuthenticationLevelLabel.DoubleClick += new System.EventHandler(this.toolStripLogonButton_DoubleClick);
            // 
            // toolStripStatusLabelFiller
            // 
            this.toolStripStatusLabelFiller.AutoSize = false;
            this.toolStripStatusLabelFiller.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabelFiller.DoubleClickEnabled = true;
            this.toolStripStatusLabelFiller.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabelFiller.Name = "toolStripStatusLabelFiller";
            this.toolStripStatusLabelFiller.Size = new System.Drawing.Size(1489, 23);
            this.toolStripStatusLabelFiller.Spring = true;
            this.toolStripStatusLabelFiller.DoubleClick += new System.EventHandler(this.toolStripLogonButton_DoubleClick);
            // 
            // toolStripLabelDealerToolVersion
            // 
            this.toolStripLabelDealerToolVersion.AutoSize = false;
            this.toolStripLabelDealerToolVersion.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLabelDealerToolVersion.ForeColor = System.Drawing.Color.DarkGray;
            this.toolStripLabelDealerToolVersion.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripLabelDealerToolVersion.Name = "toolStripLabelDealerToolVersion";
            this.toolStripLabelDealerToolVersion.Size = new System.Drawing.Size(160, 23);
            this.toolStripLabelDealerToolVersion.Text = "Version X.X.X.X";
            this.toolStripLabelDealerToolVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripLabelDealerToolVersion.Click += new System.EventHandler(this.toolStripLabelDealerToolVersion_Click);
            // 
            // lblContactInfo
            // 
            this.lblContactInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblContactInfo.Location = new System.Drawing.Point(1578, 3);
            this.lblContactInfo.Name = "lblContactInfo";
            this.lblContactInfo.Size = new System.Drawing.Size(300, 74);
            this.lblContactInfo.TabIndex = 12;
            this.lblContactInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // picLogoBanner
            // 
            this.picLogoBanner.ContextMenuStrip = this.windowContextMenu;
            this.picLogoBanner.Location = new System.Drawing.Point(6, 3);
            this.picLogoBanner.Name = "picLogoBanner";
            this.picLogoBanner.Size = new System.Drawing.Size(530, 75);
            this.picLogoBanner.TabIndex = 1;
            this.picLogoBanner.TabStop = false;
            // 
            // tmrGUIUpdate
            // 
            this.tmrGUIUpdate.Interval = 1000;
            this.tmrGUIUpdate.Tick += new System.EventHandler(this.tmrGUIUpdate_Tick);
            // 
            // grpUserInterfaceDisplay
            // 
            this.grpUserInterfaceDisplay.AutoSize = true;
            this.grpUserInterfaceDisplay.Controls.Add(this.pnlSupportLevelRecording);
            this.grpUserInterfaceDisplay.Controls.Add(this.parHMIPassword);
            this.grpUserInterfaceDisplay.Controls.Add(this.parHMIPasswordOnOff);
            this.grpUserInterfaceDisplay.Controls.Add(this.valHMILayoutMode);
            this.grpUserInterfaceDisplay.Controls.Add(this.valHMISupportFactor);
            this.grpUserInterfaceDisplay.Controls.Add(this.valHMISupportMode);
            this.grpUserInterfaceDisplay.Controls.Add(this.valHMIDistanceUnit);
            this.grpUserInterfaceDisplay.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpUserInterfaceDisplay.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpUserInterfaceDisplay.Location = new System.Drawing.Point(3, 3);
            this.grpUserInterfaceDisplay.Name = "grpUserInterfaceDisplay";
            this.grpUserInterfaceDisplay.Size = new System.Drawing.Size(488, 262);
            this.grpUserInterfaceDisplay.TabIndex = 12;
            this.grpUserInterfaceDisplay.TabStop = false;
            this.grpUserInterfaceDisplay.Text = "Display";
            // 
            // pnlSupportLevelRecording
            // 
            this.pnlSupportLevelRecording.Controls.Add(this.btnSupportLevelRecording);
            this.pnlSupportLevelRecording.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSupportLevelRecording.Location = new System.Drawing.Point(3, 219);
            this.pnlSupportLevelRecording.Name = "pnlSupportLevelRecording";
            this.pnlSupportLevelRecording.Size = new System.Drawing.Size(482, 82);
            this.pnlSupportLevelRecording.TabIndex = 27;
            // 
            // btnSupportLevelRecording
            // 
            this.btnSupportLevelRecording.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnSupportLevelRecording.BackColor = System.Drawing.Color.LightGray;
            this.btnSupportLevelRecording.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnSupportLevelRecording.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSupportLevelRecording.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupportLevelRecording.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.error_log1;
            this.btnSupportLevelRecording.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSupportLevelRecording.Location = new System.Drawing.Point(61, 20);
            this.btnSupportLevelRecording.Name = "btnSupportLevelRecording";
            this.btnSupportLevelRecording.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnSupportLevelRecording.Size = new System.Drawing.Size(361, 42);
            this.btnSupportLevelRecording.TabIndex = 23;
            this.btnSupportLevelRecording.Text = "Support Level Recording";
            this.btnSupportLevelRecording.UseVisualStyleBackColor = false;
            this.btnSupportLevelRecording.Click += new System.EventHandler(this.btnStatisticsLog_Click);
            // 
            // parHMIPassword
            // 
            this.parHMIPassword.AllowDrag = true;
            this.parHMIPassword.AllowModifyingValueText = false;
            this.parHMIPassword.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parHMIPassword.BackColor = System.Drawing.Color.White;
            this.parHMIPassword.ButtonFont = null;
            this.parHMIPassword.ButtonForeColor = System.Drawing.Color.Empty;
            this.parHMIPassword.ButtonTextOverride = null;
            this.parHMIPassword.ComboboxOptionsEnum = null;
            this.parHMIPassword.ComponentWidthOffsetOverride = 0;
            ranges22.Maximum = 0D;
            ranges22.Minimum = 0D;
            this.parHMIPassword.CurrentValueRange = ranges22;
            this.parHMIPassword.DisableWriteRetries = false;
            this.parHMIPassword.Dock = System.Windows.Forms.DockStyle.Top;
            this.parHMIPassword.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
            this.parHMIPassword.Enabled = false;
            this.parHMIPassword.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parHMIPassword.LabelWidthOffsetOverride = 109;
            this.parHMIPassword.Location = new System.Drawing.Point(3, 193);
            this.parHMIPassword.Margin = new System.Windows.Forms.Padding(5);
            this.parHMIPassword.MinimumSize = new System.Drawing.Size(233, 23);
            this.parHMIPassword.Name = "parHMIPassword";
            this.parHMIPassword.ParameterBinding = null;
            this.parHMIPassword.ParameterFormatSpecifier = null;
            this.parHMIPassword.PickValueFunction = null;
            this.parHMIPassword.Size = new System.Drawing.Size(482, 26);
            this.parHMIPassword.TabIndex = 26;
            this.parHMIPassword.TextBoxFontOverride = null;
            this.parHMIPassword.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parHMIPassword.TextBoxMaxLength = 3;
            this.parHMIPassword.ToolTipText = null;
            this.parHMIPassword.TrackbarMaximum = 10F;
            this.parHMIPassword.TrackbarMinimum = 0F;
            this.parHMIPassword.TrackbarStepPrecision = 1F;
            userPermission19.UserPermissions = RalvoLix.UserManagement.Permissions.SERVICE_READWRITE;
            ranges23.Maximum = 0D;
            ranges23.Minimum = 0D;
            userPermission19.UserRange = ranges23;
            userPermission19.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            this.parHMIPassword.UserPermissionsList.Add(userPermission19);
            this.parHMIPassword.ValueName = "Set Password:";
            this.parHMIPassword.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.parHMIPassword.ValueText = "";
            this.parHMIPassword.ValueUnit = "";
            this.parHMIPassword.Visible = false;
            // 
            // parHMIPasswordOnOff
            // 
            this.parHMIPasswordOnOff.AllowDrag = true;
            this.parHMIPasswordOnOff.AllowModifyingValueText = false;
            this.parHMIPasswordOnOff.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.parHMIPasswordOnOff.BackColor = System.Drawing.Color.White;
            this.parHMIPasswordOnOff.ButtonFont = null;
            this.parHMIPasswordOnOff.ButtonForeColor = System.Drawing.Color.Empty;
            this.parHMIPasswordOnOff.ButtonTextOverride = null;
            this.parHMIPasswordOnOff.ComboboxOptionsEnum = null;
            this.parHMIPasswordOnOff.ComponentWidthOffsetOverride = 0;
            ranges24.Maximum = 0D;
            ranges24.Minimum = 0D;
            this.parHMIPasswordOnOff.CurrentValueRange = ranges24;
            this.parHMIPasswordOnOff.DisableWriteRetries = false;
            this.parHMIPasswordOnOff.Dock = System.Windows.Forms.DockStyle.Top;
            this.parHMIPasswordOnOff.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
            this.parHMIPasswordOnOff.Enabled = false;
            this.parHMIPasswordOnOff.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.parHMIPasswordOnOff.LabelWidthOffsetOverride = 109;
            this.parHMIPasswordOnOff.Location = new System.Drawing.Point(3, 156);
            this.parHMIPasswordOnOff.Margin = new System.Windows.Forms.Padding(5);
            this.parHMIPasswordOnOff.MinimumSize = new System.Drawing.Size(233, 23);
            this.parHMIPasswordOnOff.Name = "parHMIPasswordOnOff";
            this.parHMIPasswordOnOff.ParameterBinding = null;
            this.parHMIPasswordOnOff.ParameterFormatSpecifier = null;
            this.parHMIPasswordOnOff.PickValueFunction = null;
            this.parHMIPasswordOnOff.Size = new System.Drawing.Size(482, 37);
            this.parHMIPasswordOnOff.TabIndex = 25;
            this.parHMIPasswordOnOff.TextBoxFontOverride = null;
            this.parHMIPasswordOnOff.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.parHMIPasswordOnOff.TextBoxMaxLength = 0;
            this.parHMIPasswordOnOff.ToolTipText = null;
            this.parHMIPasswordOnOff.TrackbarMaximum = 10F;
            this.parHMIPasswordOnOff.TrackbarMinimum = 0F;
            this.parHMIPasswordOnOff.TrackbarStepPrecision = 1F;
            userPermission20.UserPermissions = RalvoLix.UserManagement.Permissions.SERVICE_READWRITE;
            ranges25.Maximum = 0D;
            ranges25.Minimum = 0D;
            userPermission20.UserRange = ranges25;
            userPermission20.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            this.parHMIPasswordOnOff.UserPermissionsList.Add(userPermission20);
            this.parHMIPasswordOnOff.ValueName = "Password:";
            this.parHMIPasswordOnOff.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.parHMIPasswordOnOff.ValueText = "";
            this.parHMIPasswordOnOff.ValueUnit = "";
            // 
            // valHMILayoutMode
            // 
            this.valHMILayoutMode.AllowDrag = true;
            this.valHMILayoutMode.AllowModifyingValueText = false;
            this.valHMILayoutMode.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valHMILayoutMode.BackColor = System.Drawing.Color.White;
            this.valHMILayoutMode.ButtonFont = null;
            this.valHMILayoutMode.ButtonForeColor = System.Drawing.Color.Empty;
            this.valHMILayoutMode.ButtonTextOverride = null;
            this.valHMILayoutMode.ComboboxOptionsEnum = null;
            this.valHMILayoutMode.ComponentWidthOffsetOverride = 0;
            ranges26.Maximum = 0D;
            ranges26.Minimum = 0D;
            this.valHMILayoutMode.CurrentValueRange = ranges26;
            this.valHMILayoutMode.DisableWriteRetries = false;
            this.valHMILayoutMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.valHMILayoutMode.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
            this.valHMILayoutMode.Enabled = false;
            this.valHMILayoutMode.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valHMILayoutMode.LabelWidthOffsetOverride = 109;
            this.valHMILayoutMode.Location = new System.Drawing.Point(3, 119);
            this.valHMILayoutMode.Margin = new System.Windows.Forms.Padding(5);
            this.valHMILayoutMode.MinimumSize = new System.Drawing.Size(233, 23);
            this.valHMILayoutMode.Name = "valHMILayoutMode";
            this.valHMILayoutMode.ParameterBinding = null;
            this.valHMILayoutMode.ParameterFormatSpecifier = null;
            this.valHMILayoutMode.PickValueFunction = null;
            this.valHMILayoutMode.Size = new System.Drawing.Size(482, 37);
            this.valHMILayoutMode.TabIndex = 24;
            this.valHMILayoutMode.TextBoxFontOverride = null;
            this.valHMILayoutMode.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valHMILayoutMode.TextBoxMaxLength = 0;
            this.valHMILayoutMode.ToolTipText = null;
            this.valHMILayoutMode.TrackbarMaximum = 10F;
            this.valHMILayoutMode.TrackbarMinimum = 0F;
            this.valHMILayoutMode.TrackbarStepPrecision = 1F;
            userPermission21.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges27.Maximum = 0D;
            ranges27.Minimum = 0D;
            userPermission21.UserRange = ranges27;
            userPermission21.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            this.valHMILayoutMode.UserPermissionsList.Add(userPermission21);
            this.valHMILayoutMode.ValueName = "Layout mode:";
            this.valHMILayoutMode.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valHMILayoutMode.ValueText = "";
            this.valHMILayoutMode.ValueUnit = "";
            // 
            // valHMISupportFactor
            // 
            this.valHMISupportFactor.AllowDrag = true;
            this.valHMISupportFactor.AllowModifyingValueText = false;
            this.valHMISupportFactor.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valHMISupportFactor.BackColor = System.Drawing.Color.White;
            this.valHMISupportFactor.ButtonFont = null;
            this.valHMISupportFactor.ButtonForeColor = System.Drawing.Color.Empty;
            this.valHMISupportFactor.ButtonTextOverride = null;
            this.valHMISupportFactor.ComboboxOptionsEnum = null;
            this.valHMISupportFactor.ComponentWidthOffsetOverride = 0;
            ranges28.Maximum = 0D;
            ranges28.Minimum = 0D;
            this.valHMISupportFactor.CurrentValueRange = ranges28;
            this.valHMISupportFactor.DisableWriteRetries = false;
            this.valHMISupportFactor.Dock = System.Windows.Forms.DockStyle.Top;
            this.valHMISupportFactor.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valHMISupportFactor.Enabled = false;
            this.valHMISupportFactor.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valHMISupportFactor.LabelWidthOffsetOverride = 109;
            this.valHMISupportFactor.Location = new System.Drawing.Point(3, 93);
            this.valHMISupportFactor.Margin = new System.Windows.Forms.Padding(5);
            this.valHMISupportFactor.MinimumSize = new System.Drawing.Size(233, 23);
            this.valHMISupportFactor.Name = "valHMISupportFactor";
            this.valHMISupportFactor.ParameterBinding = null;
            this.valHMISupportFactor.ParameterFormatSpecifier = null;
            this.valHMISupportFactor.PickValueFunction = null;
            this.valHMISupportFactor.Size = new System.Drawing.Size(482, 26);
            this.valHMISupportFactor.TabIndex = 11;
            this.valHMISupportFactor.TextBoxFontOverride = null;
            this.valHMISupportFactor.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valHMISupportFactor.TextBoxMaxLength = 0;
            this.valHMISupportFactor.ToolTipText = null;
            this.valHMISupportFactor.TrackbarMaximum = 10F;
            this.valHMISupportFactor.TrackbarMinimum = 0F;
            this.valHMISupportFactor.TrackbarStepPrecision = 1F;
            userPermission22.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            userPermission22.UserRange = ranges28;
            userPermission22.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            userPermission23.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READ;
            ranges29.Maximum = 0D;
            ranges29.Minimum = 0D;
            userPermission23.UserRange = ranges29;
            userPermission23.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            this.valHMISupportFactor.UserPermissionsList.Add(userPermission22);
            this.valHMISupportFactor.UserPermissionsList.Add(userPermission23);
            this.valHMISupportFactor.ValueName = "Support Factor:";
            this.valHMISupportFactor.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valHMISupportFactor.ValueText = "";
            this.valHMISupportFactor.ValueUnit = "";
            // 
            // valHMISupportMode
            // 
            this.valHMISupportMode.AllowDrag = true;
            this.valHMISupportMode.AllowModifyingValueText = false;
            this.valHMISupportMode.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valHMISupportMode.BackColor = System.Drawing.Color.White;
            this.valHMISupportMode.ButtonFont = null;
            this.valHMISupportMode.ButtonForeColor = System.Drawing.Color.Empty;
            this.valHMISupportMode.ButtonTextOverride = null;
            this.valHMISupportMode.ComboboxOptionsEnum = null;
            this.valHMISupportMode.ComponentWidthOffsetOverride = 0;
            ranges30.Maximum = 0D;
            ranges30.Minimum = 0D;
            this.valHMISupportMode.CurrentValueRange = ranges30;
            this.valHMISupportMode.DisableWriteRetries = false;
            this.valHMISupportMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.valHMISupportMode.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valHMISupportMode.Enabled = false;
            this.valHMISupportMode.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valHMISupportMode.LabelWidthOffsetOverride = 109;
            this.valHMISupportMode.Location = new System.Drawing.Point(3, 67);
            this.valHMISupportMode.Margin = new System.Windows.Forms.Padding(5);
            this.valHMISupportMode.MinimumSize = new System.Drawing.Size(233, 23);
            this.valHMISupportMode.Name = "valHMISupportMode";
            this.valHMISupportMode.ParameterBinding = null;
            this.valHMISupportMode.ParameterFormatSpecifier = null;
            this.valHMISupportMode.PickValueFunction = null;
            this.valHMISupportMode.Size = new System.Drawing.Size(482, 26);
            this.valHMISupportMode.TabIndex = 10;
            this.valHMISupportMode.TextBoxFontOverride = null;
            this.valHMISupportMode.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valHMISupportMode.TextBoxMaxLength = 0;
            this.valHMISupportMode.ToolTipText = null;
            this.valHMISupportMode.TrackbarMaximum = 10F;
            this.valHMISupportMode.TrackbarMinimum = 0F;
            this.valHMISupportMode.TrackbarStepPrecision = 1F;
            this.valHMISupportMode.ValueName = "Support Mode:";
            this.valHMISupportMode.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valHMISupportMode.ValueText = "";
            this.valHMISupportMode.ValueUnit = "";
            // 
            // valHMIDistanceUnit
            // 
            this.valHMIDistanceUnit.AllowDrag = true;
            this.valHMIDistanceUnit.AllowModifyingValueText = false;
            this.valHMIDistanceUnit.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valHMIDistanceUnit.BackColor = System.Drawing.Color.White;
            this.valHMIDistanceUnit.ButtonFont = null;
            this.valHMIDistanceUnit.ButtonForeColor = System.Drawing.Color.Empty;
            this.valHMIDistanceUnit.ButtonTextOverride = null;
            this.valHMIDistanceUnit.ComboboxOptionsEnum = null;
            this.valHMIDistanceUnit.ComponentWidthOffsetOverride = 0;
            ranges31.Maximum = 0D;
            ranges31.Minimum = 0D;
            this.valHMIDistanceUnit.CurrentValueRange = ranges31;
            this.valHMIDistanceUnit.DisableWriteRetries = false;
            this.valHMIDistanceUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.valHMIDistanceUnit.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
            this.valHMIDistanceUnit.Enabled = false;
            this.valHMIDistanceUnit.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valHMIDistanceUnit.LabelWidthOffsetOverride = 109;
            this.valHMIDistanceUnit.Location = new System.Drawing.Point(3, 30);
            this.valHMIDistanceUnit.Margin = new System.Windows.Forms.Padding(5);
            this.valHMIDistanceUnit.MinimumSize = new System.Drawing.Size(233, 23);
            this.valHMIDistanceUnit.Name = "valHMIDistanceUnit";
            this.valHMIDistanceUnit.ParameterBinding = null;
            this.valHMIDistanceUnit.ParameterFormatSpecifier = null;
            this.valHMIDistanceUnit.PickValueFunction = null;
            this.valHMIDistanceUnit.Size = new System.Drawing.Size(482, 37);
            this.valHMIDistanceUnit.TabIndex = 22;
            this.valHMIDistanceUnit.TextBoxFontOverride = null;
            this.valHMIDistanceUnit.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valHMIDistanceUnit.TextBoxMaxLength = 0;
            this.valHMIDistanceUnit.ToolTipText = null;
            this.valHMIDistanceUnit.TrackbarMaximum = 10F;
            this.valHMIDistanceUnit.TrackbarMinimum = 0F;
            this.valHMIDistanceUnit.TrackbarStepPrecision = 1F;
            userPermission24.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            ranges32.Maximum = 0D;
            ranges32.Minimum = 0D;
            userPermission24.UserRange = ranges32;
            userPermission24.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission25.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            userPermission25.UserRange = ranges31;
            userPermission25.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valHMIDistanceUnit.UserPermissionsList.Add(userPermission24);
            this.valHMIDistanceUnit.UserPermissionsList.Add(userPermission25);
            this.valHMIDistanceUnit.ValueName = "Distance unit:";
            this.valHMIDistanceUnit.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valHMIDistanceUnit.ValueText = "";
            this.valHMIDistanceUnit.ValueUnit = "";
            // 
            // grpMotorController
            // 
            this.grpMotorController.Location = new System.Drawing.Point(0, 0);
            this.grpMotorController.Name = "grpMotorController";
            this.grpMotorController.Size = new System.Drawing.Size(200, 100);
            this.grpMotorController.TabIndex = 0;
            this.grpMotorController.TabStop = false;
            // 
            // valHMIDisplayType
            // 
            this.valHMIDisplayType.AllowDrag = true;
            this.valHMIDisplayType.AllowModifyingValueText = false;
            this.valHMIDisplayType.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valHMIDisplayType.BackColor = System.Drawing.Color.White;
            this.valHMIDisplayType.ButtonFont = null;
            this.valHMIDisplayType.ButtonForeColor = System.Drawing.Color.Empty;
            this.valHMIDisplayType.ButtonTextOverride = null;
            this.valHMIDisplayType.ComboboxOptionsEnum = null;
            this.valHMIDisplayType.ComponentWidthOffsetOverride = 0;
            ranges33.Maximum = 0D;
            ranges33.Minimum = 0D;
            this.valHMIDisplayType.CurrentValueRange = ranges33;
            this.valHMIDisplayType.DisableWriteRetries = false;
            this.valHMIDisplayType.Dock = System.Windows.Forms.DockStyle.Top;
            this.valHMIDisplayType.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valHMIDisplayType.Enabled = false;
            this.valHMIDisplayType.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valHMIDisplayType.LabelWidthOffsetOverride = 100;
            this.valHMIDisplayType.Location = new System.Drawing.Point(3, 47);
            this.valHMIDisplayType.Margin = new System.Windows.Forms.Padding(5);
            this.valHMIDisplayType.MinimumSize = new System.Drawing.Size(233, 23);
            this.valHMIDisplayType.Name = "valHMIDisplayType";
            this.valHMIDisplayType.ParameterBinding = null;
            this.valHMIDisplayType.ParameterFormatSpecifier = null;
            this.valHMIDisplayType.PickValueFunction = null;
            this.valHMIDisplayType.Size = new System.Drawing.Size(453, 26);
            this.valHMIDisplayType.TabIndex = 25;
            this.valHMIDisplayType.TextBoxFontOverride = null;
            this.valHMIDisplayType.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valHMIDisplayType.TextBoxMaxLength = 0;
            this.valHMIDisplayType.ToolTipText = null;
            this.valHMIDisplayType.TrackbarMaximum = 10F;
            this.valHMIDisplayType.TrackbarMinimum = 0F;
            this.valHMIDisplayType.TrackbarStepPrecision = 1F;
            this.valHMIDisplayType.ValueName = "Display Type:";
            this.valHMIDisplayType.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valHMIDisplayType.ValueText = "";
            this.valHMIDisplayType.ValueUnit = "";
            // 
            // valUserInterfaceStatus
            // 
            this.valUserInterfaceStatus.AllowDrag = true;
            this.valUserInterfaceStatus.AllowModifyingValueText = false;
            this.valUserInterfaceStatus.AppearanceType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.APPEARANCE_TYPE.SINGLE_LINE;
            this.valUserInterfaceStatus.BackColor = System.Drawing.Color.White;
            this.valUserInterfaceStatus.ButtonFont = null;
            this.valUserInterfaceStatus.ButtonForeColor = System.Drawing.Color.Empty;
            this.valUserInterfaceStatus.ButtonTextOverride = null;
            this.valUserInterfaceStatus.ComboboxOptionsEnum = null;
            this.valUserInterfaceStatus.ComponentWidthOffsetOverride = 0;
            ranges34.Maximum = 0D;
            ranges34.Minimum = 0D;
            this.valUserInterfaceStatus.CurrentValueRange = ranges34;
            this.valUserInterfaceStatus.DisableWriteRetries = false;
            this.valUserInterfaceStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.valUserInterfaceStatus.EditType = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
            this.valUserInterfaceStatus.Enabled = false;
            this.valUserInterfaceStatus.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valUserInterfaceStatus.LabelWidthOffsetOverride = 100;
            this.valUserInterfaceStatus.Location = new System.Drawing.Point(3, 21);
            this.valUserInterfaceStatus.Margin = new System.Windows.Forms.Padding(5);
            this.valUserInterfaceStatus.MinimumSize = new System.Drawing.Size(233, 23);
            this.valUserInterfaceStatus.Name = "valUserInterfaceStatus";
            this.valUserInterfaceStatus.ParameterBinding = null;
            this.valUserInterfaceStatus.ParameterFormatSpecifier = null;
            this.valUserInterfaceStatus.PickValueFunction = null;
            this.valUserInterfaceStatus.Size = new System.Drawing.Size(453, 26);
            this.valUserInterfaceStatus.TabIndex = 4;
            this.valUserInterfaceStatus.TextBoxFontOverride = null;
            this.valUserInterfaceStatus.TextBoxForeColorOverride = System.Drawing.Color.Empty;
            this.valUserInterfaceStatus.TextBoxMaxLength = 0;
            this.valUserInterfaceStatus.ToolTipText = null;
            this.valUserInterfaceStatus.TrackbarMaximum = 10F;
            this.valUserInterfaceStatus.TrackbarMinimum = 0F;
            this.valUserInterfaceStatus.TrackbarStepPrecision = 1F;
            userPermission26.UserPermissions = RalvoLix.UserManagement.Permissions.NO_READ_NO_WRITE;
            ranges35.Maximum = 0D;
            ranges35.Minimum = 0D;
            userPermission26.UserRange = ranges35;
            userPermission26.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.DEALER;
            userPermission27.UserPermissions = RalvoLix.UserManagement.Permissions.OPERATIONAL_READWRITE;
            userPermission27.UserRange = ranges34;
            userPermission27.UserRole = RalvoLix.UserManagement.UserManager.UserRoles.EMPLOYEE;
            this.valUserInterfaceStatus.UserPermissionsList.Add(userPermission26);
            this.valUserInterfaceStatus.UserPermissionsList.Add(userPermission27);
            this.valUserInterfaceStatus.ValueName = "Status:";
            this.valUserInterfaceStatus.ValueStatus = Selravo.ParameterInterface.GUI.Controls.ParameterEditControl.VALUESTATUS.OK;
            this.valUserInterfaceStatus.ValueText = "";
            this.valUserInterfaceStatus.ValueUnit = "";
            // 
            // grpUserInterfaceDeviceInfo
            // 
            this.grpUserInterfaceDeviceInfo.AutoSize = true;
            this.grpUserInterfaceDeviceInfo.Controls.Add(this.valUserInterfaceSoftwareVersion);
            this.grpUserInterfaceDeviceInfo.Controls.Add(this.valUserInterfaceHardwareRevision);
            this.grpUserInterfaceDeviceInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpUserInterfaceDeviceInfo.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpUserInterfaceDeviceInfo.Location = new System.Drawing.Point(3, 227);
            this.grpUserInterfaceDeviceInfo.Name = "grpUserInterfaceDeviceInfo";
            this.grpUserInterfaceDeviceInfo.Size = new System.Drawing.Size(459, 76);
            this.grpUserInterfaceDeviceInfo.TabIndex = 18;
            this.grpUserInterfaceDeviceInfo.TabStop = false;
            this.grpUserInterfaceDeviceInfo.Text = "Scherm ";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 28F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1882, 854);
            this.ContextMenuStrip = this.windowContextMenu;
            this.Controls.Add(this.lblContactInfo);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.picLogoBanner);
            this.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(1000, 600);
            this.Name = "frmMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dealertool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.grpImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSystemOverview)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.splitContainerLeft.Panel1.ResumeLayout(false);
            this.splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).EndInit();
            this.splitContainerLeft.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabSystemOverview.ResumeLayout(false);
            this.tabSystemOverview.PerformLayout();
            this.grpOverviewButtons.ResumeLayout(false);
            this.grpMotorControllerProperties.ResumeLayout(false);
            this.grpMotorControllerProperties.PerformLayout();
            this.grpMotorControllerDeviceInfo.ResumeLayout(false);
            this.grpOverviewGeneric.ResumeLayout(false);
            this.grpAdvise.ResumeLayout(false);
            this.grpAdvise.PerformLayout();
            this.grpUserInterfaceDeviceStatus.ResumeLayout(false);
            this.windowContextMenu.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogoBanner)).EndInit();
            this.grpUserInterfaceDisplay.ResumeLayout(false);
            this.pnlSupportLevelRecording.ResumeLayout(false);
            this.grpUserInterfaceDeviceInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
