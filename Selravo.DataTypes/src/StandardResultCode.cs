namespace Selravo.DataTypes
{
    /// <summary>
    /// Result codes that devices report, e.g. the 16-bit status of a list entry (0 for a valid entry).
    /// </summary>
    public static class StandardResultCode
    {
        public enum ErrorNumbers : short
        {
            NO_ERROR = 0,
            NONE = NO_ERROR,
            /// <summary>
            /// No status known (yet); the entry status before one was read.
            /// </summary>
            STATUS_IGNORE = -1
        }
    }
}
