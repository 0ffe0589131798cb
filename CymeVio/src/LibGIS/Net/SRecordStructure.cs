/*
 * Plain record fields: 32-byte data buffer, 32-bit address, length, type, checksum.
 */
using System;

namespace LibGIS.Net
{
    public class SRecordStructure
    {
        public byte[] data = new byte[32];
        public UInt32 address;
        public int dataLen;
        public int type;
        public byte checksum;
    }
}
