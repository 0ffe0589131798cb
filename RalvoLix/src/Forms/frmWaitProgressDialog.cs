using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    /// <summary>
    /// Modal dialog that follows a background job through its ProgressChanged and
    /// RunWorkerCompleted events. It closes with OK when the job succeeds, Cancel when it was
    /// cancelled and Abort when it failed.
    /// </summary>
    public class frmWaitProgressDialog : Form
    {
        /// <summary>
        /// WaitDialog shows a running bar only; ProgressPercentage the bar and its percentage; the
        /// other modes the bar and the status text that the job reports.
        /// </summary>
        public enum ViewMode { WaitDialog, ProgressPercentage, ProgressAndStatus, PROGRESS_TEXT, RETRIES_PROGRESS_TEXT }

        private readonly ViewMode _viewMode;
        private readonly Action _cancelAction;
        private readonly bool _closeOnCompletion;
        private readonly ProgressBar progressBar;
        private readonly Label lblStatus;
        private readonly Button btnCancel;
        private readonly Button btnClose;
        private volatile DialogResult _result = DialogResult.None;

        /// <param name="cancelAction">Called when the user presses Cancel; null hides the button.</param>
        /// <param name="showCancelButton">Shows the Cancel button (when there is a cancel action).</param>
        /// <param name="closeOnCompletion">Closes by itself when the job succeeds; otherwise the
        /// result stays on screen until the user closes it.</param>
        public frmWaitProgressDialog(ViewMode viewMode, string message, Action cancelAction = null, bool showCancelButton = true, bool closeOnCompletion = true)
        {
            _viewMode = viewMode;
            _cancelAction = cancelAction;
            _closeOnCompletion = closeOnCompletion;

            Text = message;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 130);

            Label lblMessage = new Label { Text = message, AutoSize = false, Location = new Point(12, 10), Size = new Size(396, 20) };
            progressBar = new ProgressBar { Location = new Point(12, 34), Size = new Size(396, 22), Maximum = 100 };
            progressBar.Style = (viewMode == ViewMode.WaitDialog) ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            lblStatus = new Label { AutoSize = false, Location = new Point(12, 60), Size = new Size(396, 34) };
            btnCancel = new Button { Text = "Cancel", Location = new Point(333, 98), Visible = (cancelAction != null) && showCancelButton };
            btnCancel.Click += BtnCancel_Click;
            btnClose = new Button { Text = "OK", Location = new Point(252, 98), Visible = false };
            btnClose.Click += (s, e) => DialogResult = _result;

            Controls.AddRange(new Control[] { lblMessage, progressBar, lblStatus, btnCancel, btnClose });
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            btnCancel.Enabled = false;
            lblStatus.Text = "Cancelling...";
            _cancelAction?.Invoke();
        }

        public void ProgressChangedHandler(object sender, ProgressChangedEventArgs e)
        {
            RunOnDialogThread(() =>
            {
                progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, e.ProgressPercentage));
                if (_viewMode == ViewMode.ProgressPercentage)
                    lblStatus.Text = e.ProgressPercentage + " %";
                else if (_viewMode != ViewMode.WaitDialog && e.UserState != null)
                    lblStatus.Text = e.UserState.ToString();
            });
        }

        public void RunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is known before the handle is checked, so a dialog shown in between finds
            // it in OnShown, and one shown before gets it through its own thread.
            _result = e.Error != null ? DialogResult.Abort : e.Cancelled ? DialogResult.Cancel : DialogResult.OK;
            RunOnDialogThread(() =>
            {
                btnCancel.Visible = false;
                progressBar.Style = ProgressBarStyle.Continuous;

                if (e.Error != null)
                {
                    lblStatus.Text = "Error: " + e.Error.Message;
                }
                else if (e.Cancelled)
                {
                    lblStatus.Text = "Cancelled";
                }
                else
                {
                    progressBar.Value = progressBar.Maximum;
                    if (e.Result != null)
                        lblStatus.Text = e.Result.ToString();
                }

                if (Visible)
                    ShowResult();
            });
        }

        /// <summary>
        /// A success closes the dialog at once when closeOnCompletion is set; any other result
        /// stays on screen until the user presses OK, which returns it.
        /// </summary>
        private void ShowResult()
        {
            if (_result == DialogResult.OK && _closeOnCompletion)
                DialogResult = _result;
            else
                btnClose.Visible = true;
        }

        /// <summary>
        /// The job may finish before ShowDialog; its result is then shown as soon as the dialog is.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_result != DialogResult.None)
                ShowResult();
        }

        private void RunOnDialogThread(MethodInvoker action)
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
