/*
 * A Panel that paints its Text as a title at the top-left and an optional one-pixel border,
 * reserving room so children placed by padding sit below the title. The public Padding shadows the
 * base one: its setter stores the requested value and writes an enlarged base.Padding, and Text,
 * AutoIndent and font changes re-run it through Padding = Padding so the reserve follows.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.ComponentModel;

namespace RalvoLix.Controls
{
    public class ModernGroupBox : Panel
    {
        private string _titleText; 
        private Padding _shadowPadding;
        private bool _autoIndent = true;

        [Browsable(true)]
        public override string Text {  get { return _titleText; } set { _titleText = value; this.Padding = this.Padding; } }

        [Browsable(true)]
        public bool AutoIndent { 
            get { return _autoIndent; }
            set { _autoIndent = value; this.Padding = this.Padding; }
        }

        [Description("Color of the border")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Empty;

        public new Padding Padding
        {
            get { return _shadowPadding; }
            set { _shadowPadding = value;

                var height = this.Font.Height;

                if (AutoIndent)
                {
                    // Example: requested padding 0, font height 15 and non-blank Text give a base
                    // Padding of (3, 27, 6, 3); with blank Text the top reserve is 0.
                    base.Padding = new Padding(_shadowPadding.Left + 3, (!string.IsNullOrWhiteSpace(this.Text) ? height + 12 : 0) + _shadowPadding.Top, _shadowPadding.Right + 6, _shadowPadding.Bottom + 3);
                }
                else
                {
                    base.Padding = new Padding(_shadowPadding.Left, (!string.IsNullOrWhiteSpace(this.Text) ? height + 6 : 0) + _shadowPadding.Top, _shadowPadding.Right, _shadowPadding.Bottom);
                }
            }
         }

        public ModernGroupBox()
        {
            FontChanged += (sender, arg) => { Padding = Padding; }; 
            Resize += ModernGroupBox_Resize;
        }

        private void ModernGroupBox_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!string.IsNullOrEmpty(Text))
            {
                // The title is drawn at the requested Left and Top padding, inside the space
                // reserved above the content.
                e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), _shadowPadding.Left, _shadowPadding.Top);
            }

            // Empty, the default, or Transparent leaves the border undrawn.
            if(BorderColor != Color.Empty && BorderColor != Color.Transparent)
            {
                using (var pen = new Pen(BorderColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
