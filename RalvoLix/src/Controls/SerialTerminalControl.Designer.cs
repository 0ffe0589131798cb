namespace RalvoLix.Controls
{
  partial class SerialTerminalControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.terminalMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.tmiLabelTerminal = new System.Windows.Forms.ToolStripLabel();
      this.tmiCopyAll = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiPaste = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiExportToFile = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiLogging = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiLoggingFile = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiSeparatorLogging0 = new System.Windows.Forms.ToolStripSeparator();
      this.tmiLoggingOpenLog = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiLoggingOpenLogDir = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiSeparatorLogging1 = new System.Windows.Forms.ToolStripSeparator();
      this.tmiLoggingAddTimestamp = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiLabelDisplay = new System.Windows.Forms.ToolStripLabel();
      this.clearScreenToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiDisplay = new System.Windows.Forms.ToolStripMenuItem();
      this.displayTimestampMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.localEchoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.displayControlCharsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tmiHexadecimalMode = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiHexModeColumnsLabel = new System.Windows.Forms.ToolStripLabel();
      this.tmiHexModeColumns = new System.Windows.Forms.ToolStripComboBox();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.tmiHexModeNewlineAfterMsCheckLabel = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiHexModeNewlineAfterMs = new System.Windows.Forms.ToolStripComboBox();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tmiHexModeNewlineAfterByteCheckLabel = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiHexModeNewlineAfterByte = new System.Windows.Forms.ToolStripComboBox();
      this.lockToBottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.terminalTextbox = new FastConsoleTextbox();
      this.terminalMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // terminalMenu
      // 
      this.terminalMenu.BackColor = System.Drawing.Color.White;
      this.terminalMenu.Font = new System.Drawing.Font("Segoe UI", 10F);
      this.terminalMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiLabelTerminal,
            this.tmiCopyAll,
            this.tmiPaste,
            this.tmiExportToFile,
            this.tmiLogging,
            this.tmiLabelDisplay,
            this.clearScreenToolstripMenuItem,
            this.tmiDisplay,
            this.lockToBottomMenuItem});
      this.terminalMenu.Name = "terminalMenu";
      this.terminalMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.terminalMenu.Size = new System.Drawing.Size(221, 256);
      this.terminalMenu.Opening += new System.ComponentModel.CancelEventHandler(this.terminalMenu_Opening);
      // 
      // tmiLabelTerminal
      // 
      this.tmiLabelTerminal.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.tmiLabelTerminal.Margin = new System.Windows.Forms.Padding(-8, 8, 0, 4);
      this.tmiLabelTerminal.Name = "tmiLabelTerminal";
      this.tmiLabelTerminal.Size = new System.Drawing.Size(63, 19);
      this.tmiLabelTerminal.Text = "Terminal";
      // 
      // tmiCopyAll
      // 
      this.tmiCopyAll.Image = global::RalvoLix.Properties.Resources.copy;
      this.tmiCopyAll.Name = "tmiCopyAll";
      this.tmiCopyAll.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
      this.tmiCopyAll.Size = new System.Drawing.Size(220, 24);
      this.tmiCopyAll.Text = "Copy all text";
      this.tmiCopyAll.Click += new System.EventHandler(this.tmiCopyAll_Click);
      // 
      // tmiPaste
      // 
      this.tmiPaste.Image = global::RalvoLix.Properties.Resources.copy;
      this.tmiPaste.Name = "tmiPaste";
      this.tmiPaste.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
      this.tmiPaste.Size = new System.Drawing.Size(220, 24);
      this.tmiPaste.Text = "Paste";
      this.tmiPaste.Click += new System.EventHandler(this.tmiPaste_Click);
      // 
      // tmiExportToFile
      // 
      this.tmiExportToFile.Image = global::RalvoLix.Properties.Resources.file_document_outline;
      this.tmiExportToFile.Name = "tmiExportToFile";
      this.tmiExportToFile.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
      this.tmiExportToFile.Size = new System.Drawing.Size(220, 24);
      this.tmiExportToFile.Text = "Export to file...";
      this.tmiExportToFile.Click += new System.EventHandler(this.tmiExportToFile_Click);
      // 
      // tmiLogging
      // 
      this.tmiLogging.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiLoggingFile,
            this.tmiSeparatorLogging0,
            this.tmiLoggingOpenLog,
            this.tmiLoggingOpenLogDir,
            this.tmiSeparatorLogging1,
            this.tmiLoggingAddTimestamp});
      this.tmiLogging.Image = global::RalvoLix.Properties.Resources.script_text_outline;
      this.tmiLogging.Name = "tmiLogging";
      this.tmiLogging.Size = new System.Drawing.Size(220, 24);
      this.tmiLogging.Text = "Log to file";
      // 
      // tmiLoggingFile
      // 
      this.tmiLoggingFile.Image = global::RalvoLix.Properties.Resources.content_save;
      this.tmiLoggingFile.Name = "tmiLoggingFile";
      this.tmiLoggingFile.Size = new System.Drawing.Size(212, 24);
      this.tmiLoggingFile.Text = "Select file...";
      this.tmiLoggingFile.Click += new System.EventHandler(this.tmiLoggingFile_Click);
      // 
      // tmiSeparatorLogging0
      // 
      this.tmiSeparatorLogging0.Name = "tmiSeparatorLogging0";
      this.tmiSeparatorLogging0.Size = new System.Drawing.Size(209, 6);
      // 
      // tmiLoggingOpenLog
      // 
      this.tmiLoggingOpenLog.Image = global::RalvoLix.Properties.Resources.file_move_outline;
      this.tmiLoggingOpenLog.Name = "tmiLoggingOpenLog";
      this.tmiLoggingOpenLog.Size = new System.Drawing.Size(212, 24);
      this.tmiLoggingOpenLog.Text = "Open current logfile...";
      this.tmiLoggingOpenLog.Click += new System.EventHandler(this.tmiLoggingOpenLog_Click);
      // 
      // tmiLoggingOpenLogDir
      // 
      this.tmiLoggingOpenLogDir.Image = global::RalvoLix.Properties.Resources.folder_move_outline;
      this.tmiLoggingOpenLogDir.Name = "tmiLoggingOpenLogDir";
      this.tmiLoggingOpenLogDir.Size = new System.Drawing.Size(212, 24);
      this.tmiLoggingOpenLogDir.Text = "Open current log dir...";
      this.tmiLoggingOpenLogDir.Click += new System.EventHandler(this.tmiLoggingOpenLogDir_Click);
      // 
      // tmiSeparatorLogging1
      // 
      this.tmiSeparatorLogging1.Name = "tmiSeparatorLogging1";
      this.tmiSeparatorLogging1.Size = new System.Drawing.Size(209, 6);
      // 
      // tmiLoggingAddTimestamp
      // 
      this.tmiLoggingAddTimestamp.CheckOnClick = true;
      this.tmiLoggingAddTimestamp.Name = "tmiLoggingAddTimestamp";
      this.tmiLoggingAddTimestamp.Size = new System.Drawing.Size(212, 24);
      this.tmiLoggingAddTimestamp.Text = "Add line timestamp";
      this.tmiLoggingAddTimestamp.Click += new System.EventHandler(this.tmiLoggingAddTimestamp_Click);
      // 
      // tmiLabelDisplay
      // 
      this.tmiLabelDisplay.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.tmiLabelDisplay.Margin = new System.Windows.Forms.Padding(-8, 8, 0, 4);
      this.tmiLabelDisplay.Name = "tmiLabelDisplay";
      this.tmiLabelDisplay.Size = new System.Drawing.Size(55, 19);
      this.tmiLabelDisplay.Text = "Display";
      // 
      // clearScreenToolstripMenuItem
      // 
      this.clearScreenToolstripMenuItem.Image = global::RalvoLix.Properties.Resources.eraser;
      this.clearScreenToolstripMenuItem.Name = "clearScreenToolstripMenuItem";
      this.clearScreenToolstripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
      this.clearScreenToolstripMenuItem.Size = new System.Drawing.Size(220, 24);
      this.clearScreenToolstripMenuItem.Text = "Clear screen";
      this.clearScreenToolstripMenuItem.Click += new System.EventHandler(this.clearScreenToolstripMenuItem_Click);
      // 
      // tmiDisplay
      // 
      this.tmiDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayTimestampMenuItem,
            this.localEchoToolStripMenuItem,
            this.displayControlCharsToolstripMenuItem,
            this.toolStripSeparator1,
            this.tmiHexadecimalMode});
      this.tmiDisplay.Image = global::RalvoLix.Properties.Resources.eye_settings;
      this.tmiDisplay.Name = "tmiDisplay";
      this.tmiDisplay.Size = new System.Drawing.Size(220, 24);
      this.tmiDisplay.Text = "Display Options";
      // 
      // displayTimestampMenuItem
      // 
      this.displayTimestampMenuItem.CheckOnClick = true;
      this.displayTimestampMenuItem.Name = "displayTimestampMenuItem";
      this.displayTimestampMenuItem.Size = new System.Drawing.Size(263, 24);
      this.displayTimestampMenuItem.Text = "Timestamp";
      this.displayTimestampMenuItem.Click += new System.EventHandler(this.displayTimestampMenuItem_Click);
      // 
      // localEchoToolStripMenuItem
      // 
      this.localEchoToolStripMenuItem.CheckOnClick = true;
      this.localEchoToolStripMenuItem.Name = "localEchoToolStripMenuItem";
      this.localEchoToolStripMenuItem.Size = new System.Drawing.Size(263, 24);
      this.localEchoToolStripMenuItem.Text = "Local echo (display local input)";
      this.localEchoToolStripMenuItem.Click += new System.EventHandler(this.localEchoToolStripMenuItem_Click);
      // 
      // displayControlCharsToolstripMenuItem
      // 
      this.displayControlCharsToolstripMenuItem.CheckOnClick = true;
      this.displayControlCharsToolstripMenuItem.Name = "displayControlCharsToolstripMenuItem";
      this.displayControlCharsToolstripMenuItem.Size = new System.Drawing.Size(263, 24);
      this.displayControlCharsToolstripMenuItem.Text = "Line control chars";
      this.displayControlCharsToolstripMenuItem.Click += new System.EventHandler(this.displayControlCharsToolstripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(260, 6);
      // 
      // tmiHexadecimalMode
      // 
      this.tmiHexadecimalMode.CheckOnClick = true;
      this.tmiHexadecimalMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiHexModeColumnsLabel,
            this.tmiHexModeColumns,
            this.toolStripSeparator3,
            this.tmiHexModeNewlineAfterMsCheckLabel,
            this.tmiHexModeNewlineAfterMs,
            this.toolStripSeparator2,
            this.tmiHexModeNewlineAfterByteCheckLabel,
            this.tmiHexModeNewlineAfterByte});
      this.tmiHexadecimalMode.Name = "tmiHexadecimalMode";
      this.tmiHexadecimalMode.Size = new System.Drawing.Size(263, 24);
      this.tmiHexadecimalMode.Text = "Enable HEXadecimal mode";
      this.tmiHexadecimalMode.Click += new System.EventHandler(this.tmiHexadecimalMode_Click);
      // 
      // tmiHexModeColumnsLabel
      // 
      this.tmiHexModeColumnsLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
      this.tmiHexModeColumnsLabel.Name = "tmiHexModeColumnsLabel";
      this.tmiHexModeColumnsLabel.Size = new System.Drawing.Size(109, 17);
      this.tmiHexModeColumnsLabel.Text = "Display columns:";
      // 
      // tmiHexModeColumns
      // 
      this.tmiHexModeColumns.Items.AddRange(new object[] {
            "8",
            "16",
            "24",
            "32",
            "48"});
      this.tmiHexModeColumns.Name = "tmiHexModeColumns";
      this.tmiHexModeColumns.Size = new System.Drawing.Size(250, 23);
      this.tmiHexModeColumns.SelectedIndexChanged += new System.EventHandler(this.tmiHexModeColumns_SelectedIndexChanged);
      this.tmiHexModeColumns.TextUpdate += new System.EventHandler(this.tmiHexModeColumns_TextUpdate);
      this.tmiHexModeColumns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tmiHexModeColumns_KeyPress);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(358, 6);
      // 
      // tmiHexModeNewlineAfterMsCheckLabel
      // 
      this.tmiHexModeNewlineAfterMsCheckLabel.Checked = true;
      this.tmiHexModeNewlineAfterMsCheckLabel.CheckOnClick = true;
      this.tmiHexModeNewlineAfterMsCheckLabel.CheckState = System.Windows.Forms.CheckState.Checked;
      this.tmiHexModeNewlineAfterMsCheckLabel.Name = "tmiHexModeNewlineAfterMsCheckLabel";
      this.tmiHexModeNewlineAfterMsCheckLabel.Size = new System.Drawing.Size(361, 24);
      this.tmiHexModeNewlineAfterMsCheckLabel.Text = "Newline when: time between bytes more than:";
      this.tmiHexModeNewlineAfterMsCheckLabel.Click += new System.EventHandler(this.tmiHexModeNewlineAfterMsLabel_Click);
      // 
      // tmiHexModeNewlineAfterMs
      // 
      this.tmiHexModeNewlineAfterMs.Items.AddRange(new object[] {
            "3 ms",
            "5 ms",
            "10 ms",
            "30 ms",
            "50 ms",
            "100 ms",
            "300 ms",
            "500 ms"});
      this.tmiHexModeNewlineAfterMs.Name = "tmiHexModeNewlineAfterMs";
      this.tmiHexModeNewlineAfterMs.Size = new System.Drawing.Size(250, 23);
      this.tmiHexModeNewlineAfterMs.Text = "100 ms";
      this.tmiHexModeNewlineAfterMs.SelectedIndexChanged += new System.EventHandler(this.tmiHexModeNewlineAfterMs_SelectedIndexChanged);
      this.tmiHexModeNewlineAfterMs.TextUpdate += new System.EventHandler(this.tmiHexModeNewlineAfterMs_TextUpdate);
      this.tmiHexModeNewlineAfterMs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tmiHexModeNewlineAfterMs_KeyPress);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(358, 6);
      // 
      // tmiHexModeNewlineAfterByteCheckLabel
      // 
      this.tmiHexModeNewlineAfterByteCheckLabel.Checked = true;
      this.tmiHexModeNewlineAfterByteCheckLabel.CheckOnClick = true;
      this.tmiHexModeNewlineAfterByteCheckLabel.CheckState = System.Windows.Forms.CheckState.Checked;
      this.tmiHexModeNewlineAfterByteCheckLabel.Name = "tmiHexModeNewlineAfterByteCheckLabel";
      this.tmiHexModeNewlineAfterByteCheckLabel.Size = new System.Drawing.Size(361, 24);
      this.tmiHexModeNewlineAfterByteCheckLabel.Text = "Newline when: byte value:";
      this.tmiHexModeNewlineAfterByteCheckLabel.Click += new System.EventHandler(this.tmiHexModeNewlineAfterByteLabel_Click);
      // 
      // tmiHexModeNewlineAfterByte
      // 
      this.tmiHexModeNewlineAfterByte.Items.AddRange(new object[] {
            "0x02",
            "0xAA",
            "0x55",
            "0xFF",
            "0x00"});
      this.tmiHexModeNewlineAfterByte.Name = "tmiHexModeNewlineAfterByte";
      this.tmiHexModeNewlineAfterByte.Size = new System.Drawing.Size(250, 23);
      this.tmiHexModeNewlineAfterByte.Text = "0x02";
      this.tmiHexModeNewlineAfterByte.SelectedIndexChanged += new System.EventHandler(this.tmiHexModeNewlineAfterByte_SelectedIndexChanged);
      this.tmiHexModeNewlineAfterByte.TextUpdate += new System.EventHandler(this.tmiHexModeNewlineAfterByte_TextUpdate);
      this.tmiHexModeNewlineAfterByte.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tmiHexModeNewlineAfterByte_KeyPress);
      // 
      // lockToBottomMenuItem
      // 
      this.lockToBottomMenuItem.Image = global::RalvoLix.Properties.Resources.chevron_triple_down;
      this.lockToBottomMenuItem.Name = "lockToBottomMenuItem";
      this.lockToBottomMenuItem.Size = new System.Drawing.Size(220, 24);
      this.lockToBottomMenuItem.Text = "Scroll && lock to bottom";
      this.lockToBottomMenuItem.Click += new System.EventHandler(this.lockToBottomToolStripMenuItem_Click);
      // 
      // terminalTextbox
      // 
      this.terminalTextbox.AutoLineColoring = null;
      this.terminalTextbox.BackColor = System.Drawing.Color.Black;
      this.terminalTextbox.ContextMenuStrip = this.terminalMenu;
      this.terminalTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.terminalTextbox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.terminalTextbox.ForeColor = System.Drawing.Color.LightGray;
      this.terminalTextbox.Location = new System.Drawing.Point(0, 0);
      this.terminalTextbox.MaximumEventlines = 10000u;
      this.terminalTextbox.Name = "terminalTextbox";
      this.terminalTextbox.Size = new System.Drawing.Size(508, 312);
      this.terminalTextbox.TabIndex = 52;
      this.terminalTextbox.TextPadding = new System.Windows.Forms.Padding(3);
      this.terminalTextbox.TimestampEnable = true;
      this.terminalTextbox.TimestampFormat = "HH:mm:ss.fff";
      this.terminalTextbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.terminalTextbox_KeyDown);
      this.terminalTextbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.terminalTextbox_KeyPress);
      // 
      // SerialTerminalControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.terminalTextbox);
      this.Name = "SerialTerminalControl";
      this.Size = new System.Drawing.Size(508, 312);
      this.terminalMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    internal FastConsoleTextbox terminalTextbox;
    private System.Windows.Forms.ContextMenuStrip terminalMenu;
    private System.Windows.Forms.ToolStripMenuItem clearScreenToolstripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem lockToBottomMenuItem;
    private System.Windows.Forms.ToolStripMenuItem tmiCopyAll;
    private System.Windows.Forms.ToolStripLabel tmiLabelTerminal;
    private System.Windows.Forms.ToolStripMenuItem tmiExportToFile;
    private System.Windows.Forms.ToolStripMenuItem tmiLogging;
    private System.Windows.Forms.ToolStripMenuItem tmiLoggingFile;
    private System.Windows.Forms.ToolStripSeparator tmiSeparatorLogging0;
    private System.Windows.Forms.ToolStripMenuItem tmiLoggingOpenLog;
    private System.Windows.Forms.ToolStripMenuItem tmiLoggingOpenLogDir;
    private System.Windows.Forms.ToolStripSeparator tmiSeparatorLogging1;
    private System.Windows.Forms.ToolStripMenuItem tmiLoggingAddTimestamp;
    private System.Windows.Forms.ToolStripMenuItem tmiDisplay;
    private System.Windows.Forms.ToolStripMenuItem displayControlCharsToolstripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem tmiHexadecimalMode;
    private System.Windows.Forms.ToolStripMenuItem localEchoToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem displayTimestampMenuItem;
    private System.Windows.Forms.ToolStripLabel tmiLabelDisplay;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem tmiPaste;
    private System.Windows.Forms.ToolStripMenuItem tmiHexModeNewlineAfterMsCheckLabel;
    private System.Windows.Forms.ToolStripComboBox tmiHexModeNewlineAfterMs;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem tmiHexModeNewlineAfterByteCheckLabel;
    private System.Windows.Forms.ToolStripComboBox tmiHexModeNewlineAfterByte;
    private System.Windows.Forms.ToolStripLabel tmiHexModeColumnsLabel;
    private System.Windows.Forms.ToolStripComboBox tmiHexModeColumns;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
  }
}
