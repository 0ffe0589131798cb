using System;
using System.Globalization;
using System.IO;

namespace LibGIS.Net
{
    /// <summary>
    /// Reads an Intel HEX file one record (line) at a time. Status stays Good while records are
    /// read; it becomes Eof at the end-of-file record or the end of the stream, and Error on a
    /// malformed record (bad characters or length, wrong checksum, unknown record type), after which
    /// Read returns null.
    /// </summary>
    public class IntelHex
    {
        public enum RECORD_TYPE
        {
            DATA_RECORD = 0x00,
            END_OF_FILE_RECORD = 0x01,
            EXTENDED_SEGMENT_ADDRESS_RECORD = 0x02,
            START_SEGMENT_ADDRESS_RECORD = 0x03,
            EXTENDED_LINEAR_ADDRESS_RECORD = 0x04,
            START_LINEAR_ADDRESS_RECORD = 0x05
        }

        public enum STATUS
        {
            Good,
            Eof,
            Error
        }

        public STATUS Status { get; private set; } = STATUS.Good;

        public IntelHexStructure Read(StreamReader reader)
        {
            if (Status != STATUS.Good)
                return null;

            string line;
            do
            {
                line = reader.ReadLine();
            } while (line != null && line.Trim().Length == 0);

            if (line == null)
            {
                Status = STATUS.Eof;
                return null;
            }

            // ':' length(1) address(2) type(1) data(length) checksum(1), each byte as two hex digits.
            line = line.Trim();
            if (line.Length < 11 || line[0] != ':' || (line.Length % 2) != 1)
                return Fail();

            byte[] bytes = new byte[(line.Length - 1) / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(line.Substring(1 + i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
                    return Fail();
            }

            int dataLen = bytes[0];
            if (bytes.Length != dataLen + 5)
                return Fail();

            // All bytes of a record, checksum included, add up to zero (mod 256).
            byte sum = 0;
            foreach (byte b in bytes)
                sum += b;
            if (sum != 0 || !Enum.IsDefined(typeof(RECORD_TYPE), (int)bytes[3]))
                return Fail();

            IntelHexStructure record = new IntelHexStructure();
            record.dataLen = dataLen;
            record.address = (UInt16)((bytes[1] << 8) | bytes[2]);
            record.type = (RECORD_TYPE)bytes[3];
            record.data = new byte[dataLen];
            Buffer.BlockCopy(bytes, 4, record.data, 0, dataLen);
            record.checksum = bytes[bytes.Length - 1];

            if (record.type == RECORD_TYPE.END_OF_FILE_RECORD)
                Status = STATUS.Eof;

            return record;
        }

        private IntelHexStructure Fail()
        {
            Status = STATUS.Error;
            return null;
        }
    }
}
