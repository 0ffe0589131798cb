/*
 * Plain fields for one Intel HEX record: address, data, length, type, checksum.
 */
using System;

namespace LibGIS.Net
{
    public class IntelHexStructure
    {
        public UInt16 address;
        public byte[] data;
        public int dataLen;
        public IntelHex.RECORD_TYPE type;
        public byte checksum;
    }
}
