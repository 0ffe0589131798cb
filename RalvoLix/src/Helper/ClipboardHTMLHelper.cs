using System.Text;
using System.Windows.Forms;

namespace RalvoLix.Helper
{
    /// <summary>
    /// Puts an HTML fragment on the clipboard in the "HTML Format" that office programs paste as a
    /// table or formatted text.
    /// </summary>
    public static class ClipboardHTMLHelper
    {
        private const string Header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        private const string FragmentStart = "<html><body>\r\n<!--StartFragment-->";
        private const string FragmentEnd = "<!--EndFragment-->\r\n</body></html>";

        /// <summary>
        /// Copies the HTML fragment, and the plain text when it is not empty, to the clipboard.
        /// </summary>
        public static void CopyToClipboard(string htmlFragment, string plainText)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormats.Html, GetClipboardHtml(htmlFragment));
            if (!string.IsNullOrEmpty(plainText))
            {
                dataObject.SetData(DataFormats.UnicodeText, plainText);
            }
            Clipboard.SetDataObject(dataObject, true);
        }

        /// <summary>
        /// The offsets in the header count UTF-8 bytes from the start of the whole text.
        /// </summary>
        private static string GetClipboardHtml(string htmlFragment)
        {
            int headerLength = string.Format(Header, 0, 0, 0, 0).Length;
            int startFragment = headerLength + Encoding.UTF8.GetByteCount(FragmentStart);
            int endFragment = startFragment + Encoding.UTF8.GetByteCount(htmlFragment);
            int endHtml = endFragment + Encoding.UTF8.GetByteCount(FragmentEnd);

            return string.Format(Header, headerLength, endHtml, startFragment, endFragment) +
                FragmentStart + htmlFragment + FragmentEnd;
        }
    }
}
