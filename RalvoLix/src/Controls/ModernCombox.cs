/*
 * A flat ComboBox that draws a one-pixel border and a divider before the drop-down button on top
 * of the system painting, and can stop the mouse wheel from changing the selected item. The
 * constructor wires the wheel handler and a resize handler that invalidates, so the border is
 * redrawn at the new size.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace RalvoLix.Controls
{
    public class ModernCombox : ComboBox
    {
        public bool EnableMousewheelItemChanging { get; set; }

        private const int WM_PAINT = 0x0F;

        [Description("Color of the border")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.LightGray;

        public ModernCombox() : base()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.DoubleBuffered = false;

            this.MouseWheel += ColoredCombox_MouseWheel;
            this.Resize += ModernCombox_Resize;
        }

        private void ModernCombox_Resize(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        private void ColoredCombox_MouseWheel(object sender, MouseEventArgs e)
        {
            // Marking the wheel event handled keeps the base control from moving the selection;
            // when EnableMousewheelItemChanging is true the wheel passes through.
            if (!EnableMousewheelItemChanging)
            {
                ((HandledMouseEventArgs)e).Handled = true;
            }
        }

        public int DrowpdownButtonWidth
        {
            get
            {
                return SystemInformation.HorizontalScrollBarArrowWidth + 1;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base window procedure paints first, so the border and divider drawn afterwards
            // stay on top of it.
            base.WndProc(ref m);

            if (m.Msg == WM_PAINT)
            {
                try
                {
                    using (var graphics = Graphics.FromHwnd(this.Handle))
                    using (var pen = new Pen(BorderColor))
                    {
                        graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                        graphics.DrawLine(pen, Width - DrowpdownButtonWidth, 0, Width - DrowpdownButtonWidth, Height);
                    }
                }
                catch { }
            }
        }
    }
}
