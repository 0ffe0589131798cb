/*
 * Shows one debug channel as a small WinForms strip: a label with the channel's TLA in brackets,
 * drawn in the channel's TextColor, and a button that opens a menu of output levels. Picking a
 * menu item turns it into a numeric level and sends a text command through the owning
 * SerialDebugConsole. The console and channel are stored before InitializeComponent runs, and
 * RefreshChannel then overwrites the designer's placeholder label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace RalvoLix.Controls.SerialDebugConsole
{
    public class DebugChannelInfoControl : UserControl
    {
        /// <summary>
        /// Console that receives every level command this control sends; it is set only in the
        /// constructor.
        /// </summary>
        SerialDebugConsole _parentTerminal;
        DebugChannel _debugChannel;

        public DebugChannelInfoControl(SerialDebugConsole serialTerminal, DebugChannel debugChannel)
        {
            _debugChannel = debugChannel;
            _parentTerminal = serialTerminal;

            InitializeComponent();
            // This must follow InitializeComponent, because the label does not exist before then;
            // it replaces the "[DBG]" placeholder text and the LightGray color.
            RefreshChannel();
        }

        void RefreshChannel()
        {
            lblChannelName.Text = "[" + _debugChannel.TLA + "]";
            lblChannelName.ForeColor = _debugChannel.TextColor.ToColor();
        }

        #region DEBUG LEVEL Functions

        /// <summary>
        /// The integer values are written into the command as decimal text, so renumbering a member
        /// changes what is sent.
        /// </summary>
        enum DebugLevel
        {
            D_OFF = 0,
            D_COMMANDS_ONLY = 1,
            D_ERROR = 2,
            D_WARNING = 3,
            D_INFO = 4,
            D_EXTENDED_INFO = 5,
            D_ALL = 6,
            D_FORCED = 255
        };

        void SetDebugLevel(DebugLevel level)
        {
            // Builds TLA, then "d", then the level number, then a carriage return; for example, a
            // TLA of "XYZ" with D_INFO sends "XYZd4\r".
            _parentTerminal.SendDebugCommand(_debugChannel.TLA + "d" + ((int)level).ToString() + "\r");
        }

        #endregion

        #region Event Callbacks


        private void btnDebugLevel_Click(object sender, EventArgs e)
        {
            // The menu opens at the mouse pointer's screen position, not anchored to the button.
            contextMenuSetDebugLevel.Show(Cursor.Position.X, Cursor.Position.Y);  
        }

        private void errorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_ERROR);
        }

        private void warningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_WARNING);
        }

        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_INFO);
        }

        private void extendedInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_EXTENDED_INFO);
        }

        private void allToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_ALL);
        }

        private void offToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDebugLevel(DebugLevel.D_COMMANDS_ONLY);
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Button btnDebugLevel;
        private ContextMenuStrip contextMenuSetDebugLevel;
        private ToolStripMenuItem offToolStripMenuItem;
        private ToolStripMenuItem errorToolStripMenuItem;
        private ToolStripMenuItem warningToolStripMenuItem;
        private ToolStripMenuItem infoToolStripMenuItem;
        private ToolStripMenuItem extendedInfoToolStripMenuItem;
        private ToolStripMenuItem allToolStripMenuItem;
        private Label lblChannelName;
        private ToolStripLabel toolStripMenuItemDebugLevel;

        /// <summary>
        /// The context menu was created with the components container, so disposing the container
        /// also disposes the menu.
        /// </summary>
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
            this.components = new Container();
            this.contextMenuSetDebugLevel = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDebugLevel = new ToolStripLabel();
            this.offToolStripMenuItem = new ToolStripMenuItem();
            this.errorToolStripMenuItem = new ToolStripMenuItem();
            this.warningToolStripMenuItem = new ToolStripMenuItem();
            this.infoToolStripMenuItem = new ToolStripMenuItem();
            this.extendedInfoToolStripMenuItem = new ToolStripMenuItem();
            this.allToolStripMenuItem = new ToolStripMenuItem();
            this.lblChannelName = new Label();
            this.btnDebugLevel = new Button();
            this.contextMenuSetDebugLevel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuSetDebugLevel
            // 
            this.contextMenuSetDebugLevel.BackColor = Color.White;
            this.contextMenuSetDebugLevel.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemDebugLevel,
            this.offToolStripMenuItem,
            this.errorToolStripMenuItem,
            this.warningToolStripMenuItem,
            this.infoToolStripMenuItem,
            this.extendedInfoToolStripMenuItem,
            this.allToolStripMenuItem});
            this.contextMenuSetDebugLevel.Name = "contextMenuSetDebugLevel";
            this.contextMenuSetDebugLevel.RenderMode = ToolStripRenderMode.System;
            this.contextMenuSetDebugLevel.ShowImageMargin = false;
            this.contextMenuSetDebugLevel.Size = new Size(178, 180);
            // 
            // toolStripMenuItemDebugLevel
            // 
            this.toolStripMenuItemDebugLevel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemDebugLevel.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            this.toolStripMenuItemDebugLevel.Name = "toolStripMenuItemDebugLevel";
            this.toolStripMenuItemDebugLevel.RightToLeft = RightToLeft.No;
            this.toolStripMenuItemDebugLevel.Size = new Size(131, 19);
            this.toolStripMenuItemDebugLevel.Text = "Set channel output:";
            // 
            // offToolStripMenuItem
            // 
            this.offToolStripMenuItem.Name = "offToolStripMenuItem";
            this.offToolStripMenuItem.Size = new Size(140, 22);
            this.offToolStripMenuItem.Text = "Off";
            this.offToolStripMenuItem.Click += new EventHandler(this.offToolStripMenuItem_Click);
            // 
            // errorToolStripMenuItem
            // 
            this.errorToolStripMenuItem.Name = "errorToolStripMenuItem";
            this.errorToolStripMenuItem.Size = new Size(140, 22);
            this.errorToolStripMenuItem.Text = "Error";
            this.errorToolStripMenuItem.Click += new EventHandler(this.errorToolStripMenuItem_Click);
            // 
            // warningToolStripMenuItem
            // 
            this.warningToolStripMenuItem.Name = "warningToolStripMenuItem";
            this.warningToolStripMenuItem.Size = new Size(140, 22);
            this.warningToolStripMenuItem.Text = "Warning";
            this.warningToolStripMenuItem.Click += new EventHandler(this.warningToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new Size(140, 22);
            this.infoToolStripMenuItem.Text = "Info";
            this.infoToolStripMenuItem.Click += new EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // extendedInfoToolStripMenuItem
            // 
            this.extendedInfoToolStripMenuItem.Name = "extendedInfoToolStripMenuItem";
            this.extendedInfoToolStripMenuItem.Size = new Size(140, 22);
            this.extendedInfoToolStripMenuItem.Text = "Extended info";
            this.extendedInfoToolStripMenuItem.Click += new EventHandler(this.extendedInfoToolStripMenuItem_Click);
            // 
            // allToolStripMenuItem
            // 
            this.allToolStripMenuItem.Name = "allToolStripMenuItem";
            this.allToolStripMenuItem.Size = new Size(140, 22);
            this.allToolStripMenuItem.Text = "All";
            this.allToolStripMenuItem.Click += new EventHandler(this.allToolStripMenuItem_Click);
            // 
            // lblChannelName
            // 
            this.lblChannelName.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.lblChannelName.BackColor = Color.Black;
            this.lblChannelName.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblChannelName.ForeColor = Color.LightGray;
            this.lblChannelName.Location = new Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new Size(50, 22);
            this.lblChannelName.TabIndex = 2;
            this.lblChannelName.Text = "[DBG]";
            this.lblChannelName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnDebugLevel
            // 
            this.btnDebugLevel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Right)));
            this.btnDebugLevel.BackColor = Color.LightGray;
            this.btnDebugLevel.FlatAppearance.BorderColor = Color.LightGray;
            this.btnDebugLevel.FlatAppearance.BorderSize = 0;
            this.btnDebugLevel.FlatStyle = FlatStyle.Flat;
            this.btnDebugLevel.Image = global::RalvoLix.Properties.Resources.menu_right;
            this.btnDebugLevel.Location = new Point(50, 0);
            this.btnDebugLevel.Name = "btnDebugLevel";
            this.btnDebugLevel.Size = new Size(20, 22);
            this.btnDebugLevel.TabIndex = 0;
            this.btnDebugLevel.UseVisualStyleBackColor = false;
            this.btnDebugLevel.Click += new EventHandler(this.btnDebugLevel_Click);
            // 
            // DebugChannelInfoControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.btnDebugLevel);
            this.Controls.Add(this.lblChannelName);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DebugChannelInfoControl";
            this.Size = new Size(70, 22);
            this.contextMenuSetDebugLevel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
