/*
 * Runs the bike check on a BackgroundWorker that starts when the form is shown and is asked to
 * stop when the form closes. The worker waits for the bike, turns the part statuses of the motor
 * controller, user interface and battery into results, and hands them back as the worker result.
 * The completed handler runs on the UI thread, stores the results in Results and lists them
 * together with the active diagnostics texts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalvoLix.Helper;
using Selravo.Programs.Brabemex.DealerTool.Bike;
using Selravo.Programs.Brabemex.Pedelec2_5G;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    /// <summary>
    /// "Test de fiets": waits until the bike answers (WaitForBikeState), takes the part statuses
    /// that the bike's diagnostics keep into CheckTheBikeResults, marks the check as run and shows
    /// the results with the diagnostics' advice.
    /// </summary>
    public class frmCheckTheBike : Form
    {
        private readonly uint WAIT_FOR_BIKE_TIME = 10000;

        private readonly Pedelec _bike;
        /// <summary>
        /// WorkerReportsProgress must be true for ReportProgress to raise ProgressChanged.
        /// WorkerSupportsCancellation lets CancelAsync set CancellationPending instead of throwing
        /// InvalidOperationException.
        /// </summary>
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Top, Height = 30 };
        private readonly ProgressBar prgProgress = new ProgressBar { Name = "prgProgress", Dock = DockStyle.Top };
        private readonly TextBox txtResults = new TextBox { Name = "txtResults", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        /// <summary>
        /// The results of the last completed check; null until then.
        /// </summary>
        public CheckTheBikeResults? Results { get; private set; }

        public frmCheckTheBike(Pedelec bike)
        {
            _bike = bike;

            Name = "frmCheckTheBike";
            Text = "Test de fiets";
            ClientSize = new Size(600, 400);
            Font = new Font("Segoe UI", 10F);
            // Docking is laid out from the last added control back to the first. So lblStatus sits
            // at the top, prgProgress below it, and txtResults fills the rest.
            Controls.AddRange(new Control[] { txtResults, prgProgress, lblStatus });

            _worker.DoWork += Worker_DoWork;
            _worker.ProgressChanged += (sender, e) => GUIHelper.InvokeIfRequired(this, delegate
            {
                // The percentage is capped because a Value above Maximum throws. A UserState that
                // is not a string blanks the label.
                prgProgress.Value = Math.Min(e.ProgressPercentage, prgProgress.Maximum);
                lblStatus.Text = e.UserState as string;
            });
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            Shown += (sender, e) => _worker.RunWorkerAsync();
            // CancelAsync only sets CancellationPending and does not stop the form from closing,
            // so the worker can finish after the form is disposed.
            FormClosing += (sender, e) => _worker.CancelAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // If this throws, DoWork ends and the exception reaches the completed handler as
            // e.Error. Nothing below runs, so the bike is not marked as checked.
            new WaitForBikeState(_bike).WaitForBike(WAIT_FOR_BIKE_TIME, "Verbinding met de fiets controleren", null, _worker);

            MotorController motorController = _bike.motorController;
            CheckTheBikeResults results = new CheckTheBikeResults();
            // The stuck-button and button results both come from ButtonStatus, so they always hold
            // the same value.
            results.TestResultStuckButton = ToTestResult(motorController.ButtonStatus);
            results.TestResultButton = ToTestResult(motorController.ButtonStatus);
            results.TestResultLCD = ToTestResult(_bike.userInterface.DeviceStatus);
            results.TestResultLight = ToTestResult(motorController.LightStatus);
            results.TestResultBBRotation = ToTestResult(motorController.FagSensorStatus);
            results.TestResultBBTorque = ToTestResult(motorController.TorqueSensorStatus);
            results.TestResultMotor = ToTestResult(motorController.MotorStatus);
            results.TestResultSpeedSensor = ToTestResult(motorController.SpeedSensorStatus);
            results.TestResultBattery = ToTestResult(_bike.battery.DeviceStatus);
            e.Result = results;

            // This flag is set on the worker thread, after e.Result is assigned.
            _bike.checkTheBikeHasRunAndCompleted = true;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that finishes after the form has closed must not touch the disposed
            // controls.
            if (IsDisposed)
            {
                return;
            }
            // Reading e.Result while e.Error is set throws, so the error case returns first.
            if (e.Error != null)
            {
                lblStatus.Text = "Fout: " + e.Error.Message;
                return;
            }

            Results = (CheckTheBikeResults)e.Result;
            lblStatus.Text = "Test voltooid";
            txtResults.Text =
                "Knoppen: " + Results.LogColumnTestResultButton + Environment.NewLine +
                "Scherm: " + Results.LogColumnTestResultLCD + Environment.NewLine +
                "Verlichting: " + Results.LogColumnTestResultLight + Environment.NewLine +
                "BB rotatie: " + Results.LogColumnTestResultBBRotation + Environment.NewLine +
                "BB torque: " + Results.LogColumnTestResultBBTorque + Environment.NewLine +
                "Motor: " + Results.LogColumnTestResultMotor + Environment.NewLine +
                "Snelheid sensor: " + Results.LogColumnTestResultSpeedSensor + Environment.NewLine +
                "Batterij: " + Results.LogColumnTestResultBattery + Environment.NewLine + Environment.NewLine +
                "Advies:" + Environment.NewLine + String.Join(Environment.NewLine, _bike.DiagnosticsTests.GetActiveDiagnosticsTexts(false));
        }

        /// <summary>
        /// A part that works passes, one with errors or without communication fails, an unknown
        /// one is not rated.
        /// </summary>
        internal static CheckTheBikeResults.TestResult ToTestResult(Pedelec.PedelecPartStatus status)
        {
            // For example, NO_COMMUNICATION falls through to FAIL, and any status not listed here
            // gives NR.
            switch (status)
            {
                case Pedelec.PedelecPartStatus.OK:
                    return CheckTheBikeResults.TestResult.PASS;
                case Pedelec.PedelecPartStatus.ERRORS:
                case Pedelec.PedelecPartStatus.NO_COMMUNICATION:
                    return CheckTheBikeResults.TestResult.FAIL;
                default:
                    return CheckTheBikeResults.TestResult.NR;
            }
        }
    }
}
