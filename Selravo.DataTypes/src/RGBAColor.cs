using System;
using System.Drawing;

namespace Selravo.DataTypes
{
    /// <summary>
    /// Serializable colour (red, green, blue, alpha), for settings that are stored and read back.
    /// </summary>
    [Serializable]
    public class RGBAColor
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; } = 255;

        public RGBAColor() { }

        public RGBAColor(Color color)
        {
            R = color.R;
            G = color.G;
            B = color.B;
            A = color.A;
        }

        public Color ToColor()
        {
            return Color.FromArgb(A, R, G, B);
        }
    }
}
