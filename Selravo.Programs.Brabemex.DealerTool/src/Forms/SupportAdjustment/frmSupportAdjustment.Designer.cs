using Selravo.Programs.Brabemex.DealerTool.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment
{
    partial class frmSupportAdjustment
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSupportAdjustment));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.zedGraphControl = new ZedGraph.ZedGraphControl();
            this.grpSupportModes = new System.Windows.Forms.GroupBox();
            this.btnRemoveSuportMode = new System.Windows.Forms.Button();
            this.pnlSupportModes = new System.Windows.Forms.Panel();
            this.btnAddSupportMode = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblSelectionInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnImportFromXML = new System.Windows.Forms.Button();
            this.btnExportToXML = new System.Windows.Forms.Button();
            this.btnLoadFromMotorController = new System.Windows.Forms.Button();
            this.btnSaveToMotorController = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.grpSupportModes.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(4, 4);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.zedGraphControl);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.grpSupportModes);
            this.splitContainer.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer.Size = new System.Drawing.Size(916, 500);
            this.splitContainer.SplitterDistance = 649;
            this.splitContainer.TabIndex = 0;
            // 
            // zedGraphControl
            // 
            this.zedGraphControl.BackColor = System.Drawing.Color.WhiteSmoke;
            this.zedGraphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl.IsShowContextMenu = false;
            this.zedGraphControl.Location = new System.Drawing.Point(0, 0);
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.ScrollGrace = 0D;
            this.zedGraphControl.ScrollMaxX = 0D;
            this.zedGraphControl.ScrollMaxY = 0D;
            this.zedGraphControl.ScrollMaxY2 = 0D;
            this.zedGraphControl.ScrollMinX = 0D;
            this.zedGraphControl.ScrollMinY = 0D;
            this.zedGraphControl.ScrollMinY2 = 0D;
            this.zedGraphControl.Size = new System.Drawing.Size(649, 500);
            this.zedGraphControl.TabIndex = 0;
            this.zedGraphControl.UseExtendedPrintDialog = true;
            // 
            // grpSupportModes
            // 
            this.grpSupportModes.Controls.Add(this.btnRemoveSuportMode);
            this.grpSupportModes.Controls.Add(this.pnlSupportModes);
            this.grpSupportModes.Controls.Add(this.btnAddSupportMode);
            this.grpSupportModes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSupportModes.Location = new System.Drawing.Point(0, 183);
            this.grpSupportModes.Name = "grpSupportModes";
            this.grpSupportModes.Size = new System.Drawing.Size(263, 317);
            this.grpSupportModes.TabIndex = 2;
            this.grpSupportModes.TabStop = false;
            this.grpSupportModes.Text = "Support Modes";
            // 
            // btnRemoveSuportMode
            // 
            this.btnRemoveSuportMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveSuportMode.BackColor = System.Drawing.Color.LightGray;
            this.btnRemoveSuportMode.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnRemoveSuportMode.FlatAppearance.BorderSize = 0;
            this.btnRemoveSuportMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemoveSuportMode.Location = new System.Drawing.Point(137, 288);
            this.btnRemoveSuportMode.Name = "btnRemoveSuportMode";
            this.btnRemoveSuportMode.Size = new System.Drawing.Size(120, 23);
            this.btnRemoveSuportMode.TabIndex = 1;
            this.btnRemoveSuportMode.Text = "Remove";
            this.btnRemoveSuportMode.UseVisualStyleBackColor = false;
            this.btnRemoveSuportMode.Click += new System.EventHandler(this.btnRemoveSuportMode_Click);
            // 
            // pnlSupportModes
            // 
            this.pnlSupportModes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSupportModes.AutoScroll = true;
            this.pnlSupportModes.Location = new System.Drawing.Point(3, 15);
            this.pnlSupportModes.Name = "pnlSupportModes";
            this.pnlSupportModes.Size = new System.Drawing.Size(254, 262);
            this.pnlSupportModes.TabIndex = 0;
            // 
            // btnAddSupportMode
            // 
            this.btnAddSupportMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddSupportMode.BackColor = System.Drawing.Color.LightGray;
            this.btnAddSupportMode.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnAddSupportMode.FlatAppearance.BorderSize = 0;
            this.btnAddSupportMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddSupportMode.Location = new System.Drawing.Point(3, 288);
            this.btnAddSupportMode.Name = "btnAddSupportMode";
            this.btnAddSupportMode.Size = new System.Drawing.Size(128, 23);
            this.btnAddSupportMode.TabIndex = 0;
            this.btnAddSupportMode.Text = "Add";
            this.btnAddSupportMode.UseVisualStyleBackColor = false;
            this.btnAddSupportMode.Click += new System.EventHandler(this.btnAddSupportMode_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblSelectionInfo);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 122);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox2.Size = new System.Drawing.Size(263, 61);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Selection Info";
            // 
            // lblSelectionInfo
            // 
            this.lblSelectionInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectionInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectionInfo.Location = new System.Drawing.Point(6, 22);
            this.lblSelectionInfo.Name = "lblSelectionInfo";
            this.lblSelectionInfo.Size = new System.Drawing.Size(251, 33);
            this.lblSelectionInfo.TabIndex = 0;
            this.lblSelectionInfo.Text = "Shift - Moves curve vertically\r\nAlt - Moves curve horizontally";
            this.lblSelectionInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnImportFromXML);
            this.groupBox1.Controls.Add(this.btnExportToXML);
            this.groupBox1.Controls.Add(this.btnLoadFromMotorController);
            this.groupBox1.Controls.Add(this.btnSaveToMotorController);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(263, 122);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Controls";
            // 
            // btnImportFromXML
            // 
            this.btnImportFromXML.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportFromXML.BackColor = System.Drawing.Color.LightGray;
            this.btnImportFromXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnImportFromXML.FlatAppearance.BorderSize = 0;
            this.btnImportFromXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportFromXML.Location = new System.Drawing.Point(137, 53);
            this.btnImportFromXML.Name = "btnImportFromXML";
            this.btnImportFromXML.Size = new System.Drawing.Size(103, 27);
            this.btnImportFromXML.TabIndex = 3;
            this.btnImportFromXML.Text = "Import .xml";
            this.btnImportFromXML.UseVisualStyleBackColor = false;
            this.btnImportFromXML.Click += new System.EventHandler(this.btnImportFromXML_Click);
            // 
            // btnExportToXML
            // 
            this.btnExportToXML.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportToXML.BackColor = System.Drawing.Color.LightGray;
            this.btnExportToXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnExportToXML.FlatAppearance.BorderSize = 0;
            this.btnExportToXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportToXML.Location = new System.Drawing.Point(23, 53);
            this.btnExportToXML.Name = "btnExportToXML";
            this.btnExportToXML.Size = new System.Drawing.Size(108, 27);
            this.btnExportToXML.TabIndex = 2;
            this.btnExportToXML.Text = "Export to .xml";
            this.btnExportToXML.UseVisualStyleBackColor = false;
            this.btnExportToXML.Click += new System.EventHandler(this.btnExportToXML_Click);
            // 
            // btnLoadFromMotorController
            // 
            this.btnLoadFromMotorController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadFromMotorController.BackColor = System.Drawing.Color.LightGray;
            this.btnLoadFromMotorController.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnLoadFromMotorController.FlatAppearance.BorderSize = 0;
            this.btnLoadFromMotorController.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoadFromMotorController.Location = new System.Drawing.Point(23, 20);
            this.btnLoadFromMotorController.Name = "btnLoadFromMotorController";
            this.btnLoadFromMotorController.Size = new System.Drawing.Size(217, 27);
            this.btnLoadFromMotorController.TabIndex = 1;
            this.btnLoadFromMotorController.Text = "Load from Motor Controller";
            this.btnLoadFromMotorController.UseVisualStyleBackColor = false;
            this.btnLoadFromMotorController.Click += new System.EventHandler(this.btnLoadFromMotorController_Click);
            // 
            // btnSaveToMotorController
            // 
            this.btnSaveToMotorController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveToMotorController.BackColor = System.Drawing.Color.LightGray;
            this.btnSaveToMotorController.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnSaveToMotorController.FlatAppearance.BorderSize = 0;
            this.btnSaveToMotorController.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveToMotorController.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveToMotorController.Location = new System.Drawing.Point(23, 86);
            this.btnSaveToMotorController.Name = "btnSaveToMotorController";
            this.btnSaveToMotorController.Size = new System.Drawing.Size(217, 27);
            this.btnSaveToMotorController.TabIndex = 0;
            this.btnSaveToMotorController.Text = "Save to Motor Controller";
            this.btnSaveToMotorController.UseVisualStyleBackColor = false;
            this.btnSaveToMotorController.Click += new System.EventHandler(this.btnSaveToMotorController_Click);
            // 
            // frmSupportAdjustment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(924, 508);
            this.Controls.Add(this.splitContainer);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmSupportAdjustment";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Support Adjustment";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSupportAdjustment_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSupportAdjustment_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSupportAdjustment_KeyUp);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.grpSupportModes.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer splitContainer;
        private ZedGraphControl zedGraphControl;
        private GroupBox groupBox1;
        private Button btnImportFromXML;
        private Button btnExportToXML;
        private Button btnLoadFromMotorController;
        private Button btnSaveToMotorController;
        private GroupBox groupBox2;
        private Label lblSelectionInfo;
        private GroupBox grpSupportModes;
        private Button btnAddSupportMode;
        private Button btnRemoveSuportMode;
        private Panel pnlSupportModes;
    }
}
