/*
 * Builds a device selection window in code: a grid bound to the discoverer's list, an instruction
 * label and Select/Cancel buttons. Discovery runs only while the window is open. OnLoad routes the
 * list's events to this window's thread and starts the watcher, and OnFormClosed stops it.
 * Selecting reads the current row through this window's CurrencyManager for that list and raises
 * DeviceSelected before closing with OK.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using RalvoLix.Abstract;
using RalvoLix.Controls;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;
using Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery;

namespace Selravo.Datainterfaces.BLEInterface.GUI
{
    /// <summary>
    /// Lists the devices the discoverer finds while the dialog is open; "Select device..." hands
    /// the chosen BLEDeviceConfig to DeviceSelected and closes with DialogResult.OK.
    /// </summary>
    public class frmBLEDeviceSelectionDialog : UniversalDataInterfaceDeviceSelectDialog
    {
        private readonly BLEDeviceDiscoverer _discoverer;
        private readonly ModernDataGridView dgvDevices = new ModernDataGridView();
        private readonly Button btnSelect = new Button();
        private readonly Button btnCancel = new Button();

        public frmBLEDeviceSelectionDialog(BLEDeviceDiscoverer discoverer, bool advancedDeviceList, string title, string userInstruction)
        {
            _discoverer = discoverer;

            Text = title;
            Width = 480;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;

            var lblInstruction = new Label { Text = userInstruction, Dock = DockStyle.Top, Height = 40, Padding = new Padding(6) };

            dgvDevices.Dock = DockStyle.Fill;
            dgvDevices.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvDevices.BindToPropertyDescriptedList(_discoverer.DiscoveredBLEDevices);
            // The Address and RSSI columns show only for the advanced list. Columns are looked up
            // by property name, so the binding above must already have created them.
            dgvDevices.Columns[nameof(BLEDeviceConfig.BLEAddressText)].Visible = advancedDeviceList;
            dgvDevices.Columns[nameof(BLEDeviceConfig.RSSI)].Visible = advancedDeviceList;

            btnSelect.Text = "Select device...";
            btnSelect.AutoSize = true;
            btnSelect.Click += (s, e) => SelectDevice();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, Cancel, added first, sits at the right edge and Select sits
            // to its left.
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnSelect);

            // Docked controls are laid out from the last added to the first. Adding the Fill grid
            // first lets it take only the space the label and button panel leave.
            Controls.Add(dgvDevices);
            Controls.Add(lblInstruction);
            Controls.Add(pnlButtons);
            // Enter triggers SelectDevice, and Escape clicks Cancel, which closes the window with
            // DialogResult.Cancel.
            AcceptButton = btnSelect;
            CancelButton = btnCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The watcher reports on its own thread; list changes reach the grid on this window's thread.
            _discoverer.DiscoveredBLEDevices.SynchronizationContext = SynchronizationContext.Current;
            _discoverer.StartDiscovery();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _discoverer.StopDiscovery();
            base.OnFormClosed(e);
        }

        private void SelectDevice()
        {
            // The grid moves the list's position along with its current row.
            var devices = (CurrencyManager)BindingContext[_discoverer.DiscoveredBLEDevices];
            // Position is -1 when the list is empty or no row is current; the dialog then stays
            // open.
            if (devices.Position < 0)
                return;
            var device = (BLEDeviceConfig)devices.Current;
            OnDeviceSelected(device);
            DialogResult = DialogResult.OK;
        }
    }
}
