namespace RalvoLix.Controls.SerialDebugConsole
{
    partial class SerialDebugConsole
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.debugChannelTabMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addCommandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addChannelSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.moveTabLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveTabRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveChannelSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.addChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabDebugChannels = new System.Windows.Forms.TabControl();
            this.toolTipController = new System.Windows.Forms.ToolTip(this.components);
            this.debugCommandButtonContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dbgCmdBtnEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dbgCmdBtnDuplicateCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.moveLeftMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveRightToolstripMenuitem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveCommandToChanneltoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.debugChannelTabMenu.SuspendLayout();
            this.debugCommandButtonContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.splitContainer.ContextMenuStrip = this.debugChannelTabMenu;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.splitContainer.Panel2.Controls.Add(this.tabDebugChannels);
            this.splitContainer.Size = new System.Drawing.Size(485, 312);
            this.splitContainer.SplitterDistance = 216;
            this.splitContainer.TabIndex = 54;
            // 
            // debugChannelTabMenu
            // 
            this.debugChannelTabMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCommandToolStripMenuItem,
            this.addChannelSeparator,
            this.moveTabLeftToolStripMenuItem,
            this.moveTabRightToolStripMenuItem,
            this.moveChannelSeparator,
            this.addChannelToolStripMenuItem,
            this.editChannelToolStripMenuItem,
            this.removeChannelToolStripMenuItem});
            this.debugChannelTabMenu.Name = "debugCommandButtonAreaContextMenu";
            this.debugChannelTabMenu.Size = new System.Drawing.Size(210, 148);
            this.debugChannelTabMenu.Opening += new System.ComponentModel.CancelEventHandler(this.debugChannelTabMenu_Opening);
            // 
            // addCommandToolStripMenuItem
            // 
            this.addCommandToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addCommandToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.add;
            this.addCommandToolStripMenuItem.Name = "addCommandToolStripMenuItem";
            this.addCommandToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.addCommandToolStripMenuItem.Text = "Add channel command...";
            this.addCommandToolStripMenuItem.Click += new System.EventHandler(this.addCommandToolStripMenuItem_Click);
            // 
            // addChannelSeparator
            // 
            this.addChannelSeparator.Name = "addChannelSeparator";
            this.addChannelSeparator.Size = new System.Drawing.Size(206, 6);
            // 
            // moveTabLeftToolStripMenuItem
            // 
            this.moveTabLeftToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.arrow_left;
            this.moveTabLeftToolStripMenuItem.Name = "moveTabLeftToolStripMenuItem";
            this.moveTabLeftToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.moveTabLeftToolStripMenuItem.Text = "Move channel tab left";
            this.moveTabLeftToolStripMenuItem.Click += new System.EventHandler(this.moveTabLeftToolStripMenuItem_Click);
            // 
            // moveTabRightToolStripMenuItem
            // 
            this.moveTabRightToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.arrow_right;
            this.moveTabRightToolStripMenuItem.Name = "moveTabRightToolStripMenuItem";
            this.moveTabRightToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.moveTabRightToolStripMenuItem.Text = "Move channel tab right";
            this.moveTabRightToolStripMenuItem.Click += new System.EventHandler(this.moveTabRightToolStripMenuItem_Click);
            // 
            // moveChannelSeparator
            // 
            this.moveChannelSeparator.Name = "moveChannelSeparator";
            this.moveChannelSeparator.Size = new System.Drawing.Size(206, 6);
            // 
            // addChannelToolStripMenuItem
            // 
            this.addChannelToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addChannelToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.add;
            this.addChannelToolStripMenuItem.Name = "addChannelToolStripMenuItem";
            this.addChannelToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.addChannelToolStripMenuItem.Text = "Add channel...";
            this.addChannelToolStripMenuItem.Click += new System.EventHandler(this.addChannelToolStripMenuItem_Click);
            // 
            // editChannelToolStripMenuItem
            // 
            this.editChannelToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.edit;
            this.editChannelToolStripMenuItem.Name = "editChannelToolStripMenuItem";
            this.editChannelToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.editChannelToolStripMenuItem.Text = "Edit channel";
            this.editChannelToolStripMenuItem.Click += new System.EventHandler(this.editChannelToolStripMenuItem_Click);
            // 
            // removeChannelToolStripMenuItem
            // 
            this.removeChannelToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.delete;
            this.removeChannelToolStripMenuItem.Name = "removeChannelToolStripMenuItem";
            this.removeChannelToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.removeChannelToolStripMenuItem.Text = "Remove channel";
            this.removeChannelToolStripMenuItem.Click += new System.EventHandler(this.removeChannelToolStripMenuItem_Click);
            // 
            // tabDebugChannels
            // 
            this.tabDebugChannels.ContextMenuStrip = this.debugChannelTabMenu;
            this.tabDebugChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDebugChannels.Location = new System.Drawing.Point(0, 0);
            this.tabDebugChannels.Name = "tabDebugChannels";
            this.tabDebugChannels.SelectedIndex = 0;
            this.tabDebugChannels.Size = new System.Drawing.Size(485, 92);
            this.tabDebugChannels.TabIndex = 0;
            // 
            // debugCommandButtonContextMenu
            // 
            this.debugCommandButtonContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dbgCmdBtnEditMenuItem,
            this.toolStripSeparator5,
            this.moveLeftMenuItem,
            this.moveRightToolstripMenuitem,
            this.toolStripSeparator1,
            this.dbgCmdBtnDuplicateCommand,
            this.moveCommandToChanneltoolStripMenuItem,
            this.toolStripSeparator7,
            this.deleteToolStripMenuItem});
            this.debugCommandButtonContextMenu.Name = "debugButtonContextMenu";
            this.debugCommandButtonContextMenu.Size = new System.Drawing.Size(181, 176);
            this.debugCommandButtonContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.debugCommandButtonContextMenu_Opening);
            // 
            // dbgCmdBtnEditMenuItem
            // 
            this.dbgCmdBtnEditMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.dbgCmdBtnEditMenuItem.Image = global::RalvoLix.Properties.Resources.edit;
            this.dbgCmdBtnEditMenuItem.Name = "dbgCmdBtnEditMenuItem";
            this.dbgCmdBtnEditMenuItem.Size = new System.Drawing.Size(180, 22);
            this.dbgCmdBtnEditMenuItem.Text = "Edit";
            this.dbgCmdBtnEditMenuItem.Click += new System.EventHandler(this.dbgCmdBtnEditMenuItem_Click);
            // 
            // dbgCmdBtnDuplicateCommand
            // 
            this.dbgCmdBtnDuplicateCommand.Image = global::RalvoLix.Properties.Resources.copy;
            this.dbgCmdBtnDuplicateCommand.Name = "dbgCmdBtnDuplicateCommand";
            this.dbgCmdBtnDuplicateCommand.Size = new System.Drawing.Size(180, 22);
            this.dbgCmdBtnDuplicateCommand.Text = "Duplicate";
            this.dbgCmdBtnDuplicateCommand.Click += new System.EventHandler(this.dbgCmdBtnDuplicateCommand_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(177, 6);
            // 
            // moveLeftMenuItem
            // 
            this.moveLeftMenuItem.Image = global::RalvoLix.Properties.Resources.arrow_left;
            this.moveLeftMenuItem.Name = "moveLeftMenuItem";
            this.moveLeftMenuItem.Size = new System.Drawing.Size(180, 22);
            this.moveLeftMenuItem.Text = "Move left";
            this.moveLeftMenuItem.Click += new System.EventHandler(this.moveLeftMenuItem_Click);
            // 
            // moveRightToolstripMenuitem
            // 
            this.moveRightToolstripMenuitem.Image = global::RalvoLix.Properties.Resources.arrow_right;
            this.moveRightToolstripMenuitem.Name = "moveRightToolstripMenuitem";
            this.moveRightToolstripMenuitem.Size = new System.Drawing.Size(180, 22);
            this.moveRightToolstripMenuitem.Text = "Move right";
            this.moveRightToolstripMenuitem.Click += new System.EventHandler(this.moveRightToolstripMenuitem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(177, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::RalvoLix.Properties.Resources.cancel;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // moveCommandToChanneltoolStripMenuItem
            // 
            this.moveCommandToChanneltoolStripMenuItem.Name = "moveCommandToChanneltoolStripMenuItem";
            this.moveCommandToChanneltoolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.moveCommandToChanneltoolStripMenuItem.Text = "Move to channel";
            // 
            // SerialDebugConsole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SerialDebugConsole";
            this.Size = new System.Drawing.Size(485, 312);
            this.Controls.SetChildIndex(this.splitContainer, 0);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.debugChannelTabMenu.ResumeLayout(false);
            this.debugCommandButtonContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TabControl tabDebugChannels;
        private System.Windows.Forms.ToolTip toolTipController;
        private System.Windows.Forms.ContextMenuStrip debugChannelTabMenu;
        private System.Windows.Forms.ToolStripMenuItem addCommandToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator addChannelSeparator;
        private System.Windows.Forms.ToolStripMenuItem moveTabLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveTabRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator moveChannelSeparator;
        private System.Windows.Forms.ContextMenuStrip debugCommandButtonContextMenu;
        private System.Windows.Forms.ToolStripMenuItem dbgCmdBtnEditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dbgCmdBtnDuplicateCommand;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem moveLeftMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveRightToolstripMenuitem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem moveCommandToChanneltoolStripMenuItem;
    }
}
