/*
 * Shows and controls one ParameterRefresher in a compact row. Assigning ParameterRefresher
 * subscribes to its status event and paints the current state at once. Each later status event
 * updates the play/pause image, the status bullet and the interval text on the UI thread. The
 * play/pause button moves the refresher between ACTIVE and PAUSED, and the interval box parses the
 * picked or typed text back into Config.BetweenRefreshCycleDelay. Hovering the bullet shows the
 * refresher's current statistics as a tooltip, and Dispose removes the status subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalvoLix.Helper;
using MelroVel.Helper;
using Selravo.ParameterInterface.GUI.Properties;
using Selravo.ParameterInterface.ParameterOperation;


namespace Selravo.ParameterInterface.GUI.Controls
{
    /// <summary>
    /// Small toolbar for one ParameterRefresher: a status bullet, a play/pause button and an
    /// editable interval box that writes Config.BetweenRefreshCycleDelay in milliseconds.
    /// </summary>
    public class ParameterRefresherControl : UserControl
    {
        /// <summary>
        /// Parameter refresher given to this control
        /// </summary>
        private ParameterRefresher _ParameterRefresher;

        /// <summary>
        /// Property holding the parameter refresher
        /// </summary>
        public ParameterRefresher ParameterRefresher
        {
            get
            {
                return _ParameterRefresher;
            }
            set
            {
                ParameterRefresher newValue = value;

                // Unhook the old refresher first so its status changes no longer repaint this
                // control.
                if (_ParameterRefresher != null)
                {
                    // A new delegate instance removes the old one because delegates compare by
                    // target and method, so assigning the same refresher again still ends with one
                    // subscription from this setter.
                    _ParameterRefresher.NewStatusEvent -= new ParameterRefresher.NewStatus(_ParameterRefresher_NewStatusEvent);
                }

                if (newValue != null)
                {
                    // The designer creates both controls disabled; this assignment enables them.
                    btnPlayPause.Enabled = true;
                    cmbRefreshInterval.Enabled = true;

                    newValue.NewStatusEvent += new ParameterRefresher.NewStatus(_ParameterRefresher_NewStatusEvent);
                }
                else
                {
                    btnPlayPause.Enabled = true;
                    cmbRefreshInterval.Enabled = true;
                }

                // Store before the sync call below, because the status handler reads
                // _ParameterRefresher.Config.
                _ParameterRefresher = newValue;

                if (_ParameterRefresher != null)
                {
                    // Paints the current state at once instead of waiting for the next status
                    // event.
                    _ParameterRefresher_NewStatusEvent(_ParameterRefresher, _ParameterRefresher.RefresherStatus);
                }
            }
        }

        /// <summary>
        /// These attributes expose Text in the designer and property grid; it maps to lblText.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Bindable(true)]
        public override string Text
        {
            get
            {
                // Text lives only in lblText, so this property never sets the base UserControl
                // text.
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
        }

        private string _toolTip;

        /// <summary>
        /// The getter returns the stored copy, not a value read back from toolTipController.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                _toolTip = value;
                // The tip is attached to lblText only; the bullet, button and box keep their own
                // tips.
                toolTipController.SetToolTip(this.lblText, _toolTip);
            }
        }

        public bool EnableToolTips
        {
            // Active is shared by every tip on toolTipController, so false also hides the designer
            // tips and the statistics tip on the bullet.
            get { return toolTipController.Active; }
            set { toolTipController.Active = value; }
        }

        private void _ParameterRefresher_NewStatusEvent(ParameterRefresher sender, ParameterRefresher.RefresherState newState)
        {
            // The status event may come from another thread, so the update goes through
            // InvokeIfRequired.
            this.InvokeIfRequired(delegate ()
                {
                    // While ACTIVE the button shows pause, the action a click takes in
                    // btnPlayPause_Click.
                    if (newState == ParameterRefresher.RefresherState.ACTIVE)
                    {
                        btnPlayPause.Image = Resources.control_pause;
                        lblStatusImage.Image = Resources.bullet_green;
                        cmbRefreshInterval.ForeColor = Color.Black;
                    }
                    else if (newState == ParameterRefresher.RefresherState.PAUSED)
                    {
                        // Dim text marks the interval as idle while paused; ACTIVE sets it back to
                        // black.
                        lblStatusImage.Image = Resources.bullet_gray;
                        btnPlayPause.Image = Resources.control_play;
                        cmbRefreshInterval.ForeColor = Color.DimGray;
                    }
                    else if (newState == ParameterRefresher.RefresherState.PAUSED)
                    {
                        lblStatusImage.Image = Resources.bullet_gray;
                        btnPlayPause.Image = Resources.cancel;

                        // Once STOPPED, neither RUNNING nor PAUSED re-enables these here; only
                        // assigning ParameterRefresher again does.
                        btnPlayPause.Enabled = false;
                        cmbRefreshInterval.Enabled = false;
                    }

                    // A delay of 0 maps to the "Continuous" entry. Otherwise the value is
                    // milliseconds, e.g. 500 becomes a half-second span.
                    if (_ParameterRefresher.Config.BetweenRefreshCycleDelay == 0)
                    {
                        // This string must match the first list entry and the check in
                        // cmbRefreshInterval_SelectedIndexChanged, so that a delay of 0
                        // round-trips through the box.
                        cmbRefreshInterval.Text = "Continuous";
                    }
                    else
                    {
                        TimeSpan span = new TimeSpan(0, 0, 0, 0, _ParameterRefresher.Config.BetweenRefreshCycleDelay);
                        cmbRefreshInterval.Text = TimeHelper.TimespanToRelativeString(span, 0, true);
                    }
                }
            );
        }

        public ParameterRefresherControl()
        {
            // Creates the child controls and wires their handlers. It must run before the
            // ParameterRefresher setter, which touches btnPlayPause and cmbRefreshInterval.
            InitializeComponent();
        }

        private void btnPlayPause_Click(object sender, EventArgs e)
        {
            // With no refresher, or in STOPPED, the button does nothing.
            if (_ParameterRefresher != null)
            {
                if (_ParameterRefresher.RefresherStatus == ParameterRefresher.RefresherState.ACTIVE)
                {
                    // The image is not swapped here; only the status handler changes it.
                    _ParameterRefresher.Pause();
                }
                else if (_ParameterRefresher.RefresherStatus == ParameterRefresher.RefresherState.PAUSED)
                {
                    _ParameterRefresher.Start();
                }
            }
        }

        private void cmbRefreshInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any exception, including unparsable text or no refresher assigned, leaves the delay
            // unchanged and turns the box red. A valid entry turns it white again.
            try
            {
                int newTime;
                // Exact, case-sensitive match. Typed "continuous" goes to the parser instead.
                if (cmbRefreshInterval.Text == "Continuous")
                {
                    newTime = 0;
                }
                else
                {
                    TimeSpan newSpan = TimeHelper.ParseRelativeTimeString(cmbRefreshInterval.Text);
                    // Whole milliseconds, e.g. 3 seconds gives 3000. The largest list entry, 1
                    // day, is 86,400,000 and fits in int.
                    newTime = (int)newSpan.TotalMilliseconds;
                }

                // Reached only once parsing has succeeded, so a bad entry never writes a value.
                _ParameterRefresher.Config.BetweenRefreshCycleDelay = newTime;
                cmbRefreshInterval.BackColor = Color.White;
            }
            catch
            {
                // Red stays until a later entry parses, because only a successful pass sets white.
                cmbRefreshInterval.BackColor = Color.Red;
            }
        }

        private void cmbRefreshInterval_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed text does not change the selected index, so Enter applies it through the same
            // handler. That handler never reads its event args, so null is passed.
            if (e.KeyChar == '\r')
            {
                cmbRefreshInterval_SelectedIndexChanged(sender, null);
            }
        }

        private void lblStatusImage_MouseEnter(object sender, EventArgs e)
        {
            // Without a refresher, the tip is left as it is.
            if (_ParameterRefresher == null)
            {
                return;
            }

            // Built on each hover so the statistics are current.
            toolTipController.SetToolTip(this.lblStatusImage, _ParameterRefresher.Statistics.ToString());
        }

        private void lblStatusImage_MouseLeave(object sender, EventArgs e)
        {
            // The next hover sets the text again.
            toolTipController.SetToolTip(this.lblStatusImage, null);
        }

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the refresher's reference to this control's handler. A refresher that
            // outlives the control then no longer calls into it after disposal.
            if (disposing && _ParameterRefresher != null)
            {
                _ParameterRefresher.NewStatusEvent -= new ParameterRefresher.NewStatus(_ParameterRefresher_NewStatusEvent);
            }
            if (disposing && (components != null))
            {
                // components owns toolTipController, so this also disposes the tooltip.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Container for non-visual components. It is created in InitializeComponent and disposed
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnPlayPause;
        private ComboBox cmbRefreshInterval;
        private Label lblText;
        private Label lblStatusImage;
        /// <summary>
        /// One ToolTip serves every child control: the designer tips, the ToolTip property on
        /// lblText and the statistics on lblStatusImage.
        /// </summary>
        private ToolTip toolTipController;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbRefreshInterval = new System.Windows.Forms.ComboBox();
            this.btnPlayPause = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.lblStatusImage = new System.Windows.Forms.Label();
            this.toolTipController = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmbRefreshInterval
            // 
            this.cmbRefreshInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbRefreshInterval.Enabled = false;
            this.cmbRefreshInterval.FormattingEnabled = true;
            this.cmbRefreshInterval.Items.AddRange(new object[] {
            "Continuous",
            "500 ms",
            "1 sec",
            "3 seconds",
            "10 seconds",
            "30 seconds",
            "1 minute",
            "3 minutes",
            "5 minutes",
            "1 hour",
            "1 day"});
            this.cmbRefreshInterval.Location = new System.Drawing.Point(110, 2);
            this.cmbRefreshInterval.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbRefreshInterval.Name = "cmbRefreshInterval";
            this.cmbRefreshInterval.Size = new System.Drawing.Size(90, 21);
            this.cmbRefreshInterval.TabIndex = 2;
            this.toolTipController.SetToolTip(this.cmbRefreshInterval, "Select the refresh interval between cycles");
            this.cmbRefreshInterval.SelectedIndexChanged += new System.EventHandler(this.cmbRefreshInterval_SelectedIndexChanged);
            this.cmbRefreshInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbRefreshInterval_KeyPress);
            // 
            // btnPlayPause
            // 
            this.btnPlayPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPlayPause.BackColor = System.Drawing.Color.LightGray;
            this.btnPlayPause.Enabled = false;
            this.btnPlayPause.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnPlayPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPlayPause.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.control_play;
            this.btnPlayPause.Location = new System.Drawing.Point(88, 2);
            this.btnPlayPause.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnPlayPause.Name = "btnPlayPause";
            this.btnPlayPause.Size = new System.Drawing.Size(21, 21);
            this.btnPlayPause.TabIndex = 0;
            this.toolTipController.SetToolTip(this.btnPlayPause, "Start or Pause the refresher");
            this.btnPlayPause.UseVisualStyleBackColor = false;
            this.btnPlayPause.Click += new System.EventHandler(this.btnPlayPause_Click);
            // 
            // lblText
            // 
            this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblText.Location = new System.Drawing.Point(16, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(71, 25);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "Label Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatusImage
            // 
            this.lblStatusImage.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.bullet_gray;
            this.lblStatusImage.Location = new System.Drawing.Point(0, 2);
            this.lblStatusImage.Name = "lblStatusImage";
            this.lblStatusImage.Size = new System.Drawing.Size(16, 23);
            this.lblStatusImage.TabIndex = 4;
            this.lblStatusImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipController.SetToolTip(this.lblStatusImage, "Current status of the refresher (Green is active, grey is paused)");
            this.lblStatusImage.MouseEnter += new System.EventHandler(this.lblStatusImage_MouseEnter);
            this.lblStatusImage.MouseLeave += new System.EventHandler(this.lblStatusImage_MouseLeave);
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 30000;
            this.toolTipController.InitialDelay = 300;
            this.toolTipController.ReshowDelay = 100;
            this.toolTipController.ToolTipTitle = "Information";
            // 
            // ParameterRefresherControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblStatusImage);
            this.Controls.Add(this.cmbRefreshInterval);
            this.Controls.Add(this.btnPlayPause);
            this.Controls.Add(this.lblText);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ParameterRefresherControl";
            this.Size = new System.Drawing.Size(200, 25);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
