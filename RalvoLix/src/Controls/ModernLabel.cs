/*
 * A Label that defaults to dark gray text and a light gray border drawn over the normal label
 * painting; an Empty or Transparent BorderColor turns the border off.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace RalvoLix.Controls
{
    public class ModernLabel : Label
    {
        [Description("Color of the border")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Empty;

        public ModernLabel() : base()
        {
            BorderColor = Color.LightGray;
            ForeColor = Color.DarkGray;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (BorderColor != Color.Empty && BorderColor != Color.Transparent)
            {
                using (var pen = new Pen(BorderColor))
                {
                    // Width - 1 and Height - 1 keep the outline's right and bottom edges inside
                    // the control.
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
