using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using static Selravo.Programs.Brabemex.Pedelec2_5G.Controller.SupportModesManager;

namespace Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment
{
    /// <summary>
    /// The chart side of frmSupportAdjustment: one curve a support mode, and dragging its points
    /// (a point alone, with Shift the whole curve vertically, with Alt horizontally) within the
    /// controller's limits.
    /// </summary>
    public partial class frmSupportAdjustment
    {
        /// <summary>
        /// Draws every support mode as a curve in its colour; curves that were hidden stay hidden.
        /// </summary>
        private void DrawSupportModesChart()
        {
            var hiddenModes = CurveGraphLookupList.Where(item => !item.CurveItem.IsVisible).Select(item => item.SupportCurve).ToList();
            graphPane.CurveList.Clear();
            CurveGraphLookupList.Clear();

            for (int i = 0; i < motorController.SupportModes.Modes.Count; i++)
            {
                SupportMode mode = motorController.SupportModes.Modes[i];
                if (mode == null)
                    continue;

                PointPairList points = new PointPairList();
                foreach (SupportModePoint point in mode.DataPoints)
                {
                    points.Add(point.SpeedKmH, point.Power);
                }
                supportCurve = graphPane.AddCurve("Mode " + (i + 1), points, GetCurveColor(i), SymbolType.Circle);
                supportCurve.Symbol.Fill = new Fill(GetCurveColor(i));
                supportCurve.IsVisible = !hiddenModes.Contains(mode);
                CurveGraphLookupList.Add(new CurveGraphLookupItem(supportCurve, mode));
            }

            zedGraphControl.AxisChange();
            zedGraphControl.Invalidate();
        }

        /// <summary>
        /// Moves a point of a curve and of its support mode. The speed stays between the points
        /// beside it and within 0 and the maximum speed, the power within 0 and the maximum power
        /// (a limit that could not be read, 0, is not applied).
        /// </summary>
        private void setNewPointLocation(CurveItem curve, int pointIndex, double x, double y)
        {
            double minimumX = pointIndex > 0 ? curve.Points[pointIndex - 1].X : 0;
            double maximumX = pointIndex < curve.Points.Count - 1 ? curve.Points[pointIndex + 1].X : (_maximumSpeed > 0 ? _maximumSpeed : double.MaxValue);
            x = Math.Max(minimumX, Math.Min(maximumX, x));
            y = Math.Max(0, _maximumPower > 0 ? Math.Min(_maximumPower, y) : y);

            curve.Points[pointIndex].X = x;
            curve.Points[pointIndex].Y = y;

            SupportMode mode = getSupportModeByGraphCurve(curve);
            if (mode != null && pointIndex < mode.DataPoints.Count)
            {
                mode.DataPoints[pointIndex].SpeedKmH = x;
                mode.DataPoints[pointIndex].Power = (UInt16)Math.Round(y);
            }
        }

        /// <summary>
        /// Starts dragging the point nearest to the mouse.
        /// </summary>
        private bool zedGraphControl_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !graphPane.FindNearestPoint(e.Location, out CurveItem nearestCurve, out int nearestIndex) || nearestCurve == null)
                return false;

            isDraggingPoint = true;
            dragCurve = nearestCurve;
            dragIndex = nearestIndex;
            startPt = e.Location;
            startPair = new PointPair(nearestCurve.Points[nearestIndex]);
            graphPane.ReverseTransform(startPt, out mouseStartX, out mouseStartY);
            ShowSelectedPoint();
            return true;
        }

        private bool zedGraphControl_MouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (!isDraggingPoint)
                return false;

            graphPane.ReverseTransform(e.Location, out double mouseX, out double mouseY);
            double deltaX = mouseX - mouseStartX;
            double deltaY = mouseY - mouseStartY;
            mouseStartX = mouseX;
            mouseStartY = mouseY;

            if (shiftActive || altActive)
            {
                PointPair shift = shiftActive ? new PointPair(0, deltaY) : new PointPair(deltaX, 0);
                // A curve moving right is moved from its last point, so no point is held back
                // by a neighbour that has not moved yet.
                for (int n = 0; n < dragCurve.Points.Count; n++)
                {
                    setRelativeNewPointLocation(dragCurve, shift.X > 0 ? dragCurve.Points.Count - 1 - n : n, shift);
                }
            }
            else
            {
                setRelativeNewPointLocation(dragCurve, dragIndex, new PointPair(deltaX, deltaY));
            }

            unsavedChangesPending = true;
            ShowSelectedPoint();
            zedGraphControl.Invalidate();
            return true;
        }

        private void ShowSelectedPoint()
        {
            lblSelectionInfo.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSelectionInfo.Text = dragCurve.Label.Text + ", punt " + (dragIndex + 1) + ": " + Math.Round(dragCurve.Points[dragIndex].X, 1) + " km/h, " + Math.Round(dragCurve.Points[dragIndex].Y) + " W";
        }
    }
}
