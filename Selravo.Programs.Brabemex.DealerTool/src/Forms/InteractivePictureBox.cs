/*
 * Overlays interactive zones on a WinForms PictureBox whose image is fitted into the control.
 * Zones are stored in image-pixel coordinates and rescaled to control coordinates on every paint
 * and mouse event, using a single scale factor that fits the whole image and centres it on the
 * axis with leftover space. Paint draws each visible zone over the image, MouseMove switches the
 * cursor and shows a tooltip over interactive zones, and MouseUp runs the zone's action. A
 * disabled state replaces zone drawing with an optional fade and caption and turns off the mouse
 * handling. Dispose detaches the three handlers that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    /// <summary>
    /// Wraps a PictureBox that the caller creates and keeps; the wrapper only subscribes to its
    /// events and never disposes it.
    /// </summary>
    public class InteractivePicturebox : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose, after which every member that touches the control throws.
        /// </summary>
        public PictureBox _pictureBox;
        /// <summary>
        /// Zones are hit-tested in list order and painted in list order. Where zones overlap, the
        /// later zone is drawn on top, but the earlier zone receives the click.
        /// </summary>
        public BindingList<ClickableZone> clickableZones;
        /// <summary>
        /// At most one tooltip exists at a time. It is created on entering an interactive zone and
        /// disposed when the pointer moves off every interactive zone.
        /// </summary>
        private ToolTip activeTooltip = null;

        /// <summary>
        /// Passes through to the control's image; every scaling call reads this image's width and
        /// height.
        /// </summary>
        public Image Image
        {
            get
            {
                return _pictureBox.Image;
            }
            set
            {
                _pictureBox.Image = value;
            }
        }
        /// <summary>
        /// Subscribes to the control's events; call Dispose to unsubscribe them.
        /// </summary>
        public InteractivePicturebox(PictureBox pictureBox)
        {
            _pictureBox = pictureBox;

            //attach Paint event
            _pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this._pictureBox_Paint);

            //attach mouse events
            _pictureBox.MouseUp += new MouseEventHandler(this._pictureBox_MouseUp);
            _pictureBox.MouseMove += new MouseEventHandler(this._pictureBox_MouseMove);

            //init list of zones
            clickableZones = new BindingList<ClickableZone>();
        }

        /// <summary>
        /// The zone gets no action and no tooltip text, so MouseMove never treats it as
        /// interactive; it only paints, with its label, while its color is not Transparent.
        /// </summary>
        public ClickableZone AddLabelZone(PictureboxZone zone, Color color, string text, string toolTipTitle = null, string toolTipText = "")
        {
            ClickableZone newZone = new ClickableZone();
            newZone.zone = zone;
            newZone.color = color;
            newZone.clickEvent = null;
            newZone.toolTipTitleText = null;
            newZone.toolTipText = null;
            newZone.labelText = text;
            clickableZones.Add(newZone);
            return newZone;
        }

        /// <summary>
        /// The zone counts as interactive when it has an action or a tooltip text that is not
        /// whitespace; with the default "" it shows the hand cursor only if an action is given.
        /// Keep the returned object to recolor or reshape the zone later.
        /// </summary>
        public ClickableZone AddClickableZone(PictureboxZone zone, Color color , Action clickEvent = null, string toolTipTitle=null, string toolTipText = "")
        {
            ClickableZone newZone = new ClickableZone();
            newZone.zone = zone;
            newZone.color = color;
            newZone.clickEvent = clickEvent;
            newZone.toolTipTitleText = toolTipTitle;
            newZone.toolTipText = toolTipText;
            newZone.labelText = null;
            clickableZones.Add(newZone);
            return newZone;
        }

        /// <summary>
        /// Does not refresh the control: hit testing uses the new shape at once, but it appears on
        /// screen only at the next repaint.
        /// </summary>
        public void ChangePictureZone(ClickableZone clickableZone, PictureboxZone pictureboxZone)
        {
            clickableZone.zone = pictureboxZone;
        }

        /// <summary>
        /// A zone set to Color.Transparent is skipped by Paint but still reacts to hover and click.
        /// </summary>
        public void setZoneColor(ClickableZone zone, Color color)
        {
            zone.color=color;
            _pictureBox.Refresh();
        }

        /// <summary>
        /// Rescales each zone with the control's current size, so hit testing follows resizes
        /// without any stored state; returns the first matching zone, or null.
        /// </summary>
        private ClickableZone getClickZoneThatContainsPoint(Point p, Image image)
        {
            foreach(ClickableZone Z in clickableZones)
            if (Z.zone.containsScaledPoint(this, p, getScaledPosition(Z.zone.getUnscaledLocation(), image, _pictureBox.Width, _pictureBox.Height),
                 getScaledSize(Z.zone.getUnscaledSize(), image, _pictureBox.Width, _pictureBox.Height), image, _pictureBox.Width, _pictureBox.Height))
                {
                    return Z;
                }

            return null;
        }

        /// <summary>
        /// When true, Paint draws only the overlay and both mouse handlers do nothing. Writing this
        /// field directly does not repaint; setDisabledStatus does.
        /// </summary>
        public bool _disableState = false;
        private string _disableOverlayText = null;
        private Color _disableOverlayTextColor;
        private bool _disableOverlayFadeImage;

        /// <summary>
        /// Stores the overlay settings and repaints so the change shows immediately.
        /// </summary>
        public void setDisabledStatus(bool disableState, string overlayText, Color textColor, bool fadeImage)
        {
            _disableState = disableState;
            _disableOverlayText = overlayText;
            _disableOverlayTextColor = textColor;
            _disableOverlayFadeImage = fadeImage;
            _pictureBox.Refresh();
        }

        /// <summary>
        /// Maps an image-pixel point to control coordinates. Example: an 800x400 image in a 400x400
        /// box gives rI=2 and rB=1, so L=0.5, the scaled height is 200 and Diff=100; the point
        /// (100,100) becomes (50,150). Results are truncated to int.
        /// </summary>
        public Point getScaledPosition(Point p, Image Image, int canvasWidth, int canvasheight)
        {
            Point scaled = new Point();

            int imgWidth = Image.Width;
            int imgHeight = Image.Height;
            int boxWidth = canvasWidth;
            int boxHeight = canvasheight;

            float rI = (float)imgWidth / imgHeight;
            float rB = (float)boxWidth / boxHeight;

            // The image is relatively wider than the box, so its width fills the box and the empty
            // bands are above and below; otherwise the height fills the box and the bands are left
            // and right.
            if (rI >= rB)
            {

                float L = (float)boxWidth / imgWidth;

                float LnewScaled = imgHeight * L;
                float Diff = (boxHeight - LnewScaled) / 2;

                scaled.X = (int)(p.X * L);
                scaled.Y = (int)(p.Y * L + Diff);

            }
            else
            {
                // Example: a 400x800 image in a 400x400 box gives L=0.5, a scaled width of 200 and
                // Diff=100, so the X coordinate is shifted by 100.
                float L = (float)boxHeight / imgHeight;

                float LnewScaled = imgWidth * L;
                float Diff = Math.Abs(boxWidth - LnewScaled) / 2;


                scaled.X = (int)(p.X * L + Diff);
                scaled.Y = (int)(p.Y * L);

            }


            return scaled;
        }

        /// <summary>
        /// Uses the same factor L as getScaledPosition but adds no offset, because a size is not
        /// moved by the centring. Example: 60x40 at L=0.5 becomes 30x20. Each part is truncated
        /// separately, so edges can differ by a pixel from scaling the far corner.
        /// </summary>
        public Size getScaledSize(Size p, Image image, int canvasWidth, int canvasHeight)
        {
            Size scaled = new Size();

            int imgWidth = image.Width;
            int imgHeight = image.Height;
            int boxWidth = canvasWidth;
            int boxHeight = canvasHeight;

            float rI = (float)imgWidth / imgHeight;
            float rB = (float)boxWidth / boxHeight;

            if (rI >= rB)
            {
                float L = (float)boxWidth / imgWidth;
                scaled.Width = (int)(p.Width * L);
                scaled.Height = (int)(p.Height * L);

            }
            else
            {
                float L = (float)boxHeight / imgHeight;
                scaled.Width = (int)(p.Width * L);
                scaled.Height = (int)(p.Height * L);
            }

            return scaled;
        }


        /// <summary>
        /// Reacts to the release of any mouse button. Any exception the zone's action throws is
        /// caught and dropped here.
        /// </summary>
        private void _pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (_disableState == false)
            {
                ClickableZone clickedZone;
                clickedZone = getClickZoneThatContainsPoint(e.Location, _pictureBox.Image);
                if(clickedZone!=null)
                try
                {
                    if (clickedZone.clickEvent != null)
                        clickedZone.clickEvent();
                }
                catch { }
            }
        }

        /// <summary>
        /// Any exception raised while hit testing or showing the tooltip is caught and dropped, so
        /// the cursor and tooltip stay as they were.
        /// </summary>
        private void _pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_disableState == false)
            {
                try
                {
                    ClickableZone hoverZone = getClickZoneThatContainsPoint(e.Location, _pictureBox.Image);

                    if (hoverZone != null)
                    {
                        // Interactive means the zone has an action or non-blank tooltip text. A
                        // label-only zone falls through to the reset below, as empty space does.
                        if (hoverZone.clickEvent != null || !string.IsNullOrWhiteSpace(hoverZone.toolTipText))
                        {
                            // use hand symbol for clickable zones
                            _pictureBox.Cursor = Cursors.Hand;
                            
                            // display tooltip
                            if (activeTooltip == null && !string.IsNullOrWhiteSpace(hoverZone.toolTipText))
                            {
                                activeTooltip = new ToolTip();
                                activeTooltip.ToolTipTitle = hoverZone.toolTipTitleText;
                                activeTooltip.Show(hoverZone.toolTipText, (PictureBox)sender, e.Location);
                            }
                            // Returning here keeps the current tooltip and the hand cursor for as
                            // long as the pointer stays over an interactive zone.
                            return;
                        }                            
                    }
                    // remove tooltip
                    if (activeTooltip != null)
                    {
                        activeTooltip.Hide((PictureBox)sender);
                        activeTooltip.Dispose();
                        activeTooltip = null;
                    }
                    _pictureBox.Cursor = Cursors.Arrow;
                }
                catch {}
            }
        }     

        /// <summary>
        /// Draws on top of what the PictureBox has already painted. When disabled, it draws the
        /// overlay instead of the zones.
        /// </summary>
        private void _pictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (_disableState)
            {
                if (_disableOverlayFadeImage)
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(230, 255, 255, 255)), new Rectangle(0, 0, _pictureBox.Width, _pictureBox.Height));

                if (!String.IsNullOrEmpty(_disableOverlayText))
                    using (Font fnt = new Font("Arial", (_pictureBox.Width/12)))
                    {
                        StringFormat stringformat = new StringFormat();
                        stringformat.LineAlignment = StringAlignment.Center;
                        stringformat.Alignment = StringAlignment.Center;
                        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        e.Graphics.DrawString(_disableOverlayText, fnt, new SolidBrush(_disableOverlayTextColor), _pictureBox.ClientRectangle, stringformat);
                    }
            
            }
            else
            {
                // Antialiasing smooths the ellipse and polygon edges of the zones.
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                foreach (ClickableZone Z in clickableZones)
                    if (Z.color != Color.Transparent)
                    {

                        // Positions and sizes are computed fresh on each paint from the current
                        // image and control size, matching the hit-test math exactly.
                        Z.zone.drawScaled(this, e.Graphics, Z.color, getScaledPosition(Z.zone.getUnscaledLocation(), _pictureBox.Image, _pictureBox.Width, _pictureBox.Height),
                        getScaledSize(Z.zone.getUnscaledSize(), _pictureBox.Image, _pictureBox.Width, _pictureBox.Height),
                           _pictureBox.Image, _pictureBox.Width, _pictureBox.Height, Z.labelText);


                    }
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        public void Dispose()
        {
             _pictureBox.Paint -= new System.Windows.Forms.PaintEventHandler(this._pictureBox_Paint);
            _pictureBox.MouseUp -= new MouseEventHandler(this._pictureBox_MouseUp);
            _pictureBox.MouseMove -= new MouseEventHandler(this._pictureBox_MouseMove);
            _pictureBox = null;
        }

        /// <summary>
        /// Mutable data for one zone: its shape, optional action, draw color, tooltip title and
        /// text, and optional label.
        /// </summary>
        public class ClickableZone
        {
            public PictureboxZone zone;            
            public Action clickEvent;
            public Color color;
            public string toolTipTitleText;
            public string toolTipText;
            public string labelText;
        }


        /// <summary>
        /// Axis-aligned rectangle zone drawn with a fill at alpha 80, an optional label and a
        /// border at alpha 200.
        /// </summary>
        public class PictureboxSquareZone : PictureboxZone
        {
            private Point unscaledLocation;
            private Size unscaledSize;
            
            public PictureboxSquareZone(Point location, Size size)
            {
                unscaledLocation = location;
                unscaledSize = size;
            }
            public Point getUnscaledLocation()
            {
                return unscaledLocation;
            }
            public Size getUnscaledSize()
            {
                return unscaledSize;
            }
            public void drawScaled(InteractivePicturebox parent, Graphics graphics, Color color, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight, string labelText = null)
            {

                Rectangle rect = new Rectangle(scaledPoint, scaledSize);

                // actual fill box
                graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, color.R, color.G, color.B)), rect);

                if (!string.IsNullOrWhiteSpace(labelText))
                {
                    StringFormat stringformat = new StringFormat();
                    stringformat.Alignment = StringAlignment.Center;
                    stringformat.LineAlignment = StringAlignment.Center;
                    // The label's font size is half the scaled rectangle height, so the text grows
                    // and shrinks with the zone.
                    graphics.DrawString(labelText, new Font("Arial", (rect.Height/2)), Brushes.SlateGray, rect, stringformat);
                }

                //surrounding stroke
                graphics.DrawRectangle(new Pen(Color.FromArgb(200, color.R, color.G, color.B), 1.9f), rect);


            }
            /// <summary>
            /// Rectangle.Contains includes the left and top edges and excludes the right and bottom
            /// ones.
            /// </summary>
            public bool containsScaledPoint(InteractivePicturebox parent, Point p, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int CanvasHeight)
            {                
                Rectangle rect = new Rectangle(scaledPoint, scaledSize);

                if (rect.Contains(p) == true)
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// Ellipse zone drawn with a fill at alpha 40 and a border at alpha 200; it draws no label.
        /// Its hit test uses the full bounding rectangle, including the corners outside the drawn
        /// ellipse.
        /// </summary>
        public class PictureboxRoundZone : PictureboxZone
        {
            private Point unscaledLocation;
            private Size unscaledSize;

            public PictureboxRoundZone(Point location, Size size)
            {
                unscaledLocation = location;
                unscaledSize = size;
            }
            public Point getUnscaledLocation()
            {
                return unscaledLocation;
            }
            public Size getUnscaledSize()
            {
                return unscaledSize;
            }
            public void drawScaled(InteractivePicturebox parent, Graphics graphics, Color color, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight, string labelText = null)
            {

                Rectangle rect = new Rectangle(scaledPoint, scaledSize);

                graphics.FillEllipse(new SolidBrush(Color.FromArgb(40, color.R, color.G, color.B)), rect);
                graphics.DrawEllipse(new Pen(Color.FromArgb(200, color.R, color.G, color.B), 1.9f), rect);
            }
            public bool containsScaledPoint(InteractivePicturebox parent, Point p, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight)
            {
                Rectangle rect = new Rectangle(scaledPoint, scaledSize);

                if (rect.Contains(p) == true)
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// Parallelogram whose top edge starts at the location and whose bottom edge is the same
        /// length, shifted left by bottomShift image pixels; a negative shift leans it the other
        /// way.
        /// </summary>
        public class PictureboxParallelogramZone : PictureboxZone
        {
            private Point unscaledLocation;
            private Size unscaledSize;
            private int bottomShift;

            public PictureboxParallelogramZone(Point location, Size size, int bottomShift)
            {
                unscaledLocation = location;
                unscaledSize = size;
                this.bottomShift = bottomShift;
            }
            public Point getUnscaledLocation()
            {
                return unscaledLocation;
            }
            public Size getUnscaledSize()
            {
                return unscaledSize;
            }
            public void drawScaled(InteractivePicturebox parent, Graphics graphics, Color color, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight, string labelText = null)
            {
                Point[] points = new Point[4];

                // bottomShift is scaled as a width with the same factor as the zone. Example: 20
                // image pixels at L=0.5 becomes 10.
                int scaledBottomShift;
                Size unscaledTopShift = new Size(bottomShift, 0);
                scaledBottomShift = parent.getScaledSize(unscaledTopShift, image, canvasWidth, canvasHeight).Width;

                // Vertices in order: top-left, top-right, bottom-right, bottom-left.
                // containsScaledPoint builds the same four points so the drawn shape and the hit
                // area match.
                points[0].X = scaledPoint.X;
                points[0].Y = scaledPoint.Y;

                points[1].X = scaledPoint.X + scaledSize.Width;
                points[1].Y = scaledPoint.Y;

                points[2].X = scaledPoint.X + scaledSize.Width - scaledBottomShift;
                points[2].Y = scaledPoint.Y + scaledSize.Height;

                points[3].X = scaledPoint.X - scaledBottomShift;
                points[3].Y = scaledPoint.Y + scaledSize.Height;

                graphics.FillPolygon(new SolidBrush(Color.FromArgb(40, color.R, color.G, color.B)), points);
                graphics.DrawPolygon(new Pen(Color.FromArgb(200, color.R, color.G, color.B)), points);
            }
            //coordinates must now be adjusted on both screenspace and imagecanvasspace
            public bool containsScaledPoint(InteractivePicturebox parent, Point testPoint, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight)
            {
                //now to check if in region

                List<Point> points = new List<Point>();

                // Same shifted vertices as drawScaled, so the point is tested against exactly the
                // drawn shape.
                int scaledBottomShift;
                Size unscaledTopShift = new Size(bottomShift, 0);
                scaledBottomShift = parent.getScaledSize(unscaledTopShift, image, canvasWidth, canvasHeight).Width;

                points.Add(new Point(scaledPoint.X, scaledPoint.Y));
                points.Add(new Point(scaledPoint.X + scaledSize.Width, scaledPoint.Y));
                points.Add(new Point(scaledPoint.X + scaledSize.Width - scaledBottomShift, scaledPoint.Y + scaledSize.Height));
                points.Add(new Point(scaledPoint.X - scaledBottomShift, scaledPoint.Y + scaledSize.Height));

                //for each side of polygon
                if (points.Count < 3) { return false; }

                // Even-odd ray cast: each edge crossed by a ray toward +X flips the flag. Example:
                // vertices (100,100),(200,100),(190,150),(90,150) and point (150,125). The left
                // edge meets y=125 at x=95, behind the point, and the right edge meets it at
                // x=195, in front, so there is one flip and the result is true.
                bool inPolygon = false;

                //defining the 'current' border of polygon
                Point poly1 = points[points.Count - 1];

                //for each vertex in polygon
                foreach (Point vertex in points)
                {
                    //if we've found a border that intersects the tested X
                    if ((testPoint.Y - poly1.Y) * (testPoint.Y - vertex.Y) < 0)
                    {
                        //if the X-intercept of the test point from the border line is in front, we've intersected with it so shift in polygon status
                        if ((((float)(testPoint.Y - poly1.Y) / (float)(vertex.Y - poly1.Y))) * (double)(vertex.X - poly1.X) + poly1.X >= (double)testPoint.X)
                            inPolygon = !inPolygon;
                    }
                    //a method to ensure that horizontals never count
                        //horizontals are such that polygon intersect with the testpoints height, where they're count isn't cumulative to the ongoing shifting 'inPolygon'
                    else if ((testPoint.Y == poly1.Y) && (testPoint.X < poly1.X) && (vertex.Y > testPoint.Y))
                    {
                        // The point lies level with an edge's start vertex to its right; the flip
                        // is counted only when the edge's other end lies below (larger Y). Two
                        // edges meeting at one vertex therefore add one flip when they continue in
                        // opposite directions, and zero or two flips at a peak or valley.
                        inPolygon = !inPolygon;
                    }
                    else if ((testPoint.Y == vertex.Y) && (testPoint.X < vertex.X) && (poly1.Y > testPoint.Y))
                    {
                        // Mirror of the case above for the edge's end vertex. A horizontal edge
                        // has no end below the point, so it never flips the flag.
                        inPolygon = !inPolygon;
                    }

                    //this is in order to firstly find the X intercept point on the border's line, then seeing if it's inthe front
                    //i.e., if the X intercept is forward in the X-Axis, then the line intersects on a ray cast forward from testpoint   
                            //given cartesian Y = mX + C, m(vertex.Y - testpoint.Y) + C = testPoint.X, where m(vertex.Y - testpoint.Y) is x,y ratio, C is x coordinate of line
                            //now broken down into ratio form, (testpoint.Y/ vertexDifference ) * x cord horizontal difference  + x cord = testpoint.X                           


                    poly1 = vertex;
                }

                // True for an odd number of crossings.
                return inPolygon;

            }
        }


        /// <summary>
        /// Shape contract: location and size are given in image pixels; drawScaled and
        /// containsScaledPoint receive the already-scaled values, plus the parent, image and canvas
        /// size so a shape can scale its own extra measurements, as the parallelogram does.
        /// </summary>
        public interface PictureboxZone
        {
            Point getUnscaledLocation();
            Size getUnscaledSize();

            void drawScaled(InteractivePicturebox parent, Graphics graphics, Color color, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight, string labelText = null);
            bool containsScaledPoint(InteractivePicturebox parent, Point p, Point scaledPoint, Size scaledSize, Image image, int canvasWidth, int canvasHeight);
        }

    }


}
