using System;
using System.Text;
using Selravo.DataTypes;


namespace CymeVio.Header
{
    /// <summary>
    /// Fixed little-endian layout of 78 bytes: ten 16-bit fields (20), two 32-bit fields (28), two
    /// 16-bit fields (32), compile time (36), then 42 ASCII SHA bytes (78). ParseByteArray and
    /// ToByteArray must keep the same field order.
    /// </summary>
    class CymeVioHeader_V2 : CymeVioHeader
    {
        public override int HEADER_VERSION { get => 2; }
        public override int HEADER_SIZE { get => 78; }

        /// <summary>
        /// Bytes before this offset (version and fileCRC) are left out of the file CRC, so the CRC
        /// field does not cover itself.
        /// </summary>
        public override int HEADER_CRC_EXCLUDE_OFFSET { get => 4; }

        public int GIT_SHA_STRING_SIZE { get => 42; }

        public override void ParseByteArray(Byte[] data, int index)
        {
            int i = index;
            // Checks the whole 78 bytes up front, so no read below can run past the end of the
            // array.
            if(data.Length < (index + HEADER_SIZE))
                throw new Exception("Insufficient data");


            // BitConverter uses host byte order, which is little-endian on the usual Windows hosts
            // this targets.
            this._headerVersion = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.fileCRC = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.targetDeviceType = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.targetBoardVersion = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.targetBusID = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.targetBootloaderType = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this._firmwareVersionMajor = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this._firmwareVersionMinor = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this._firmwareVersionBuild = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.firmwareSectionCRC = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this.firmwareStartAddress = BitConverter.ToUInt32(data, i);  i += sizeof(UInt32);
            this.sectionSize = BitConverter.ToUInt32(data, i);  i += sizeof(UInt32);
            this._firmwareBuildType = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            // Two bytes kept only so the compile time lands on a 4-byte boundary (offset 32). They
            // are kept and written back as read.
            this.memoryAllignment2 = BitConverter.ToUInt16(data, i);  i += sizeof(UInt16);
            this._firmwareCompileTime = BitConverter.ToUInt32(data, i);  i += sizeof(UInt32);
            Byte[] GITSHASTRINGBYTES = new Byte[GIT_SHA_STRING_SIZE];
            Buffer.BlockCopy(data, i, GITSHASTRINGBYTES, 0, GIT_SHA_STRING_SIZE); i += GIT_SHA_STRING_SIZE;
            // The full 42 bytes are decoded, so any trailing zero padding stays in the string.
            this._gitCommitSHAString = System.Text.Encoding.ASCII.GetString(GITSHASTRINGBYTES);
        }


        /// <summary>
        /// Always writes HEADER_VERSION (2), even if the header was parsed from a version 1 image.
        /// </summary>
        public override byte[] ToByteArray()
        {
            // Starts zero-filled, so a SHA string shorter than 42 bytes leaves zero padding at the
            // end.
            byte[] retVal = new byte[HEADER_SIZE];
            byte[] tmp;
            int offset = 0;

            // Convert header_version to byte array and store in the return array
            tmp = BitConverter.GetBytes((UInt16)HEADER_VERSION);         Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert fileCRC to byte array and store in the return array
            tmp = BitConverter.GetBytes(fileCRC);         Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert targetDeviceType to byte array and store in the return array
            tmp = BitConverter.GetBytes(targetDeviceType);         Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert targetBoardVersion to byte array and store in the return array
            tmp = BitConverter.GetBytes(targetBoardVersion);       Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert targetBusID to byte array and store in the return array
            tmp = BitConverter.GetBytes(targetBusID);       Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert targetBootloaderType to byte array and store in the return array
            tmp = BitConverter.GetBytes(targetBootloaderType);    Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert firmwareVersion to byte array and store in the return array
            tmp = BitConverter.GetBytes(_firmwareVersionMajor);          Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;
            tmp = BitConverter.GetBytes(_firmwareVersionMinor);          Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;
            tmp = BitConverter.GetBytes(_firmwareVersionBuild);          Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert firmwareSectionCRC to byte array and store in the return array
            tmp = BitConverter.GetBytes(firmwareSectionCRC);      Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert firmwareStartAddress to byte array and store in the return array
            tmp = BitConverter.GetBytes(firmwareStartAddress);    Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert sectionSize to byte array and store in the return array
            tmp = BitConverter.GetBytes(sectionSize);             Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert firmwareBuildType and memoryAllignment2 to byte array and store in the return array
            tmp = BitConverter.GetBytes(_firmwareBuildType);           Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;
            tmp = BitConverter.GetBytes(memoryAllignment2);       Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert firmwareCompileTime to byte array and store in the return array
            tmp = BitConverter.GetBytes(_firmwareCompileTime);    Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            // Convert _gitCommitSHAString to byte array and store in the return array
            tmp = Encoding.ASCII.GetBytes(_gitCommitSHAString);  Buffer.BlockCopy(tmp, 0, retVal, offset, tmp.Length); offset += tmp.Length;

            return retVal;
        }

    }
}
