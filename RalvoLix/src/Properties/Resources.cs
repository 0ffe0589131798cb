// Stand-in for the generated resources of this assembly: the pictures are not part of the sources,
// so each one is a blank placeholder bitmap.
using System.Drawing;

namespace RalvoLix.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap add => Blank();
        internal static Bitmap arrow_left => Blank();
        internal static Bitmap arrow_right => Blank();
        internal static Bitmap cancel => Blank();
        internal static Bitmap chevron_triple_down => Blank();
        internal static Bitmap content_save => Blank();
        internal static Bitmap copy => Blank();
        internal static Bitmap delete => Blank();
        internal static Bitmap edit => Blank();
        internal static Bitmap eraser => Blank();
        internal static Bitmap eye_settings => Blank();
        internal static Bitmap file_document_outline => Blank();
        internal static Bitmap file_move_outline => Blank();
        internal static Bitmap folder_move_outline => Blank();
        internal static Bitmap menu_right => Blank();
        internal static Bitmap script_text_outline => Blank();
        internal static Bitmap stop_circle_outline => Blank();
    }
}
