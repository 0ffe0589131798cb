// Stand-in for the generated resources of this assembly: the pictures are not part of the sources,
// so each one is a blank placeholder bitmap.
using System.Drawing;

namespace Selravo.ParameterInterface.GUI.Properties
{
    /// <summary>
    /// Each property is computed, not stored: every read calls Blank and returns a new Bitmap, so
    /// two reads of the same property never give the same object.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Bitmap(int, int) creates a 32-bit ARGB image of 16 by 16 pixels. Bitmap is IDisposable,
        /// and nothing here keeps or releases the objects it returns, so whoever takes one owns it.
        /// </summary>
        private static Bitmap Blank() => new Bitmap(16, 16);

        /// <summary>
        /// Two controls given this property each hold their own Bitmap, so disposing one image
        /// leaves the other usable.
        /// </summary>
        internal static Bitmap arrow_expand_horizontal => Blank();
        internal static Bitmap autorenew => Blank();
        internal static Bitmap bullet_gray => Blank();
        internal static Bitmap bullet_green => Blank();
        internal static Bitmap cancel => Blank();
        internal static Bitmap chart_line => Blank();
        internal static Bitmap check => Blank();
        internal static Bitmap check_box => Blank();
        internal static Bitmap check_box_uncheck => Blank();
        internal static Bitmap close_octagon_outline => Blank();
        internal static Bitmap console => Blank();
        internal static Bitmap control_pause => Blank();
        internal static Bitmap control_play => Blank();
        internal static Bitmap database_refresh => Blank();
        internal static Bitmap delete => Blank();
        internal static Bitmap developer => Blank();
        internal static Bitmap download_box_outline => Blank();
        internal static Bitmap edit => Blank();
        internal static Bitmap eraser => Blank();
        internal static Bitmap file_export_outline => Blank();
        internal static Bitmap file_import_outline => Blank();
        internal static Bitmap file_move_outline => Blank();
        internal static Bitmap format_list_checkbox => Blank();
        internal static Bitmap history => Blank();
        internal static Bitmap loading_spinner_circle_big => Blank();
        internal static Bitmap loading_spinner_circle_small => Blank();
        internal static Bitmap menu_dots => Blank();
        internal static Bitmap parameter => Blank();
        internal static Bitmap parameter_value_cache_refresh => Blank();
        internal static Bitmap parameter_value_edit => Blank();
        internal static Bitmap parameter_value_read => Blank();
        internal static Bitmap parameter_value_write => Blank();
        internal static Bitmap plus => Blank();
        internal static Bitmap reload => Blank();
        internal static Bitmap remove => Blank();
        internal static Bitmap stethoscope => Blank();
        /// <summary>
        /// Like every property above, this allocates on each read, so reading it inside a paint or
        /// update loop creates a new Bitmap each time.
        /// </summary>
        internal static Bitmap view_list_outline => Blank();
    }
}
