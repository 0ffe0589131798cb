/*
 * Loads a motor controller's support modes, shows each one as a curve on a ZedGraph chart and
 * lists each one as a control in the side panel, where modes can be added, removed, resized or
 * hidden. The constructor sets up the chart from the controller's maximum power and maximum speed
 * parameters, and the Shown event then reads the modes from the device.
 * GenerateSupportModesControlsList is the shared rebuild step: load, save, add, remove and import
 * all change motorController.SupportModes.Modes and then call it. Edits set unsavedChangesPending,
 * a successful device load or save clears it, and FormClosing checks it before the form may close.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using static Selravo.Programs.Brabemex.Pedelec2_5G.Controller.SupportModesManager;
using RalvoLix.Forms;
using RalvoLix.Helper;
using ImageRes = Selravo.Programs.Brabemex.DealerTool.Properties.Resources;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

namespace Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment
{
    public partial class frmSupportAdjustment : Form
    {
        /// <summary>
        /// Hint shown when no point is being dragged; it is set in the constructor and restored by
        /// the mouse-up handler when a drag ends.
        /// </summary>
        private const string SELECTIONINFO_TEXT_NO_SELECTION = "Shift - Moves curve vertically\n\rAlt - Moves curve horizontally";

        /// <summary>
        /// Set by add, remove, import and point-count changes, and cleared only when a device load
        /// or save ends with DialogResult.OK.
        /// </summary>
        private volatile bool unsavedChangesPending = false;

        private Pedelec2_5G.MotorController motorController;
        /// <summary>
        /// Pairs chart curves with support modes; both lookup methods search it linearly and return
        /// null when no pair matches.
        /// </summary>
        private List<CurveGraphLookupItem> CurveGraphLookupList = new List<CurveGraphLookupItem>();
        /// <summary>
        /// Stays 0 if the maximum speed parameter read fails or returns null, which makes the X
        /// axis range 0 to 0.
        /// </summary>
        private double _maximumSpeed;
        private double _maximumPower;

        private LineItem supportCurve;
        GraphPane graphPane;
        private PointF startPt;
        private double mouseStartX;
        private double mouseStartY;
        /// <summary>
        /// Cleared by the mouse-up handler, which only resets the label and redraws when it was
        /// set.
        /// </summary>
        private bool isDraggingPoint;
        private CurveItem dragCurve;
        private int dragIndex;
        private PointPair startPair;

        /// <summary>
        /// Track whether Shift and Alt are held; the hint label ties Shift to vertical and Alt to
        /// horizontal curve moves.
        /// </summary>
        private bool shiftActive, altActive;


        /// <summary>
        /// InitializeComponent must run before zedGraphControl.GraphPane is read below, because the
        /// designer creates the control.
        /// </summary>
        public frmSupportAdjustment(Pedelec2_5G.MotorController motorController)
        {
            this.motorController = motorController;

            this.InitializeComponent();

            graphPane = zedGraphControl.GraphPane;
            
            // ZedGraph's own point editing is switched off; the form subscribes its own mouse
            // handlers instead.
            zedGraphControl.IsEnableHEdit = false;
            zedGraphControl.IsEnableVEdit = false;
            zedGraphControl.MouseUpEvent += zedGraphControl_MouseUpEvent;
            zedGraphControl.MouseDownEvent += zedGraphControl_MouseDownEvent;
            zedGraphControl.MouseMoveEvent += zedGraphControl_MouseMoveEvent;

            // Zooming is disabled so the fixed axis ranges set further down stay in place.
            zedGraphControl.IsEnableVZoom = false;
            zedGraphControl.IsEnableHZoom = false;
            zedGraphControl.IsEnableWheelZoom = false;
            zedGraphControl.IsEnableZoom = false;

            // Hide the Border
            graphPane.Border.IsVisible = false;

            // Don't scale fonts
            graphPane.IsFontsScaled = false;
            // No Graph-Title
            graphPane.Title.IsVisible = false;
            // No legend
            graphPane.Legend.IsVisible = false;
            
            graphPane.XAxis.MajorGrid.IsVisible = true;
            graphPane.YAxis.MajorGrid.IsVisible = true;

            // Disable Axis segment visualization
            graphPane.XAxis.IsAxisSegmentVisible = false;

            graphPane.XAxis.Scale.IsVisible = true;


            // Opposite tics lead to problems when equal sized chars are used. It causes label to shift group
            graphPane.XAxis.MajorTic.IsOpposite = false;
            graphPane.XAxis.MinorTic.IsOpposite = false;
            graphPane.XAxis.Type = AxisType.Linear;
            graphPane.XAxis.Title.Text = "Speed (KM/h)";

            // Disable Axis segment visualization
            graphPane.YAxis.IsAxisSegmentVisible = false;

            // Only show y axes
            graphPane.YAxis.Scale.IsVisible = true;


            // Opposite tics lead to problems when equal sized chars are used. It causes label to shift group
            graphPane.YAxis.MajorTic.IsOpposite = false;
            graphPane.YAxis.MinorTic.IsOpposite = false;
            graphPane.YAxis.Type = AxisType.Linear;

            graphPane.YAxis.Title.Text = "Power (Theoretic Watts)";

            // Change pane's background color
            graphPane.Chart.Fill = new Fill(Color.FromArgb(250, 250, 250));

            graphPane.Chart.Border.IsVisible = false;
            // Setup data to ZedGraph
            try
            {
                // Maximum (theroretic) power //
                double maximumPower;
                // ReadBlocking waits for the device on the UI thread; a null result skips the
                // reference line and leaves _maximumPower at 0.
                var value = motorController.GetParameterByID(Pedelec2_5G.MotorController.MOTORCONTROLLER_PARAMETERS.THEORETICAL_MAXIMUM_POWER).ReadBlocking();
                if (value != null)
                {
                    maximumPower = Convert.ToDouble(value);
                    _maximumPower = maximumPower;
                    // The XChartFractionYScale frame reads the X values as fractions of the chart
                    // width and the Y values as power, so the dashed line is horizontal at maximum
                    // power.
                    LineObj lo = new LineObj(Color.Red, graphPane.XAxis.Scale.Min, maximumPower, graphPane.XAxis.Scale.Max, maximumPower);
                    lo.IsClippedToChartRect = true;
                    lo.Location.CoordinateFrame = CoordType.XChartFractionYScale;
                    lo.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    lo.Line.Width = 1;
                    graphPane.GraphObjList.Add(lo);
                }
            }
            catch (Exception exc)
            {
                // A failed read is only logged to the console, and the Y axis maximum below is
                // then 0.
                Console.WriteLine("Unable to determine 'Maximum Power'. Exception:" + exc.Message);
            }

            try
            {
                // Maximum speed //
                double maximumSpeed;
                var value = motorController.GetParameterByID(Pedelec2_5G.MotorController.MOTORCONTROLLER_PARAMETERS.MAXIMUM_SPEED).ReadBlocking();
                if (value != null)
                {
                    maximumSpeed = Convert.ToDouble(value);
                    _maximumSpeed = maximumSpeed;
                    // Mirror of the power line: X is the speed value and Y is a chart fraction,
                    // giving a vertical dashed line at maximum speed.
                    LineObj lo = new LineObj(Color.Red, maximumSpeed, graphPane.YAxis.Scale.Min, maximumSpeed, graphPane.YAxis.Scale.Max);
                    lo.IsClippedToChartRect = true;
                    lo.Location.CoordinateFrame = CoordType.XScaleYChartFraction;
                    lo.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    lo.Line.Width = 1;
                    graphPane.GraphObjList.Add(lo);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("Unable to determine 'Maximum Speed'. Exception:" + exc.Message);
            }


            zedGraphControl.IsShowHScrollBar = false;
            zedGraphControl.IsShowVScrollBar = false;
            // With automatic scroll range off and both scroll bars hidden, the view stays fixed to
            // the scales set next.
            zedGraphControl.IsAutoScrollRange = false;

            this.zedGraphControl.GraphPane.XAxis.Scale.Min = 0;
            //Add 4% to end
            this.zedGraphControl.GraphPane.XAxis.Scale.Max = _maximumSpeed + ((_maximumSpeed / 100) * 4);
            this.zedGraphControl.GraphPane.XAxis.Scale.MaxAuto = false;

            this.zedGraphControl.GraphPane.YAxis.Scale.Min = 0;
            //Add 4% to end
            this.zedGraphControl.GraphPane.YAxis.Scale.Max = _maximumPower + ((_maximumPower / 100) * 4);
            this.zedGraphControl.GraphPane.YAxis.Scale.MaxAuto = false;

            // AxisChange recomputes the axis layout after the manual scale changes, and Invalidate
            // repaints the chart.
            this.zedGraphControl.AxisChange();
            this.zedGraphControl.Invalidate();

            lblSelectionInfo.Text = SELECTIONINFO_TEXT_NO_SELECTION;
            lblSelectionInfo.Font = new Font("Segoe UI", 9, FontStyle.Italic, GraphicsUnit.Point, 0);


            // The first device read starts once the form is visible; the handler is passed null
            // EventArgs, which it does not read.
            this.Shown += (object sender, EventArgs args) =>
            {
                btnLoadFromMotorController_Click(sender, null);
            };
        }

        /// <summary>
        /// A lower count truncates the list, for example from 5 points to 3 with RemoveRange(3, 2).
        /// A higher count appends only one point per call, 2 km/h past the last point at the same
        /// power, so the list must already hold at least one point.
        /// </summary>
        private void SupportModeNumberOfPointsChangedEvent(SupportMode curve, int newNumberOfPoints)
        {
            unsavedChangesPending = true;
            if(curve.DataPoints.Count > newNumberOfPoints)
            {
                int distance = curve.DataPoints.Count;
                curve.DataPoints.RemoveRange(newNumberOfPoints, distance - newNumberOfPoints);
                DrawSupportModesChart();
            } else if(curve.DataPoints.Count < newNumberOfPoints)
            {
                var lastPoint = curve.DataPoints.Last();
                curve.DataPoints.Add(new SupportModePoint((byte)(lastPoint.SpeedKmH + 2), lastPoint.Power));
                DrawSupportModesChart();
            }
        }

        /// <summary>
        /// The chart is redrawn before the lookup, so the visibility flag goes onto the curve the
        /// lookup returns after the redraw; Refresh then repaints it.
        /// </summary>
        private void SupportModeVisibilityChangedEvent(SupportMode curve, bool visible)
        {
            DrawSupportModesChart();
            this.getCurveBySupportMode(curve).IsVisible = visible;
            zedGraphControl.Refresh();
        }

        /// <summary>
        /// Both flags are set from the modifier state of every key press, so pressing any key
        /// without Shift held clears shiftActive. KeyPreview lets the form see keys even when a
        /// child control has focus.
        /// </summary>
        private void frmSupportAdjustment_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Shift)
            {
                this.shiftActive = true;
            } else
            {
                this.shiftActive = false;
            }

            if(e.Alt)
            {
                this.altActive = true;
            } else
            {
                this.altActive = false;
            }
        }

        /// <summary>
        /// Key release only clears flags; releasing Shift reports e.Shift as false and so ends the
        /// vertical mode.
        /// </summary>
        private void frmSupportAdjustment_KeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Shift)
            {
                this.shiftActive = false;
            }

            if (!e.Alt)
            {
                this.altActive = false;
            }
        }

        /// <summary>
        /// Ends any drag, restores the hint text and font, and relayouts the chart. Returning false
        /// leaves ZedGraph's default mouse-up handling in place.
        /// </summary>
        private bool zedGraphControl_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if(isDraggingPoint)
            {
                isDraggingPoint = false;
                lblSelectionInfo.Text = SELECTIONINFO_TEXT_NO_SELECTION;
                lblSelectionInfo.Font = new Font("Segoe UI", 9, FontStyle.Italic, GraphicsUnit.Point, 0);
                zedGraphControl.AxisChange();
                zedGraphControl.Invalidate();
            }
            return false;
        }

        /// <summary>
        /// Adds the offset to the point's current coordinates; for example (10, 200) with offset
        /// (2, -50) becomes (12, 150) and is passed to setNewPointLocation.
        /// </summary>
        private void setRelativeNewPointLocation(CurveItem curve, int pointIndex, PointPair relativeLocation)
        {
            setNewPointLocation(curve, pointIndex, curve.Points[pointIndex].X + relativeLocation.X, curve.Points[pointIndex].Y + relativeLocation.Y);
        }

        /// <summary>
        /// Indexes 0 to 14 each get a distinct color, and any other index, negative ones included,
        /// gets black.
        /// </summary>
        public static Color GetCurveColor(int index)
        {
            switch (index)
            {
                case 0: return Color.Green;
                case 1: return Color.Blue;
                case 2: return Color.Red;
                case 3: return Color.Magenta;
                case 4: return Color.DarkGoldenrod;
                case 5: return Color.Orange;
                case 6: return Color.MidnightBlue;
                case 7: return Color.Purple;
                case 8: return Color.SlateBlue;
                case 9: return Color.Gray;
                case 10: return Color.Teal;
                case 11: return Color.MediumSlateBlue;
                case 12: return Color.DarkOliveGreen;
                case 13: return Color.IndianRed;
                case 14: return Color.DarkViolet;
                default: return Color.Black;
            }
        }

        /// <summary>
        /// Rebuilds one control per non-null mode. If SupportModes is null, the method returns
        /// before touching the panel, the buttons or the chart.
        /// </summary>
        private void GenerateSupportModesControlsList()
        {
            if (motorController.SupportModes == null)
                return;

            //Remove event handlers
            foreach (SupportModeControl supCtrl in pnlSupportModes.Controls)
            {
                // Handlers are detached before the panel is cleared so the discarded controls no
                // longer call back into this form. The foreach cast expects every panel child to
                // be a SupportModeControl.
                supCtrl.SupportModeVisibilityChangedEvent -= this.SupportModeVisibilityChangedEvent;
                supCtrl.SupportModeNumberOfPointsChangedEvent -= this.SupportModeNumberOfPointsChangedEvent;
            }

            GUIHelper.InvokeIfRequired(pnlSupportModes, () => pnlSupportModes.Controls.Clear());

            for (int i = 0; i < motorController.SupportModes.Modes.Count; i++)
            {
                if (motorController.SupportModes.Modes[i] == null)
                    continue;

                // Determine if support mode's corresponding curve is currently visible //
                CurveItem curveItem = this.getCurveBySupportMode(motorController.SupportModes.Modes[i]);


                // Create control on canvas //
                var suppModeCtrl = new SupportModeControl(motorController.SupportModes.Modes[i]);
                suppModeCtrl.Dock = DockStyle.Top;
                if (curveItem != null)
                {
                    // A mode keeps its current curve visibility across rebuilds; a mode that has
                    // no curve yet starts visible.
                    suppModeCtrl.isVisible = curveItem.IsVisible;
                }
                else
                {
                    suppModeCtrl.isVisible = true;
                }

                // Subscribe to visibility changed events //
                suppModeCtrl.SupportModeVisibilityChangedEvent += SupportModeVisibilityChangedEvent;
                // Subscribe to number of points changed events //
                suppModeCtrl.SupportModeNumberOfPointsChangedEvent += SupportModeNumberOfPointsChangedEvent;

                // Add support mode to panel //
                GUIHelper.InvokeIfRequired(pnlSupportModes, () =>
                {
                    pnlSupportModes.Controls.Add(suppModeCtrl);
                    // Each control is docked Top and moved to the front of the z-order, so it
                    // docks below the ones added before it and the panel lists the modes in list
                    // order.
                    pnlSupportModes.Controls[pnlSupportModes.Controls.IndexOf(suppModeCtrl)].BringToFront();
                });
            }

            // Both counts include null entries, which the loop above skips.
            btnAddSupportMode.Enabled = (motorController.SupportModes.Modes.Count < MAXIMUM_SUPPORT_MODES);
            btnRemoveSuportMode.Enabled = (motorController.SupportModes.Modes.Count > 0);

            //Redraw curves
            DrawSupportModesChart();
        }

        /// <summary>
        /// The first pass raises any X that is below its predecessor to the predecessor plus 1, so
        /// X values 5 then 3 become 5 then 6. Equal X values are left alone, and a corrected point
        /// is the one compared with the next point. The second pass hands every point back to
        /// setNewPointLocation at its own coordinates.
        /// </summary>
        private void UpdateAllChartPointLocations()
        {
            foreach (var supportCurve in graphPane.CurveList)
            {
                // Correct points (in case position drag was too high/low) //
                for (int i = 0; i < supportCurve.Points.Count; i++)
                {
                    if(i > 0)
                    {
                        if(supportCurve.Points[i].X < supportCurve.Points[i - 1].X)
                        {
                            supportCurve.Points[i].X = supportCurve.Points[i - 1].X + 1;
                        }
                    }
                }

                for (int i = 0; i < supportCurve.Points.Count; i++)
                {
                    // Determine user defined target location //
                    setNewPointLocation(supportCurve, i, supportCurve.Points[i].X, supportCurve.Points[i].Y);
                }
            }
        }

        /// <summary>
        /// Links one chart curve to the SupportMode it draws; both fields are compared by reference
        /// in the lookups.
        /// </summary>
        private class CurveGraphLookupItem
        {
            public CurveItem CurveItem;
            public SupportMode SupportCurve;

            public CurveGraphLookupItem(CurveItem curve, SupportMode supportCurve)
            {
                this.CurveItem = curve;
                this.SupportCurve = supportCurve;
            }
        }

        private SupportMode getSupportModeByGraphCurve(CurveItem item)
        {
            foreach (var val in this.CurveGraphLookupList)
            {
                if (val.CurveItem == item)
                    return val.SupportCurve;
            }
            return null;
        }

        private CurveItem getCurveBySupportMode(SupportMode supportCurve)
        {
            foreach (var val in this.CurveGraphLookupList)
            {
                if (val.SupportCurve == supportCurve)
                    return val.CurveItem;
            }
            return null;
        }

        /// <summary>
        /// The read runs asynchronously and reports progress and completion to the wait dialog,
        /// whose ShowDialog blocks until it closes. Only an OK result clears the unsaved flag and
        /// rebuilds the panel; otherwise the old controls stay.
        /// </summary>
        private void btnLoadFromMotorController_Click(object sender, EventArgs e)
        {
            frmWaitProgressDialog waitDlg = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.ProgressAndStatus, "Reading supportmodes from device", this.motorController.SupportModes.CancelReadingSupportModes, true, true);

            this.motorController.SupportModes.ReadSupportModesFromMotorControllerAsync(waitDlg.ProgressChangedHandler, waitDlg.RunWorkerCompletedHandler);

            if (waitDlg.ShowDialog() == DialogResult.OK)
            {
                this.unsavedChangesPending = false;
                // InvokeIfRequired runs the rebuild on the UI thread when the call arrives from
                // another thread.
                GUIHelper.InvokeIfRequired(this, () => { GenerateSupportModesControlsList(); });
            }
        }

        private void btnSaveToMotorController_Click(object sender, EventArgs e)
        {
            // Unlike the load, this dialog is built without the fifth argument.
            frmWaitProgressDialog waitDlg = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.ProgressAndStatus, "Writing supportmodes to device", this.motorController.SupportModes.CancelWritingSupportCurves, true);

            this.motorController.SupportModes.WriteSupportModesToMotorControllerAsync(waitDlg.ProgressChangedHandler, waitDlg.RunWorkerCompletedHandler);

            if (waitDlg.ShowDialog() == DialogResult.OK)
            {
                this.unsavedChangesPending = false;
            }

            // The panel is rebuilt whatever the dialog result, but the unsaved flag is cleared
            // only on OK.
            GUIHelper.InvokeIfRequired(this, () => { GenerateSupportModesControlsList(); });
        }

        private void btnRemoveSuportMode_Click(object sender, EventArgs e)
        {
            // The flag is set even when the list is empty and nothing is removed.
            unsavedChangesPending = true;
            if (motorController.SupportModes.Modes.Count > 0)
            {
                // Only the last mode is ever removed.
                motorController.SupportModes.Modes.RemoveAt(motorController.SupportModes.Modes.Count - 1);
                GenerateSupportModesControlsList();
            }
        }

        private void btnAddSupportMode_Click(object sender, EventArgs e)
        {
            unsavedChangesPending = true;

            if (motorController.SupportModes.Modes.Count < MAXIMUM_SUPPORT_MODES)
            {
                List<SupportModePoint> list = new List<SupportModePoint>();
                // The parameter's implicit string conversion gives the value text that the
                // constructor's ReadBlocking stored.
                double devMaxPower = Convert.ToDouble((string)motorController.GetParameterByID(Pedelec2_5G.MotorController.MOTORCONTROLLER_PARAMETERS.THEORETICAL_MAXIMUM_POWER));
                double devMaxSpeed = Convert.ToDouble((string)motorController.GetParameterByID(Pedelec2_5G.MotorController.MOTORCONTROLLER_PARAMETERS.MAXIMUM_SPEED));
                
                // A new mode copies the last mode's points, each raised by a fifth of devMaxPower
                // / 15 times three, that is devMaxPower / 15; with a maximum of 750 every power
                // rises by 50. Slots past the last mode's point count continue from the previous
                // new point at +1 km/h and +1 power.
                if(motorController.SupportModes.Modes.Count > 0)
                {
                    SupportMode lastCurve = motorController.SupportModes.Modes.Last();
                    //Copy Coordinates from last curve with a power offset
                    for (int i = 0; i < MAXIMUM_POINTS_PER_MODE; i++)
                    {
                        if (i < lastCurve.DataPoints.Count)
                        {
                            list.Add(new SupportModePoint(lastCurve.DataPoints[i].SpeedKmH, (ushort)(lastCurve.DataPoints[i].Power + (devMaxPower / 15))));
                        }
                        else
                        {
                            list.Add(new SupportModePoint(list.Last().SpeedKmH + 1, (ushort)(list.Last().Power + 1)));
                        }
                    }
                } else
                {
                    //Create new curve
                    for (int i = 0; i < MAXIMUM_POINTS_PER_MODE; i++)
                    {
                        // This branch runs only when the list is empty, so Modes.Count is 0 and
                        // every point has power 0. Speeds are steps of Math.Round(devMaxSpeed /
                        // 10), which rounds halves to even: a maximum of 25 gives a step of 2 and
                        // speeds 0, 2, 4 and so on.
                        list.Add(new SupportModePoint(Math.Round(devMaxSpeed / 10, 0) * i, (ushort)(Math.Round(devMaxPower / 15, 0) * motorController.SupportModes.Modes.Count)));
                    }
                }
                motorController.SupportModes.Modes.Add(new SupportMode(list));
                // The mode is added, SupportModesListModified is called on the manager, and the
                // panel and chart are rebuilt.
                this.motorController.SupportModes.SupportModesListModified();
                
                GenerateSupportModesControlsList();
            }
            else
            {
                MessageBox.Show("Kan ondersteunings mode niet toevoegen." + Environment.NewLine + "Het maximum hoeveelheid ondersteuningsmodi is bereikt!", "Maximum bereikt.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExportToXML_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "XML file (*.xml)|*.xml";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The serializer is built from the runtime type of the Modes list, and the
                    // whole list is written to the chosen file.
                    XmlSerializer serializer = new XmlSerializer(this.motorController.SupportModes.Modes.GetType());
                    StreamWriter writer = new StreamWriter(sfd.FileName);
                    serializer.Serialize(writer, this.motorController.SupportModes.Modes);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the serializer or the file write ends up in this
                // message box.
                MessageBox.Show("Fout bij exporteren naar XML:" + Environment.NewLine + ex.Message, "Exporteer foutr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnImportFromXML_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "XML file (*.xml)|*.xml";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    XmlSerializer serializer = new XmlSerializer(this.motorController.SupportModes.Modes.GetType());
                    FileStream reader = new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read);
                    // The deserialized list replaces Modes entirely. If deserialization throws,
                    // Modes is left as it was and the error box is shown instead.
                    this.motorController.SupportModes.Modes = (List<SupportMode>)serializer.Deserialize(reader);
                    reader.Close();
                    motorController.SupportModes.SupportModesListModified();
                    unsavedChangesPending = true;
                    GenerateSupportModesControlsList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fout bij importeren XML:" + Environment.NewLine + ex.Message, "Importeer fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The user is asked only while unsaved changes are flagged, and answering No cancels the
        /// close.
        /// </summary>
        private void frmSupportAdjustment_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (unsavedChangesPending)
            {
                DialogResult result = MessageBox.Show("Dit scherm sluiten?\n Sommige veranderingen konden niet worden opgeslagen in de motor controller.", "Ondersteuning modi", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
