/*
 * A Windows Forms user control that lists the predefined parameter sets of a bound
 * PredefinedParameterSet in a drop-down, shows the chosen set's image and writes the chosen set
 * when the button is pressed. The binding setter fills the list and selects the set currently
 * configured. Each change of selection stamps lastIndexChangeTime. Refresh uses that stamp so a
 * periodic caller will not override a recent user choice. The write runs with a modal wait dialog
 * and is bracketed by WritingParameterSetCallback calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.ParameterOperation;
using RalvoLix.Forms;

namespace Selravo.ParameterInterface.GUI.Controls
{
    public class ParameterCollectionControl : UserControl
    {

        #region Configurable and databound properties
        string _userInstruction;

        [Description("User instruction")]
        [Category("Appearance")]
        public string UserInstruction
        {
            get { return _userInstruction; }
            set {
                    _userInstruction = value;
                    lblInstruction.Text = _userInstruction;
                }
        }

        string _buttonTextOverride;

        [Description("Button text override")]
        [Category("Appearance")]
        public string ButtonTextOverride
        {
            get { return _buttonTextOverride; }
            set { _buttonTextOverride = value;
                // The null check lets the text be assigned even when the button does not exist
                // yet.
                if (btnSaveSelectedConfig != null) { btnSaveSelectedConfig.Text = _buttonTextOverride; }
                }
        }

        public System.Action<bool> WritingParameterSetCallback;

        PredefinedParameterSet _PredefinedParameterSetBinding = null;
        [Description("Predefined Parameter set to bind to")]
        [Category("Data")]
        public PredefinedParameterSet PredefinedParameterSetBinding {
            get { return _PredefinedParameterSetBinding; }
            set {
                // A null binding only disables the control, and the previous binding is kept.
                if (value != null)
                {
                    Enabled = true;
                    _PredefinedParameterSetBinding = value;
                    cmbAvailableParameterSets.Items.Clear();
                    foreach (string _ParameterSetName in _PredefinedParameterSetBinding.GetPredefinedSetsNames()) { cmbAvailableParameterSets.Items.Add(_ParameterSetName); }
                    // Setting SelectedIndex here raises SelectedIndexChanged when the index
                    // changes, so a programmatic selection also restarts the override timeout.
                    cmbAvailableParameterSets.SelectedIndex = _PredefinedParameterSetBinding.IdentifyCurrentlyConfiguredParameterSet();
                }
                else
                {
                    Enabled = false;
                }
            }
        }
#endregion

        DateTime lastIndexChangeTime;
        /// <summary>
        /// Measured in seconds and compared against lastIndexChangeTime in Refresh.
        /// </summary>
        int USER_INPUT_OVERRIDE_TIMEOUT = 30;

        private IContainer components;
        private PictureBox picSelectedSetImage;
        private Label lblInstruction;
        private ComboBox cmbAvailableParameterSets;
        private Button btnSaveSelectedConfig;

        public ParameterCollectionControl()
        {
            InitializeComponent();
            lastIndexChangeTime = DateTime.MinValue;
            // Run once to set the initial button state. With no items, SelectedIndex is -1, so the
            // && short-circuits before the still-null binding is dereferenced, and the button
            // stays disabled.
            cmbAvailableParameterSets_SelectedIndexChanged(null, null);
        }

        private void cmbAvailableParameterSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index must be a valid set index, both non-negative and below the binding's
            // count.
            if ((cmbAvailableParameterSets.SelectedIndex > -1) && (cmbAvailableParameterSets.SelectedIndex < _PredefinedParameterSetBinding.GetParameterSetCount()))
            {
                btnSaveSelectedConfig.Enabled = true;
                lastIndexChangeTime = DateTime.Now;
                picSelectedSetImage.Image = _PredefinedParameterSetBinding.GetParameterSetByIndex(cmbAvailableParameterSets.SelectedIndex).IdentifyingImage;
            }
            else
            {
                btnSaveSelectedConfig.Enabled = false;
            }
        }

        private void btnSaveSelectedConfig_Click(object sender, EventArgs e)
        {
            if ((cmbAvailableParameterSets.SelectedIndex > -1) && (cmbAvailableParameterSets.SelectedIndex < _PredefinedParameterSetBinding.GetParameterSetCount()))
            {
                // Signals true before the write and false after the dialog closes, so the owner
                // can react to a write in progress.
                WritingParameterSetCallback.Invoke(true);
                var WaitDialog = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.WaitDialog, "Voorgestelde configuratie opslaan ...... even geduld.", _PredefinedParameterSetBinding.CancelWritingParameterSet, true, false);
                // The write reports through the dialog's progress and completion handlers.
                // ShowDialog then blocks until the dialog closes, either on completion or through
                // the cancel delegate passed above.
                _PredefinedParameterSetBinding.WriteParameterSet(cmbAvailableParameterSets.SelectedIndex, WaitDialog.ProgressChangedHandler, WaitDialog.RunWorkerCompletedHandler);
                DialogResult UserDecision = WaitDialog.ShowDialog();
                if (UserDecision == DialogResult.Cancel)
                {
                    MessageBox.Show("Opslaan configuratie geannuleerd. Apparaat werkt misschien niet goed! " + Environment.NewLine + "Herstart het schrijven van de configuratie.", "Process geannuleerd");
                }
                WritingParameterSetCallback.Invoke(false);
            }
            else
            {
                MessageBox.Show("Selecteer eerst een configuratie.");
            }
        }

        public override void Refresh()
        {
            // Skipped while the list is open, so the selection does not move under the user.
            if (!cmbAvailableParameterSets.DroppedDown)
            {
                // For example, if the user picks at t=0, a Refresh at t=20 changes nothing, while
                // one at t=31 reselects the configured set.
                if ((DateTime.Now - lastIndexChangeTime).TotalSeconds > USER_INPUT_OVERRIDE_TIMEOUT)
                {
                    try
                    {
                        cmbAvailableParameterSets.SelectedIndex = _PredefinedParameterSetBinding.IdentifyCurrentlyConfiguredParameterSet();
                    }
                    catch
                    { }
                }
            }
        }

        private void ParameterCollectionControl_DoubleClick(object sender, EventArgs e)
        {
            // Resyncs immediately, ignoring the timeout. The picture box and the control
            // background both route here.
            cmbAvailableParameterSets.SelectedIndex = _PredefinedParameterSetBinding.IdentifyCurrentlyConfiguredParameterSet();
        }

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
            this.picSelectedSetImage = new PictureBox();
            this.lblInstruction = new Label();
            this.cmbAvailableParameterSets = new ComboBox();
            this.btnSaveSelectedConfig = new Button();
            ((ISupportInitialize)(this.picSelectedSetImage)).BeginInit();
            this.SuspendLayout();
            //
            // picSelectedSetImage
            //
            this.picSelectedSetImage.BorderStyle = BorderStyle.FixedSingle;
            this.picSelectedSetImage.Location = new Point(3, 3);
            this.picSelectedSetImage.Name = "picSelectedSetImage";
            this.picSelectedSetImage.Size = new Size(120, 120);
            this.picSelectedSetImage.TabIndex = 12;
            this.picSelectedSetImage.TabStop = false;
            this.picSelectedSetImage.DoubleClick += new EventHandler(this.ParameterCollectionControl_DoubleClick);
            //
            // lblInstruction
            //
            this.lblInstruction.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblInstruction.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblInstruction.Location = new Point(129, 3);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new Size(423, 21);
            this.lblInstruction.TabIndex = 11;
            this.lblInstruction.Text = "User instruction, select value and press button";
            this.lblInstruction.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cmbAvailableParameterSets
            //
            this.cmbAvailableParameterSets.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cmbAvailableParameterSets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAvailableParameterSets.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbAvailableParameterSets.FormattingEnabled = true;
            this.cmbAvailableParameterSets.Location = new Point(132, 27);
            this.cmbAvailableParameterSets.Name = "cmbAvailableParameterSets";
            this.cmbAvailableParameterSets.Size = new Size(420, 25);
            this.cmbAvailableParameterSets.TabIndex = 9;
            this.cmbAvailableParameterSets.SelectedIndexChanged += new EventHandler(this.cmbAvailableParameterSets_SelectedIndexChanged);
            //
            // btnSaveSelectedConfig
            //
            this.btnSaveSelectedConfig.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSaveSelectedConfig.Enabled = false;
            this.btnSaveSelectedConfig.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveSelectedConfig.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSaveSelectedConfig.Location = new Point(371, 95);
            this.btnSaveSelectedConfig.Name = "btnSaveSelectedConfig";
            this.btnSaveSelectedConfig.Padding = new Padding(17, 2, 0, 0);
            this.btnSaveSelectedConfig.Size = new Size(181, 28);
            this.btnSaveSelectedConfig.TabIndex = 8;
            this.btnSaveSelectedConfig.Text = "Save...";
            this.btnSaveSelectedConfig.UseVisualStyleBackColor = true;
            this.btnSaveSelectedConfig.Click += new EventHandler(this.btnSaveSelectedConfig_Click);
            //
            // ParameterCollectionControl
            //
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.picSelectedSetImage);
            this.Controls.Add(this.lblInstruction);
            this.Controls.Add(this.cmbAvailableParameterSets);
            this.Controls.Add(this.btnSaveSelectedConfig);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ParameterCollectionControl";
            this.Size = new Size(556, 128);
            this.DoubleClick += new EventHandler(this.ParameterCollectionControl_DoubleClick);
            ((ISupportInitialize)(this.picSelectedSetImage)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
