/*
 * A TextBox subclass that lets the native control handle each paint message, then draws a
 * one-pixel border in BorderColor over its edges, plus a divider beside a vertical scrollbar when
 * one is enabled.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RalvoLix.Controls
{
    public class ModernTextbox : TextBox
    {
        const int WM_PAINT = 0x000F;

        [Description("Color of the border")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.LightGray;

        protected override void WndProc(ref Message m)
        {
            // Base painting runs first so the border lands on top of the native rendering instead
            // of being painted over.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                try
                {
                    // An Empty or Transparent BorderColor skips border drawing.
                    if (this.BorderColor != Color.Empty && this.BorderColor != Color.Transparent)
                    {
                        using (Graphics g = Graphics.FromHwnd(this.Handle))
                        using (Pen p = new Pen(this.BorderColor))
                        {
                            // Subtracting one keeps the rectangle inside the control; a 100x20 box
                            // draws from 0,0 to 99,19.
                            g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);

                            if (this.ScrollBars.HasFlag(ScrollBars.Vertical))
                            {
                                // The divider sits one system scrollbar width left of the right
                                // border.
                                g.DrawLine(p, this.Width - 1 - SystemInformation.VerticalScrollBarWidth, 0, this.Width - 1 - SystemInformation.VerticalScrollBarWidth, this.Height);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
