/*
 * Writes Intel HEX text to a file. WriteData splits a byte range into data records of at most
 * MAX_DATARECORD_SIZE bytes. Whenever the upper 16 address bits differ from the last ones written,
 * it first emits an extended linear address record. Each record is built as an IntelHexRecord and
 * passed to WriteRecord, which computes the checksum and formats the line. The last upper address
 * is kept across WriteData calls, so calls in the same 64 KB region share one address record, and
 * FileClose must be the final call because it closes the writer.
 */
using System;
using System.IO;

namespace ApplicationBuilder.HelperClasses
{
    class IntelHexWriter
    {
        /// <summary>
        /// Payload limit per record in bytes, replaced by the constructor; it also sizes every
        /// record's data buffer, so it must be at least 2 for the extended address record to fit.
        /// </summary>
        readonly public int MAX_DATARECORD_SIZE = 32;

        private StreamWriter outputStream;
        
        private uint destinationAddress;
        private ushort destinationHighAddress, destinationLowAddress;
        /// <summary>
        /// Starts outside the ushort range so the very first record written is always preceded by
        /// an extended address record.
        /// </summary>
        private uint previousDestinationHighAddress = 0xFFFFFFFF;

        /// <summary>
        /// The writer is opened with append set to false, so an existing file at filePath is
        /// replaced.
        /// </summary>
        public IntelHexWriter(string filePath, int dataRecordLength=32)
        {
            MAX_DATARECORD_SIZE = dataRecordLength;

            this.outputStream = new StreamWriter(filePath, false);
        }

        /// <summary>
        /// Writes length bytes of data starting at index offset, placed from virtualOffset up.
        /// Example with the default limit 32 and length 70: records of 32, 32 and 6 bytes at low
        /// addresses +0, +0x20 and +0x40. A length of 0 writes nothing.
        /// </summary>
        public void WriteData(uint virtualOffset, byte[] data, int offset, int length)
        {
            int recordLength = 0, totalLengthRemaining = 0, dataBytesWritten;

            destinationAddress = virtualOffset;

            dataBytesWritten = offset;
            // Any positive value only gets the loop started; the real remainder is computed at the
            // top of each pass.
            totalLengthRemaining = 0xFFFF;
            while (totalLengthRemaining > 0)
            {
                // Splits the running address into the upper half for the address record and the
                // lower half carried in the data record itself.
                destinationHighAddress = (ushort)(destinationAddress >> 16);
                destinationLowAddress = (ushort)(destinationAddress & 0xFFFF);

                totalLengthRemaining = (length+offset) - dataBytesWritten;
                if (totalLengthRemaining == 0)
                {
                    break;
                }

                if (totalLengthRemaining > MAX_DATARECORD_SIZE)
                {
                    recordLength = MAX_DATARECORD_SIZE;
                }
                else
                {
                    recordLength = totalLengthRemaining;
                }

                // The ushort widens to uint for this comparison, so the 0xFFFFFFFF start value can
                // never match.
                if (destinationHighAddress != previousDestinationHighAddress)
                {
                    WriteExtendedLiniairAddressRecord(destinationHighAddress);
                    previousDestinationHighAddress = destinationHighAddress;
                }

                WriteDataRecord(destinationLowAddress, data, dataBytesWritten, recordLength);

                destinationAddress += (uint)recordLength;
                dataBytesWritten += recordLength;
            }
        }
        /// <summary>
        /// Writes the end-of-file record, then flushes and closes the writer; any later write on
        /// this object throws.
        /// </summary>
        public void FileClose()
        {
            WriteEndOfFileRecord();
            outputStream.Flush();
            outputStream.Close();
        }

        /// <summary>
        /// Stores the upper 16 address bits big-endian in two data bytes, for example upper half
        /// 0x0800 gives the line :020000040800F2.
        /// </summary>
        private void WriteExtendedLiniairAddressRecord(ushort address)
        {
            IntelHexRecord hexrecord = new IntelHexRecord(MAX_DATARECORD_SIZE);

            hexrecord.dataLen = 0x02;
            hexrecord.address = 0x00;
            hexrecord.data[0] = (byte)((address & 0xFF00) >> 8);
            hexrecord.data[1] = (byte)((address & 0x00FF));
            hexrecord.type = IntelHexRecord.RECORD_TYPE.EXTENDED_LINIAIR_ADDRESS_RECORD;
            WriteRecord(hexrecord);
        }
        private void WriteDataRecord(ushort address, byte[] data, int offset, int length)
        {
            IntelHexRecord hexrecord = new IntelHexRecord(MAX_DATARECORD_SIZE);
            hexrecord.type = IntelHexRecord.RECORD_TYPE.DATA_RECORD;
            hexrecord.address = address;
            hexrecord.dataLen = length;

            Buffer.BlockCopy(data, offset, hexrecord.data, 0, length);
            WriteRecord(hexrecord);
        }
        private void WriteEndOfFileRecord()
        {
            IntelHexRecord hexrecord = new IntelHexRecord(MAX_DATARECORD_SIZE);

            hexrecord.dataLen = 0x00;
            hexrecord.address = 0x00;
            hexrecord.type = IntelHexRecord.RECORD_TYPE.END_OF_FILE_RECORD;
            WriteRecord(hexrecord);
        }

        /// <summary>
        /// The checksum is the two's complement of the byte sum of length, type, both address bytes
        /// and the data, so all bytes of a line add to zero mod 256; the end-of-file record sums to
        /// 1 and becomes :00000001FF.
        /// </summary>
        private void WriteRecord(IntelHexRecord record)
        {
            byte checksum = 0; int i = 0;

            checksum += (byte)record.dataLen;
            checksum += (byte)record.type;
            checksum += (byte)record.address;
            checksum += (byte)((record.address & 0xFF00) >> 8);

            for (i = 0; i < record.dataLen; i++)
            {
                checksum += record.data[i];
            }

            record.checksum = (byte)(~checksum + 1);

            outputStream.Write(":");
            outputStream.Write(record.dataLen.ToString("X2"));
            outputStream.Write(record.address.ToString("X4"));
            outputStream.Write(((int)(record.type)).ToString("X2"));

            for(int j=0; j < record.dataLen; j++)
            {
                outputStream.Write(record.data[j].ToString("X2"));
            }

            outputStream.Write(record.checksum.ToString("X2"));
            outputStream.Write(Environment.NewLine);
        }

        /// <summary>
        /// Mutable fields filled by the Write helpers; only the first dataLen bytes of data are
        /// checksummed and written.
        /// </summary>
        private class IntelHexRecord
        {
            public int dataLen;
            public ushort address;
            public RECORD_TYPE type;
            public byte[] data;
            public byte checksum;
            public IntelHexRecord(int recordSize)
            {
                data = new byte[recordSize];
            }

            /// <summary>
            /// Each value is the type code written as two hex digits after the address.
            /// </summary>
            public enum RECORD_TYPE
            {
                DATA_RECORD = 0x00,
                END_OF_FILE_RECORD = 0x01,
                EXTENDED_SEGMENT_RECORD = 0x02,
                START_SEGMENT_RECORD = 0x03,

                EXTENDED_LINIAIR_ADDRESS_RECORD=0x04,
                START_LINIAIR_ADDRESS_RECORD = 0x05
            }
        }
    }
}
