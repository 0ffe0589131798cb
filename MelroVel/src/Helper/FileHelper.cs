using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace MelroVel.Helper
{
    /// <summary>
    /// Collection of file helper functions
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Replace (all illegal) characters in a filename with empty character
        /// </summary>
        /// <param name="inputFilename">Original filename </param>
        /// <returns>Filtered filename</returns>
        public static string FilterFileName(string inputFilename)
        {
            // Each invalid character is removed rather than replaced, so "a:b?.txt" becomes
            // "ab.txt"; a name made only of invalid characters comes back empty. A null input
            // throws on the first Replace.
            string filteredFilename = inputFilename;

            // Remove illegal characters for file name
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            // Runs once per invalid character, so the cost grows with name length times the size
            // of the platform's invalid set.
            foreach (char invalidChar in invalidChars)
                filteredFilename = filteredFilename.Replace(invalidChar.ToString(), "");

            return filteredFilename;
        }
        /// <summary>
        /// Replace (all illegal) characters in a directory (path) with empty character
        /// </summary>
        /// <param name="inputDirectoryName">Original directory name (path)</param>
        /// <returns>Filtered directory (path)</returns>
        public static string FilterDirectoryName(string inputDirectoryName)
        {
            // Only invalid path characters are removed; separators and colons stay, so the result
            // can still be an invalid file name.
            string filteredDirectoryName = inputDirectoryName;

            // Remove illegal characters for file name
            char[] invalidChars = System.IO.Path.GetInvalidPathChars();
            foreach (char invalidChar in invalidChars)
                filteredDirectoryName = filteredDirectoryName.Replace(invalidChar.ToString(), "");

            return filteredDirectoryName;
        }

        /// <summary>
        /// Helper function to read guaranteed number of bytes from a file (or network) stream
        /// </summary>
        /// <param name="fileStream">Stream to read from</param>
        /// <param name="data">Target array for read bytes</param>
        /// <param name="numberOfBytes">Total number of bytes to read</param>
        /// <param name="offsetInTargetArray">Offset in target array (data) to start storing read bytes</param>
        /// <returns>Total number of read bytes, should be equal to numberOfBytes except if end of stream reached</returns>
        public static int ReadBytesGuaranteed(Stream fileStream, byte[] data, int numberOfBytes, int offsetInTargetArray)
        {
            /* What needs to be read */
            int streamDataOffset = offsetInTargetArray;
            // Offset and count are not checked against the array; the stream's Read throws if
            // offset plus count exceeds data.Length.
            int remainingBytesToRead = numberOfBytes;

            /* Sanity check
             *  Streams are fragmented and can give back an arbitrary number of bytes
             *  But we need the entire data 
             */
            while (remainingBytesToRead > 0)
            {
                /* Read request for arbitrary number of bytes */
                int bytesRead = fileStream.Read(data, streamDataOffset, remainingBytesToRead);

                /* Check for end of stream */
                if (bytesRead <= 0)
                    break;

                /* Update for next iteration (if required) */
                remainingBytesToRead -= bytesRead;
                // Both cursors move by the same amount, so the return value is simply the bytes
                // stored. Example: asking for 10 with reads of 4, 4 and then 0 returns 8.
                streamDataOffset += bytesRead;
            }

            /* Total number of bytes read */
            return (streamDataOffset - offsetInTargetArray);
        }
    }
}
