/*
 * Shows one support mode as a row with a checkbox, coloured like the mode's curve, and a number
 * box for its point count. Changes are reported through two events that carry the SupportMode they
 * belong to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static Selravo.Programs.Brabemex.Pedelec2_5G.Controller.SupportModesManager;

namespace Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment
{
    /// <summary>
    /// One support mode in frmSupportAdjustment's list: shows or hides its curve and sets its
    /// number of points.
    /// </summary>
    public class SupportModeControl : UserControl
    {
        /// <summary>
        /// The most points a support mode holds (a new mode gets this many).
        /// </summary>
        public const int MAXIMUM_NUMBER_OF_POINTS = 10;

        public delegate void SupportModeVisibilityChanged(SupportMode curve, bool visible);
        public delegate void SupportModeNumberOfPointsChanged(SupportMode curve, int newNumberOfPoints);

        public event SupportModeVisibilityChanged SupportModeVisibilityChangedEvent;
        public event SupportModeNumberOfPointsChanged SupportModeNumberOfPointsChangedEvent;

        private readonly SupportMode _supportMode;
        private readonly CheckBox chkVisible = new CheckBox { Dock = DockStyle.Fill, Checked = true };
        private readonly NumericUpDown nudNumberOfPoints = new NumericUpDown { Dock = DockStyle.Right, Width = 60, Minimum = 1, Maximum = MAXIMUM_NUMBER_OF_POINTS };

        public bool isVisible
        {
            get { return chkVisible.Checked; }
            set { chkVisible.Checked = value; }
        }

        public SupportModeControl(SupportMode supportMode)
        {
            _supportMode = supportMode;
            Height = 28;
            chkVisible.Text = "Mode " + (supportMode.SupportModeIndex + 1);
            chkVisible.ForeColor = frmSupportAdjustment.GetCurveColor(supportMode.SupportModeIndex);
            // Setting Value outside Minimum..Maximum throws, so the mode's point count is clamped
            // first. For example, 0 points shows 1 and 12 points shows 10, and the mode itself
            // keeps its count.
            nudNumberOfPoints.Value = Math.Max(nudNumberOfPoints.Minimum, Math.Min(nudNumberOfPoints.Maximum, supportMode.DataPoints.Count));
            Controls.Add(chkVisible);
            Controls.Add(nudNumberOfPoints);

            // The handlers are attached only after Checked and Value have their starting values,
            // so building the control raises neither event.
            chkVisible.CheckedChanged += (sender, e) => SupportModeVisibilityChangedEvent?.Invoke(_supportMode, chkVisible.Checked);
            nudNumberOfPoints.ValueChanged += (sender, e) => SupportModeNumberOfPointsChangedEvent?.Invoke(_supportMode, (int)nudNumberOfPoints.Value);
        }
    }
}
