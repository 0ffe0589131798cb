/*
 * Holds a UTC time as unsigned seconds since the Unix epoch and converts it between DateTime, the
 * 4-byte device layout and the text form "yyyy-MM-dd HH:mm:ss". Every conversion reads or writes
 * the one _epochSeconds field.
 */
using System;
using System.Globalization;

namespace Selravo.DataTypes
{
    /// <summary>
    /// Point in time (UTC) stored on the device as 32-bit unsigned seconds since 1970-01-01.
    /// </summary>
    public class EpochTimestamp32Bit : ISelravoDatatype
    {
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private uint _epochSeconds;

        public EpochTimestamp32Bit() { }

        public EpochTimestamp32Bit(uint epochSeconds)
        {
            _epochSeconds = epochSeconds;
        }

        public EpochTimestamp32Bit(DateTime time)
        {
            // Converts to UTC first, so a local time maps to the same instant. The cast drops
            // fractional seconds; e.g. 1970-01-01 00:00:01.9 UTC gives 1.
            _epochSeconds = (uint)(time.ToUniversalTime() - EPOCH).TotalSeconds;
        }

        public uint GetEpochInt()
        {
            return _epochSeconds;
        }

        private DateTime ToDateTime()
        {
            return EPOCH.AddSeconds(_epochSeconds);
        }

        public string ToString(string format)
        {
            return ToDateTime().ToString(format);
        }

        public override string ToString()
        {
            return ToString("yyyy-MM-dd HH:mm:ss");
        }

        public void ParseByteArray(byte[] data, int index)
        {
            // Reads four bytes at index in the machine's byte order; ToByteArray writes the same
            // layout.
            _epochSeconds = BitConverter.ToUInt32(data, index);
        }

        public byte[] ToByteArray()
        {
            return BitConverter.GetBytes(_epochSeconds);
        }

        /// <summary>
        /// Reads the text that ToString writes (UTC).
        /// </summary>
        public void Parse(string value)
        {
            // AssumeUniversal with AdjustToUniversal reads the text as UTC and keeps the result in
            // UTC, so no local offset is added before EPOCH is subtracted.
            DateTime time = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            _epochSeconds = (uint)(time - EPOCH).TotalSeconds;
        }

        public string GetDocumentation()
        {
            return "Timestamp representation:" + System.Environment.NewLine +
                "U32BIT Seconds since 1-1-1970 00:00:00 UTC";
        }
    }
}
