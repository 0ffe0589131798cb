using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelroVel.Diagnostic.Test;
using MelroVel.Interface;
using RalvoLix.Helper;
using Selravo.ParameterInterface.GUI.Forms.ParameterOverview;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.Pedelec2_5G;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    /// <summary>
    /// The members of frmMain that its other files call or that InitializeComponent wires: the
    /// connection, the overview zones and the log-on.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// The colours of the overview zones and their legend: Ok, Fout, Geen comm. and Testen.
        /// </summary>
        private Color setColorAccordingToDeviceState(Pedelec.PedelecPartStatus status)
        {
            switch (status)
            {
                case Pedelec.PedelecPartStatus.OK:
                    return Color.Green;
                case Pedelec.PedelecPartStatus.ERRORS:
                    return Color.Red;
                case Pedelec.PedelecPartStatus.NO_COMMUNICATION:
                    return Color.Orange;
                default:
                    return Color.Purple;
            }
        }

        /// <summary>
        /// A click on a part zone of the overview picture brings the overview tab to the front.
        /// </summary>
        private void selectOverviewTab()
        {
            tabControl.SelectedTab = tabSystemOverview;
        }

        /// <summary>
        /// Asks for the kind of connection when more than the CAN bus is loaded (the Bluetooth
        /// plug-in); throws when the user cancels.
        /// </summary>
        private BikeConnection.ConnectionType GetUserSelectedConnectionType()
        {
            if (!BikeConnection.IsConnectiontypeAvailable(BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE))
            {
                return BikeConnection.ConnectionType.CONNECTION_CAN_BUS;
            }

            DialogResult choice = MessageBox.Show("Verbinden via de CAN-bus (Ja) of via Bluetooth (Nee)?", "Verbinding", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (choice == DialogResult.Cancel)
            {
                throw new Exception("No connection type selected, aborting connect");
            }
            return choice == DialogResult.Yes ? BikeConnection.ConnectionType.CONNECTION_CAN_BUS : BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE;
        }

        /// <summary>
        /// Status of the bike connection: shown in lblConnectionStatus; a connected bike puts the
        /// form in the connected state, a lost or failed one releases the bike. The bike raises
        /// the status under its own lock, and releasing it takes that lock too, so the form is
        /// updated asynchronously on its own thread.
        /// </summary>
        private void NewBikeConnectionStatus(IDataInterface? sender, DataInterfaceStatusEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => NewBikeConnectionStatus(sender, e)));
                return;
            }
            interfaceState = e.InterfaceState;

            if (e.IsConnected)
            {
                SetFormInConnectedToBikeState(true, false);
            }
            else if (e.IsDisconnected && _currentlyConnectedBike != null)
            {
                SetCurrentlyConnectedBike(null);
            }

            string text = e.InterfaceState == DataInterfaceState.DISCONNECTED ? "Geen verbinding" : e.IsConnected ? "Verbonden" : e.InterfaceState.ToString();
            if (!String.IsNullOrWhiteSpace(e.ConnectionInformation))
            {
                text += ": " + e.ConnectionInformation;
            }
            lblConnectionStatus.Text = text;
        }

        /// <summary>
        /// Enables the bike's tools while connected. While busy (a
        /// disconnect under way) the connection button waits for the bike's status.
        /// </summary>
        private void SetFormInConnectedToBikeState(bool connected, bool busy = true)
        {
            grpOverviewButtons.Enabled = connected;
            btnCheckBike.Enabled = connected;
            btnSelectConnection.Enabled = connected || !busy;
            btnSelectConnection.Text = connected ? "Verbinding verbreken" : "Verbinden";
            if (!connected)
            {
                tmrGUIUpdate.Stop();
            }
        }

        private void OpenParameterAnalyzer()
        {
            _childFormManager.OpenChildForm(new frmParameterOverview(_currentlyConnectedBike.GenerateParameterOverview()), this);
        }

        /// <summary>
        /// The advice box shows the texts of the diagnostics that are active after each run.
        /// </summary>
        private void DiagnosticsTests_DiagnosticRunComplete(DiagnosticsManager sender)
        {
            string advice = String.Join(Environment.NewLine, sender.GetActiveDiagnosticsTexts(false));
            GUIHelper.InvokeIfRequired(textBoxAdvise, delegate
            {
                textBoxAdvise.Text = advice;
            });
        }

        /// <summary>
        /// Log on as another user: the password is checked against the user's stored SHA-256.
        /// A refused password asks again; Cancel keeps the current user.
        /// </summary>
        private void toolStripLogonButton_DoubleClick(object sender, EventArgs e)
        {
            using (Form logOnDialog = new Form())
            {
                ComboBox cmbUser = new ComboBox { Name = "cmbUser", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
                TextBox txtPassword = new TextBox { Name = "txtPassword", UseSystemPasswordChar = true, Dock = DockStyle.Top };
                Label lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Top, ForeColor = Color.Red };
                Button btnOK = new Button { Name = "btnOK", Text = "Aanmelden", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button btnCancel = new Button { Name = "btnCancel", Text = "Annuleren", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };

                cmbUser.Items.AddRange(_userAuthenticator.Users.Select(user => user.UserName).ToArray());
                cmbUser.SelectedItem = _userAuthenticator.CurrentAuthenticatedUser?.UserName;

                logOnDialog.Name = "frmLogOn";
                logOnDialog.Text = "Aanmelden";
                logOnDialog.Font = new Font("Segoe UI", 10F);
                logOnDialog.ClientSize = new Size(300, 150);
                logOnDialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                logOnDialog.StartPosition = FormStartPosition.CenterParent;
                logOnDialog.AcceptButton = btnOK;
                logOnDialog.CancelButton = btnCancel;
                logOnDialog.Controls.AddRange(new Control[] { lblMessage, txtPassword, cmbUser, btnCancel, btnOK });

                while (logOnDialog.ShowDialog(this) == DialogResult.OK)
                {
                    if (_userAuthenticator.AuthenticateUser((string)cmbUser.SelectedItem, txtPassword.Text))
                    {
                        break;
                    }
                    lblMessage.Text = "Onjuist wachtwoord";
                    txtPassword.Clear();
                }
            }
        }
    }
}
