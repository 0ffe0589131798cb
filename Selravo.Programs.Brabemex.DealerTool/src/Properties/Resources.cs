// Stand-in for the generated resources of the dealer tool: the pictures are not part of the
// sources, so each one is a blank placeholder bitmap. The overview picture keeps the size that
// the click zones of frmMain are laid out on (legend row at y 530..570, x up to 805).
using System.Drawing;

namespace Selravo.Programs.Brabemex.DealerTool.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank(int width = 16, int height = 16) => new Bitmap(width, height);

        internal static Bitmap bike_status_background_infografic => Blank(850, 600);
        internal static Bitmap bullet_error => Blank();
        internal static Bitmap bullet_gray => Blank();
        internal static Bitmap check_boxes_series => Blank();
        internal static Bitmap color_adjustment_blue => Blank();
        internal static Bitmap error => Blank();
        internal static Bitmap error_log1 => Blank();
        internal static Bitmap key => Blank();
        internal static Bitmap loading_spinner => Blank();
        internal static Bitmap printer => Blank();
        internal static Bitmap progress_spinner => Blank();
        internal static Bitmap screwdriver1 => Blank();
        internal static Bitmap screwdriver2 => Blank();
        internal static Bitmap table_go => Blank();
        internal static Bitmap xml_exports => Blank();
        internal static Bitmap xml_imports1 => Blank();
    }
}
