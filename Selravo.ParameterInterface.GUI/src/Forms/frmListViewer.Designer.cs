namespace Selravo.ParameterInterface.GUI.Forms
{
    partial class frmListViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListViewer));
            this.lblStatusText = new System.Windows.Forms.Label();
            this.formContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAbortListReading = new System.Windows.Forms.ToolStripMenuItem();
            this.loadNewEntriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadFullListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorEraseOrRefresh = new System.Windows.Forms.ToolStripSeparator();
            this.eraseOnDeviceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshOnDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorAdvanced = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuExportToCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuShowIndexAndStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.prgLoadingStatusBar = new System.Windows.Forms.ProgressBar();
            this.listViewDataGrid = new RalvoLix.Controls.ModernDataGridView();
            this.lblUserInstruction = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.picLoadingSpinner = new System.Windows.Forms.PictureBox();
            this.btnMenu = new System.Windows.Forms.Button();
            this.statisticsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.formContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewDataGrid)).BeginInit();
            this.pnlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatusText
            // 
            this.lblStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusText.ContextMenuStrip = this.formContextMenu;
            this.lblStatusText.Location = new System.Drawing.Point(174, 4);
            this.lblStatusText.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(262, 16);
            this.lblStatusText.TabIndex = 1;
            this.lblStatusText.Text = "Loading list data...  (0/25)";
            this.lblStatusText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // formContextMenu
            // 
            this.formContextMenu.BackColor = System.Drawing.Color.White;
            this.formContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAbortListReading,
            this.loadNewEntriesToolStripMenuItem,
            this.reloadFullListToolStripMenuItem,
            this.toolStripSeparatorEraseOrRefresh,
            this.eraseOnDeviceListToolStripMenuItem,
            this.refreshOnDeviceToolStripMenuItem,
            this.toolStripSeparatorAdvanced,
            this.toolStripMenuExportToCSV,
            this.toolStripMenuShowIndexAndStatus});
            this.formContextMenu.Name = "contextMenuStrip1";
            this.formContextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.formContextMenu.Size = new System.Drawing.Size(223, 170);
            this.formContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.formContextMenu_Opening);
            // 
            // toolStripMenuItemAbortListReading
            // 
            this.toolStripMenuItemAbortListReading.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripMenuItemAbortListReading.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.close_octagon_outline;
            this.toolStripMenuItemAbortListReading.Name = "toolStripMenuItemAbortListReading";
            this.toolStripMenuItemAbortListReading.Size = new System.Drawing.Size(222, 22);
            this.toolStripMenuItemAbortListReading.Text = "Abort reading";
            this.toolStripMenuItemAbortListReading.Visible = false;
            this.toolStripMenuItemAbortListReading.Click += new System.EventHandler(this.toolStripMenuItemAbortListReading_Click);
            // 
            // loadNewEntriesToolStripMenuItem
            // 
            this.loadNewEntriesToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.plus;
            this.loadNewEntriesToolStripMenuItem.Name = "loadNewEntriesToolStripMenuItem";
            this.loadNewEntriesToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.loadNewEntriesToolStripMenuItem.Text = "Load new entries";
            this.loadNewEntriesToolStripMenuItem.Click += new System.EventHandler(this.loadNewEntriesToolStripMenuItem_Click);
            // 
            // reloadFullListToolStripMenuItem
            // 
            this.reloadFullListToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.reload;
            this.reloadFullListToolStripMenuItem.Name = "reloadFullListToolStripMenuItem";
            this.reloadFullListToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.reloadFullListToolStripMenuItem.Text = "Reload full log";
            this.reloadFullListToolStripMenuItem.Click += new System.EventHandler(this.reloadFullListToolStripMenuItem_Click);
            // 
            // toolStripSeparatorEraseOrRefresh
            // 
            this.toolStripSeparatorEraseOrRefresh.Name = "toolStripSeparatorEraseOrRefresh";
            this.toolStripSeparatorEraseOrRefresh.Size = new System.Drawing.Size(219, 6);
            // 
            // eraseOnDeviceListToolStripMenuItem
            // 
            this.eraseOnDeviceListToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.eraser;
            this.eraseOnDeviceListToolStripMenuItem.Name = "eraseOnDeviceListToolStripMenuItem";
            this.eraseOnDeviceListToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.eraseOnDeviceListToolStripMenuItem.Text = "Erase on device";
            this.eraseOnDeviceListToolStripMenuItem.Click += new System.EventHandler(this.eraseOnDeviceListToolStripMenuItem_Click);
            // 
            // refreshOnDeviceToolStripMenuItem
            // 
            this.refreshOnDeviceToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.database_refresh;
            this.refreshOnDeviceToolStripMenuItem.Name = "refreshOnDeviceToolStripMenuItem";
            this.refreshOnDeviceToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.refreshOnDeviceToolStripMenuItem.Text = "Refresh on device";
            // 
            // toolStripSeparatorAdvanced
            // 
            this.toolStripSeparatorAdvanced.Name = "toolStripSeparatorAdvanced";
            this.toolStripSeparatorAdvanced.Size = new System.Drawing.Size(219, 6);
            // 
            // toolStripMenuExportToCSV
            // 
            this.toolStripMenuExportToCSV.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.file_export_outline;
            this.toolStripMenuExportToCSV.Name = "toolStripMenuExportToCSV";
            this.toolStripMenuExportToCSV.Size = new System.Drawing.Size(222, 22);
            this.toolStripMenuExportToCSV.Text = "Export to .csv file...";
            this.toolStripMenuExportToCSV.Click += new System.EventHandler(this.toolStripMenuExportToCSV_Click);
            // 
            // toolStripMenuShowIndexAndStatus
            // 
            this.toolStripMenuShowIndexAndStatus.CheckOnClick = true;
            this.toolStripMenuShowIndexAndStatus.Name = "toolStripMenuShowIndexAndStatus";
            this.toolStripMenuShowIndexAndStatus.Size = new System.Drawing.Size(222, 22);
            this.toolStripMenuShowIndexAndStatus.Text = "Show entry index and status";
            this.toolStripMenuShowIndexAndStatus.Click += new System.EventHandler(this.toolStripMenuShowIndexAndStatus_Click);
            // 
            // prgLoadingStatusBar
            // 
            this.prgLoadingStatusBar.ContextMenuStrip = this.formContextMenu;
            this.prgLoadingStatusBar.Location = new System.Drawing.Point(22, 4);
            this.prgLoadingStatusBar.Name = "prgLoadingStatusBar";
            this.prgLoadingStatusBar.Size = new System.Drawing.Size(150, 16);
            this.prgLoadingStatusBar.TabIndex = 2;
            // 
            // listViewDataGrid
            // 
            this.listViewDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewDataGrid.ContextMenuStrip = this.formContextMenu;
            this.listViewDataGrid.Location = new System.Drawing.Point(4, 4);
            this.listViewDataGrid.Name = "listViewDataGrid";
            this.listViewDataGrid.Size = new System.Drawing.Size(456, 249);
            this.listViewDataGrid.TabIndex = 3;
            // 
            // lblUserInstruction
            // 
            this.lblUserInstruction.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUserInstruction.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblUserInstruction.ContextMenuStrip = this.formContextMenu;
            this.lblUserInstruction.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserInstruction.Location = new System.Drawing.Point(114, 88);
            this.lblUserInstruction.Name = "lblUserInstruction";
            this.lblUserInstruction.Size = new System.Drawing.Size(236, 58);
            this.lblUserInstruction.TabIndex = 6;
            this.lblUserInstruction.Text = "No list items are available";
            this.lblUserInstruction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblUserInstruction.Visible = false;
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStatus.ContextMenuStrip = this.formContextMenu;
            this.pnlStatus.Controls.Add(this.lblStatusText);
            this.pnlStatus.Controls.Add(this.picLoadingSpinner);
            this.pnlStatus.Controls.Add(this.prgLoadingStatusBar);
            this.pnlStatus.Location = new System.Drawing.Point(3, 255);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(436, 24);
            this.pnlStatus.TabIndex = 8;
            // 
            // picLoadingSpinner
            // 
            this.picLoadingSpinner.ContextMenuStrip = this.formContextMenu;
            this.picLoadingSpinner.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.loading_spinner_circle_small;
            this.picLoadingSpinner.Location = new System.Drawing.Point(3, 4);
            this.picLoadingSpinner.Name = "picLoadingSpinner";
            this.picLoadingSpinner.Size = new System.Drawing.Size(16, 16);
            this.picLoadingSpinner.TabIndex = 0;
            this.picLoadingSpinner.TabStop = false;
            this.picLoadingSpinner.MouseEnter += new System.EventHandler(this.showStatistics_MouseEnter);
            this.picLoadingSpinner.MouseLeave += new System.EventHandler(this.showStatistics_MouseLeave);
            // 
            // btnMenu
            // 
            this.btnMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMenu.BackColor = System.Drawing.Color.White;
            this.btnMenu.ContextMenuStrip = this.formContextMenu;
            this.btnMenu.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMenu.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.menu_dots;
            this.btnMenu.Location = new System.Drawing.Point(442, 255);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(20, 24);
            this.btnMenu.TabIndex = 5;
            this.btnMenu.UseVisualStyleBackColor = false;
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // statisticsToolTip
            // 
            this.statisticsToolTip.AutomaticDelay = 30000;
            this.statisticsToolTip.AutoPopDelay = 300000;
            this.statisticsToolTip.BackColor = System.Drawing.Color.White;
            this.statisticsToolTip.InitialDelay = 1;
            this.statisticsToolTip.ReshowDelay = 1;
            this.statisticsToolTip.ShowAlways = true;
            this.statisticsToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.statisticsToolTip.ToolTipTitle = "Statistics";
            this.statisticsToolTip.UseAnimation = false;
            this.statisticsToolTip.UseFading = false;
            // 
            // frmListViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(464, 281);
            this.ContextMenuStrip = this.formContextMenu;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.lblUserInstruction);
            this.Controls.Add(this.listViewDataGrid);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "frmListViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List Viewer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmListViewer_FormClosed);
            this.formContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewDataGrid)).EndInit();
            this.pnlStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picLoadingSpinner;
        private System.Windows.Forms.Label lblStatusText;
        private System.Windows.Forms.ProgressBar prgLoadingStatusBar;
        private RalvoLix.Controls.ModernDataGridView listViewDataGrid;
        private System.Windows.Forms.Button btnMenu;
        private System.Windows.Forms.Label lblUserInstruction;
        private System.Windows.Forms.ContextMenuStrip formContextMenu;
        private System.Windows.Forms.ToolStripMenuItem loadNewEntriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reloadFullListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorEraseOrRefresh;
        private System.Windows.Forms.ToolStripMenuItem eraseOnDeviceListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorAdvanced;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuExportToCSV;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbortListReading;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.ToolStripMenuItem refreshOnDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolTip statisticsToolTip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuShowIndexAndStatus;
    }
}
