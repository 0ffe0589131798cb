/*
 * Flashes motor controller firmware through a bootloader and shows its progress in a small window.
 * The constructor starts a BackgroundWorker on the default firmware file straight away. Afterwards
 * the user can pick another .bin file, which starts a fresh worker with the same three handlers.
 * DoWork wraps the shared Pedelec in an MCBootloader and passes the worker so it can report
 * progress. Each progress report sends a CAN frame and updates the spinner, label and bar.
 * Completion either shows the error and re-enables browsing, or fills the bar, waits and closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using RalvoLix.Helper;
using MelroVel.Interface;
using Selravo.Datainterfaces.PEAKCANInterface;

using Selravo.Programs.Brabemex.Pedelec2_5G;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    public partial class frmFirmwareUpdate : Form
    {
        /// <summary>
        /// public string of the version of the software
        /// </summary>
        private string SWVersion { get; set; }
        /// <summary>
        /// the motor controller bootloader
        /// </summary>
        private MCBootloader _bootloader = null;
        /// <summary>
        /// private lib for flashing the app.
        /// </summary>
        private Pedelec bfiPedelec = null;

        /// <summary>
        /// Starting folder for the browse dialog.
        /// </summary>
        private string _defaultFileLocation;

        /// <summary>
        /// The firmware file the update writes as soon as the window opens.
        /// </summary>
        public static readonly string DEFAULT_FIRMWARE_FILE = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Selravo EDS DealerTool\\Firmware\\Telrovan_v3_4_1_Application.bin");

        /// <summary>
        /// main backgroundworker for erasing and programming
        /// </summary>
        private BackgroundWorker backgroundWorker = null;

        /// <summary>
        /// Each progress report sends a frame through this interface.
        /// </summary>
        private PEAKCANInterface _dataInterface = null;



        public frmFirmwareUpdate(Pedelec bfiPedelec, string defaultFileLocation, PEAKCANInterface DataInterface)
        {
            //Constructor..

            this.bfiPedelec = bfiPedelec;
            _dataInterface = DataInterface;
            _defaultFileLocation = defaultFileLocation;

            //the background workers..
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.DoWork += BackgroundWorker_DoWork;

            // The run on DEFAULT_FIRMWARE_FILE starts here, before InitializeComponent, so opening
            // the form begins flashing without the user choosing a file.
            backgroundWorker.RunWorkerAsync(DEFAULT_FIRMWARE_FILE);

            InitializeComponent();
            // No other file can be chosen until this run completes.
            btnBrowseFile.Enabled = false;
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            selectFileDialog.Title = "Select Motor Controller firmware file";
            selectFileDialog.Filter = "Binary firmware file|*.bin";
            // Clearing FileName stops the dialog from prefilling the placeholder name set in the
            // designer.
            selectFileDialog.FileName = "";
            selectFileDialog.InitialDirectory = _defaultFileLocation;

            if (selectFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Each chosen file gets a fresh worker with the same handlers. The button stays
                // disabled until it completes, so the field always refers to the running worker.
                btnBrowseFile.Enabled = false;
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
                backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
                backgroundWorker.DoWork += BackgroundWorker_DoWork;
                backgroundWorker.RunWorkerAsync(selectFileDialog.FileName);
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the path given to RunWorkerAsync: either the default file or the
            // dialog's choice. A new bootloader is made for each run and kept in the field. An
            // exception thrown by DoBootload arrives as e.Error in the completion handler.
            string path = e.Argument as string;
            BackgroundWorker worker = sender as BackgroundWorker;
            _bootloader = new MCBootloader(bfiPedelec);
            _bootloader.DoBootload(path, worker);
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GUIHelper.InvokeIfRequired(this, delegate
            {
                picLoadingSpinner.Visible = false;
                btnBrowseFile.Enabled = true;

                if (e.Error != null)
                {
                    lblStatusText.Text = "Error: " + e.Error.Message;
                }
                else
                {
                    // When no exception occurred, the bar is set to full and this thread sleeps
                    // 10000 ms before Close is called.
                    prgLoadingStatusBar.Value = prgLoadingStatusBar.Maximum;
                    System.Threading.Thread.Sleep(10000);
                    Close();
                }
            });
        }

        /// <summary>
        /// Public way for other code to close the window; it passes through FormClosing like any
        /// other Close.
        /// </summary>
        public void closeForm()
        {
            Close();
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every progress report first sends an 8-byte zeroed extended CAN frame with ID 665
            // through the data interface, before the UI update.
            byte[] data = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
            CANMessage msg = new CANMessage((ushort)665, data);
            msg.IsExtended = true;
            _dataInterface.SendMessage(msg);

            GUIHelper.InvokeIfRequired(this, delegate
            {
                picLoadingSpinner.Visible = true;
                btnBrowseFile.Enabled = false;
                string statusMessage = null;

                // A UserState that is not a string leaves statusMessage null, which clears the
                // label.
                if (e.UserState is string)
                {
                    statusMessage = e.UserState as string;
                }

                lblStatusText.Text = statusMessage;

                // Values at or above Maximum are clamped: 120 with Maximum 100 sets 100.
                // ProgressBar.Value throws for a value above Maximum.
                if (e.ProgressPercentage < prgLoadingStatusBar.Maximum)
                {
                    prgLoadingStatusBar.Value = e.ProgressPercentage;
                }
                else
                {
                    prgLoadingStatusBar.Value = prgLoadingStatusBar.Maximum;
                }
            });
        }

        private void frmFirmwareUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close while the worker is busy prompts. Other close reasons, or no
            // active run, close without asking.
            if (e.CloseReason == CloseReason.UserClosing && backgroundWorker != null && backgroundWorker.IsBusy)
            {

                DialogResult result = MessageBox.Show("Dit scherm kan niet gesloten worden terwijl bootloading acitef is. De upgrade afbreken en het scherm sluiten?",
                    "sluiten afgebroken",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand);

                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                // Answering Yes only sets CancellationPending, and the form then closes. The
                // bootloader stops early only if it checks that flag on the worker it was given.
                backgroundWorker.CancelAsync();
            }
        }

    }
}
