/*
 * Holds the fields of a firmware header and exposes some of them through converting properties.
 * Subclasses define the byte layout through ParseByteArray and ToByteArray. FactoryMethod is the
 * way in from bytes: it picks the layout class from the first byte and parses into it. Text goes
 * one way only. ToString and GetDocumentation produce text, but Parse(string) throws.
 */
using System;
using Selravo.DataTypes;

namespace CymeVio.Header
{
    public abstract class CymeVioHeader : ISelravoDatatype
    {
        /// <summary>
        /// Byte count of the version 2 layout. It should match CymeVioHeader_V2.HEADER_SIZE.
        /// </summary>
        public static readonly int HEADER_MIN_DATA_SIZE = 78;

        /// <summary>
        /// These layout constants are 0 unless a subclass overrides them. CymeVioHeader_V2 returns
        /// version 2, size 78 and CRC exclude offset 4.
        /// </summary>
        public virtual int HEADER_VERSION { get; }
        public virtual int HEADER_SIZE { get; }

        public virtual int HEADER_CRC_EXCLUDE_OFFSET { get; }

        /// <summary>
        /// The fields are declared in the order CymeVioHeader_V2 reads and writes them. The
        /// underscore fields are reached only through the converting properties below.
        /// </summary>
        protected ushort   _headerVersion;
        public    ushort   fileCRC;
        public    ushort   targetDeviceType;
        public    ushort   targetBoardVersion;
        public    ushort   targetBusID;
        public    ushort   targetBootloaderType;
        protected ushort   _firmwareVersionMajor;
        protected ushort   _firmwareVersionMinor;
        protected ushort   _firmwareVersionBuild;
        public    ushort   firmwareSectionCRC;
        public    uint     firmwareStartAddress;
        public    uint     sectionSize;
        protected ushort   _firmwareBuildType;
        /// <summary>
        /// memoryAllignment2 has no property, but V2 still parses and writes it, so its value
        /// round-trips unchanged.
        /// </summary>
        protected ushort   memoryAllignment2;
        protected uint     _firmwareCompileTime;
        protected string   _gitCommitSHAString;


        /// <summary>
        /// A stored build type other than 13 or 15 still casts to this enum, and ToString then
        /// prints it as the bare number.
        /// </summary>
        public enum BuildType : int
        {
            DEBUG = 13,
            FINAL = 15
        }

        public ushort headerVersion
        {
            // This returns the version that was parsed. V2 serialization writes HEADER_VERSION
            // instead, so a parsed version-1 header comes out as 2.
            get => _headerVersion;
        }


        public abstract void ParseByteArray(Byte[] data, int index);

        public abstract Byte[] ToByteArray();

        /// <summary>
        /// Major and minor are cut to one byte each, so a stored 0x0103 reads as 3. Build keeps all
        /// 16 bits.
        /// </summary>
        public VersionData firmwareVersion { get => new VersionData((Byte)_firmwareVersionMajor, (Byte)_firmwareVersionMinor, _firmwareVersionBuild); }

        public BuildType firmwareBuildType { get => (BuildType)_firmwareBuildType; }

        /// <summary>
        /// The compile time is kept as a 32-bit epoch integer. The setter stores GetEpochInt of the
        /// given timestamp.
        /// </summary>
        public EpochTimestamp32Bit  firmwareCompileTime { get => new EpochTimestamp32Bit(_firmwareCompileTime); set { _firmwareCompileTime = value.GetEpochInt(); } }

        public string gitCommitSHA { get => _gitCommitSHAString; set { _gitCommitSHAString = value; } }

        public override string ToString()
        {
            string retVal = "";
            // The compile time is formatted day-month-year with a 24-hour clock. The CRCs are
            // printed as four hex digits and the start address as eight.
            retVal += "Firmware Version: " + firmwareVersion.ToString() + 
                      " Build Type: " + firmwareBuildType.ToString()   +
                      " File CRC: "  + fileCRC.ToString("X4")          + 
                      " Firmware CRC: "  + firmwareSectionCRC.ToString("X4")  + 
                      " Section size: "  + sectionSize.ToString()  + 
                      " Start address: 0x"  + firmwareStartAddress.ToString("X8")  + 
                      " Compile time: " + firmwareCompileTime.ToString("d-M-yyyy H:mm:ss") + 
                      " GIT SHA: " + gitCommitSHA +
                      " Header Version: " + headerVersion;
                      
            return retVal;

        }

        public void Parse(string value)
        {
            // Headers can only be built from bytes, through FactoryMethod.
            throw new NotSupportedException();
        }

        public string GetDocumentation()
        {
            return "CymeVio Header. Contains information about firmware";
        }

        /// <summary>
        /// Picks the header class from the first byte only, which is the low byte of the
        /// little-endian version field. Versions 1 and 2 share one layout and are both parsed by
        /// CymeVioHeader_V2. Any other value throws.
        /// </summary>
        public static CymeVioHeader FactoryMethod(byte[] headerData, int offset = 0)
        {
            // Example: bytes starting 01 00 or 02 00 both go to CymeVioHeader_V2, and
            // headerVersion keeps the value 1 or 2. A first byte of 03 throws.
            byte version = headerData[offset];
            switch(version)
            {
                case 1:
                case 2:
                {
                    CymeVioHeader_V2 retVal = new CymeVioHeader_V2();
                    retVal.ParseByteArray(headerData, offset);
                    return retVal;
                }
                default:
                    throw new Exception("Invalid header version");
            }
        }

    }
}
