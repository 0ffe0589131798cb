/*
 * Draws a vertical level bar inside a WinForms user control: a filled rectangle whose height is
 * proportional to a value between a minimum and a maximum, with an optional name under it, tick
 * labels to its right and horizontal threshold lines across it. The Resize handler computes the
 * shared layout fields (name position, bar origin and bar height). OnPaint reads those fields and
 * converts each value to a pixel height through GetBarValueLocation. Every property setter stores
 * its value, reruns the layout handler directly and then invalidates, so each change is laid out
 * before the next paint. On each paint, the first matching entry in an optional list of color
 * ranges can override the fill color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using RalvoLix.Controls;

namespace RalvoLix.Controls
{
    public class BarLevelControl : System.Windows.Forms.UserControl
    {
        private string _valueName;
        /// <summary>
        /// Controls whether a name is laid out and drawn; only the ValueName setter changes it, so
        /// it stays true while the name is still null.
        /// </summary>
        private bool _valueNameEnabled = true;
        private string _valueUnit;
        /// <summary>
        /// Bar width in pixels; it also sets where the scale ticks start, three pixels to the right
        /// of the bar.
        /// </summary>
        private int _barWidth = 20;
        private Color _barFillColor = Color.Green;
        private bool _barDisplayScale = true;
        private Color _barBorderColor = Color.Black;
        /// <summary>
        /// Value range in data units; GetBarValueLocation maps this span onto _barHeight and treats
        /// a span of zero or less as an empty bar.
        /// </summary>
        private double _barMaximumValue = 100.0;
        private double _barMinimumValue = 0;
        private double _barValue = 75.0;
        /// <summary>
        /// Only the scale labels use the divider and the decimals; positions are computed from the
        /// undivided values.
        /// </summary>
        private double _barScaleValueDivider = 1.0;
        private int _barScaleValueDividerDecimals = 2;

        /// <summary>
        /// A null list means no threshold lines, default scale points (minimum, maximum, midpoint)
        /// or no color override. Lists are kept by reference, so editing one in place does not
        /// repaint until something else invalidates.
        /// </summary>
        private List<double> _thresholdMarkers = null;
        private List<double> _customScalePoints = null;
        private List<ColorRange> _customColorRanges = null;

        /// <summary>
        /// One fill-color rule with inclusive bounds, compared with the raw BarValue or, when
        /// isPercentage is set, with the value's position in the span as 0 to 100.
        /// </summary>
        public class ColorRange
        {
            internal double minimum;
            internal double maximum;
            internal Color ColorToSet;
            internal bool isPercentage;
            public ColorRange(double minimum, double maximum, Color colorToSet, bool isPercentage = false)
            {
                this.minimum = minimum;
                this.maximum = maximum;
                this.ColorToSet = colorToSet;
                this.isPercentage = isPercentage;
            }
        }

        /// <summary>
        /// Optional hook run by the BarValue setter; its return value is what gets stored, so it
        /// can clamp or convert incoming values.
        /// </summary>
        [Description("Convert value override"), Category("Events")]
        public delegate double NewValueCallback(BarLevelControl sender, double newValue);
        public NewValueCallback SetNewValueCallback = null;

        private string _toolTipText;

        /// <summary>
        /// Scale labels use this point size in the control's font family, and ticks are this many
        /// pixels long.
        /// </summary>
        private const int scaleMarkerTextSize = 8;
        private const int scaleMarkerWidth = 6;

        /// <summary>
        /// Created in the constructor so that ToolTipText can register text on this control.
        /// </summary>
        private ToolTip toolTip = null;

        public BarLevelControl()
        {
            InitializeComponent();
            this.toolTip = new ToolTip();
            // Double buffering avoids flicker from the full repaint that each Invalidate triggers.
            this.DoubleBuffered = true;
        }

        [Description("Name of the value"), Category("Appearance")]
        public string ValueName
        {
            get { return _valueName; }
            set
            {
                this._valueName = value;
                // Hiding the name gives its height back to the bar in the layout handler.
                if (this._valueName == string.Empty)
                {
                    this._valueNameEnabled = false;
                }
                else
                {
                    this._valueNameEnabled = true;
                }

                // The layout handler ignores its arguments, so calling it with nulls recomputes
                // positions for the new name size before the repaint.
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Unit of the value"), Category("Appearance")]
        public string ValueUnit
        {
            get { return _valueUnit; }
            set
            {
                this._valueUnit = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Width of the bar"), Category("Appearance")]
        public int BarWidth
        {
            get { return _barWidth; }
            set
            {
                this._barWidth = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Fill color of the bar"), Category("Appearance")]
        public Color BarFillColor
        {
            get { return _barFillColor; }
            set
            {
                this._barFillColor = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Display scale markers on the bar"), Category("Appearance")]
        public bool BarDisplayScale
        {
            get { return _barDisplayScale; }
            set
            {
                this._barDisplayScale = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Border color of the bar"), Category("Appearance")]
        public Color BarBorderColor
        {
            get { return _barBorderColor; }
            set
            {
                this._barBorderColor = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Minimum numeric value of the bar"), Category("Data")]
        public double BarMinimum
        {
            get { return _barMinimumValue; }
            set
            {
                this._barMinimumValue = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Minimum numeric value of the bar"), Category("Data")]
        public double BarMaximum
        {
            get { return _barMaximumValue; }
            set
            {
                this._barMaximumValue = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Current value of the bar"), Category("Data")]
        public double BarValue
        {
            get { return _barValue; }
            set
            {
                // With a callback, the stored value is the callback's result rather than the
                // incoming one, and the getter returns that result.
                if (SetNewValueCallback == null)
                {
                    this._barValue = value;
                }
                else
                {
                    this._barValue = SetNewValueCallback(this, value);
                }

                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Divide the set values (min/max/value) by this amount before displaying"), Category("Data")]
        public double BarScaleValueDivider
        {
            get { return _barScaleValueDivider; }
            set
            {
                this._barScaleValueDivider = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Number of decimals to round to after dividing"), Category("Data")]
        public int BarScaleValueDividerDigits
        {
            get { return _barScaleValueDividerDecimals; }
            set
            {
                this._barScaleValueDividerDecimals = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Current value of the bar"), Category("Appearance")]
        public List<double> BarThresholdMarkers
        {
            get { return _thresholdMarkers; }
            set
            {
                this._thresholdMarkers = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Custom scale points of the bar"), Category("Appearance")]
        public List<double> BarCustomScalePoints
        {
            get { return _customScalePoints; }
            set
            {
                this._customScalePoints = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        [Description("Custom color of the range according to value"), Category("Appearance")]
        public List<ColorRange> BarColorRange
        {
            get { return _customColorRanges; }
            set
            {
                this._customColorRanges = value;
                this.BarLevelControl_Resize(null, null);
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            base.OnPaint(pe);

            Color barFillColor = this.BarFillColor;

            // Ranges are checked in list order and the first match wins; if none matches,
            // BarFillColor is kept.
            if ( _customColorRanges != null )
            {
                foreach(ColorRange range in _customColorRanges)
                {
                    if(range.isPercentage == true)
                    {
                        // The percentage is the value's offset from the minimum divided by the span,
                        // so with range 0..200 a value of 50 gives 25.
                        double percentage = (this.BarValue - this.BarMinimum) / (this.BarMaximum - this.BarMinimum) * 100;

                        // A percentage range that fails to match moves on to the next range
                        // without testing the raw value.
                        if(percentage >= range.minimum && percentage <= range.maximum)
                        {
                            barFillColor = range.ColorToSet;
                            break;
                        }

                        continue;
                    }

                    if (this.BarValue >= range.minimum && this.BarValue <= range.maximum)
                    {
                        barFillColor = range.ColorToSet;
                        break;
                    }
                }
            }

            Font font = this.Font;
            Brush brushFill;
            Color foreColor; 
            Color borderColor = this.BarBorderColor;

            // A disabled control is drawn in light system colors whatever the fill and border
            // settings are.
            if (this.Enabled == true)
            {
                foreColor = this.ForeColor;
                brushFill = new SolidBrush(barFillColor);
            }
            else
            {
                foreColor = SystemColors.ControlLight;
                borderColor = SystemColors.ControlLight;
                brushFill = new SolidBrush(SystemColors.ControlLightLight);
            }
            
            Pen penBorder = new Pen(borderColor, 1.0F);

            // This replaces the ControlLight text color chosen above, so disabled name text is
            // LightGray.
            if(this.Enabled == false)
            {
                foreColor = Color.LightGray;
            }

            if (this._valueNameEnabled == true)
            {
                using (Brush brushName = new SolidBrush(foreColor))
                {
                    pe.Graphics.DrawString(this.ValueName, font, brushName, this._valueNameX, this._valueNameY);
                }
            }

            int barValueLocation = 0;
            int barFillPointsY = 0;

            // The bar fills from the bottom: with _barHeight 241 and a location of 181, the fill
            // starts 60 pixels below _barY and is 181 pixels tall.
            barValueLocation = this.GetBarValueLocation(this.BarValue);
            barFillPointsY = this._barHeight - barValueLocation;
            
            pe.Graphics.FillRectangle(brushFill, this._barX, this._barY + barFillPointsY, this._barWidth, barValueLocation);
            // The border is drawn after the fill so it stays visible over it.
            pe.Graphics.DrawRectangle(penBorder, this._barX, this._barY, this._barWidth, this._barHeight);

            if (this._barDisplayScale == true)
            {
                // Ticks start three pixels right of the bar, and labels start three pixels past
                // the tick's end.
                int lineStartX = this._barX + this.BarWidth + 3;
                int lineEndX = lineStartX + scaleMarkerWidth + 3;
                Font markerFont = new Font(this.Font.FontFamily, scaleMarkerTextSize);

                List<double> markerPoints;

                // Without custom points the scale shows the minimum, maximum and midpoint; a range
                // of 0 to 100 gives 0, 100 and 50.
                if (_customScalePoints == null) 
                {
                    markerPoints = new List<double>()
                    {
                        this.BarMinimum,
                        this.BarMaximum,
                        ((this.BarMaximum - this.BarMinimum) / 2) + this.BarMinimum ,
                    };
                }
                else 
                {
                    markerPoints = _customScalePoints;
                }

                foreach (double markerPoint in markerPoints)
                {
                    // The cast truncates toward zero, so the tick position and the label both use
                    // the whole-number part; 49.9 is placed and labelled as 49.
                    int markerPointRounded = (int)markerPoint;
                    int lineCurrentY = this._barY + (this._barHeight - this.GetBarValueLocation(markerPointRounded));

                    pe.Graphics.DrawLine(penBorder, lineStartX, lineCurrentY, lineStartX + scaleMarkerWidth, lineCurrentY);

                    string display;

                    if (_barScaleValueDivider != 1.0)
                    {
                        // A marker of 1500 with divider 1000 and two decimals shows 1.5; a divider
                        // of exactly 1.0 skips rounding and prints the integer.
                        display = Math.Round(markerPointRounded / _barScaleValueDivider, _barScaleValueDividerDecimals).ToString();
                    }
                    else 
                    {
                        display = markerPointRounded.ToString();
                    }

                    if (!string.IsNullOrWhiteSpace(this._valueUnit))
                    {
                        // The unit is appended with no separator, so 50 with unit % reads 50%.
                        display += this._valueUnit.ToString();
                    }

                    using (Brush brushLabel = new SolidBrush(borderColor))
                    {
                        // Labels use the border color rather than the text color and sit 8 pixels
                        // above the tick line.
                        pe.Graphics.DrawString(display, markerFont, brushLabel, lineEndX, lineCurrentY - 8);
                    }
                }

                markerFont.Dispose();
            }

            // Threshold lines span the bar's width at each marker's truncated value and are drawn
            // over the fill with the border pen.
            if (this._thresholdMarkers != null)
            {
                int lineStartX = this._barX ;
                int lineEndX = this._barX + this._barWidth;

                foreach (double thresholdMarker in this._thresholdMarkers)
                {
                    int thresholdMarkerRounded = (int)thresholdMarker;

                    int lineCurrentY = this._barY + (this._barHeight - this.GetBarValueLocation(thresholdMarkerRounded));

                    pe.Graphics.DrawLine(penBorder, lineStartX, lineCurrentY, lineEndX, lineCurrentY);
                }
            }

            // The fill brush and border pen are created on each paint and disposed here; the name
            // and label brushes are disposed by their using blocks.
            brushFill.Dispose();
            penBorder.Dispose();
        }

        /// <summary>
        /// Converts a data value to a height in pixels above the bar's bottom edge as the ceiling
        /// of _barHeight / span * (value - minimum), in float arithmetic. With _barHeight 241,
        /// range 0 to 100 and value 75: 2.41 * 75 = 180.75, giving 181. Results above _barHeight
        /// are capped to it, values below the minimum give a negative result, and a span of zero or
        /// less returns 0.
        /// </summary>
        private int GetBarValueLocation(double value)
        {
            int returnValue;
            double actualRange = this.BarMaximum - this.BarMinimum;

            if (actualRange > 0)
            {
                returnValue = (int)Math.Ceiling((double)((float)(this._barHeight / (float)(actualRange)) * (float)(value - (float)this.BarMinimum)));

                if (returnValue > this._barHeight)
                {
                    returnValue = this._barHeight;
                }

                return returnValue;
            }

            return 0;
        }

        /// <summary>
        /// Layout results written by BarLevelControl_Resize and read by OnPaint; they stay zero
        /// until the handler first runs.
        /// </summary>
        private int _valueNameX;
        private int _valueNameY;

        private int _barX;
        private int _barY;
        private int _barHeight;

        /// <summary>
        /// Lays out from top to bottom: the bar starts 8 pixels below the top padding, the name (if
        /// enabled) rests on the bottom padding, and the bar takes the rest minus 3 pixels. With
        /// Height 267, no padding and a 15-pixel name: name Y is 252, the bottom reserve is 15, and
        /// the bar height is 267 - (15 + 8) - 3 = 241. With the name hidden the reserve is just
        /// Padding.Bottom, giving 256.
        /// </summary>
        private void BarLevelControl_Resize(object sender, EventArgs e)
        {
            int currentY = 0;
            int bottomY = 0;
            int currentX = 0;
            SizeF sizeValueName  = new SizeF(0,0);

            currentX = this.Padding.Left;

            currentY = this.Padding.Top + 8;
            bottomY  = this.Height - this.Padding.Bottom;

            if (this._valueNameEnabled == true)
            {
                sizeValueName = TextRenderer.MeasureText(this._valueName, this.Font);
                this._valueNameX = currentX;
                this._valueNameY = bottomY - (int)sizeValueName.Height;

                // From here on, bottomY is the space reserved below the bar, measured up from the
                // bottom edge, not a Y coordinate.
                bottomY = this.Height - this._valueNameY;
            }
            else
            {
                bottomY = this.Padding.Bottom;
            }

            this._barHeight = (this.Height - (bottomY + currentY)) - 3;
            
            this._barY = currentY;
            // The bar is indented 3 pixels from the left padding.
            this._barX = currentX + 3;
        }

        /// <summary>
        /// The tooltip that appears when hovering over the control
        /// </summary>
        public string ToolTipText
        {
            // Setting the text registers it with the ToolTip for this control so that it shows on
            // hover.
            set
            {
                _toolTipText = value;
                this.toolTip.SetToolTip(this, this._toolTipText);
            }

            get { return _toolTipText; }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer components container, if present, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default font and size, and subscribes the layout handler to Resize only after
        /// the size is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarLevelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BarLevelControl";
            this.Size = new System.Drawing.Size(152, 267);
            this.Resize += new System.EventHandler(this.BarLevelControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
