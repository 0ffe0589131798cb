/*
 * Holds one CAN frame: an identifier masked to 11 bits for standard frames or 29 bits for extended
 * ones, and its own copy of up to eight data bytes. The type of the identifier argument selects
 * the constructor and with it the frame kind: UInt16 makes a standard frame and UInt32 an extended
 * one. Every constructor passes on to GenericConstructor.
 */
using System;

namespace MelroVel.Interface
{
    /// <summary>
    /// SelraVo CAN message container class
    /// </summary>
    public class CANMessage : IDataInterfaceMessage
    {
        // Allocated masks base on Standard and extended defintions (in Microchip CAN documentation)
        public readonly uint STANDARD_IDENTIFIER_MASK = 0x7FF;
        public readonly uint EXTENDED_IDENTIFIER_MASK = 0x1FFFFFFF;

        /* Frame max size */
        public static readonly int MAX_DATA_SIZE = 8;

        /* Structure members */
        public uint Identifier { get; private set; }
        public bool IsExtended { get; set; }
        public byte[] Data { get; private set; }
        

        /* Constructors */
        public CANMessage(UInt16 identifier, byte[] data)
        {
            GenericConstructor(false, identifier, data, (UInt32)data.Length);
        }

        public CANMessage(UInt16 identifier, byte[] data, UInt32 dataLength)
        {
            GenericConstructor(false, identifier, data, dataLength);
        }

        public CANMessage(UInt32 identifier, byte[] data)
        {
            GenericConstructor(true, identifier, data, (UInt32)data.Length);
        }

        public CANMessage(UInt32 identifier, byte[] data, UInt32 dataLength)
        {
            GenericConstructor(true, identifier, data, dataLength);
        }

        private void GenericConstructor(bool isExtended, UInt32 identifier, byte[] data, UInt32 dataLength)
        {

            // The check is made against dataLength, not data.Length. A dataLength of 9 throws
            // here, and a dataLength of at most 8 that exceeds the array instead fails in
            // BlockCopy.
            if (dataLength > MAX_DATA_SIZE)
                throw new Exception("Data to large (max " + MAX_DATA_SIZE.ToString() + " bytes)");

            IsExtended = isExtended;
            // Extra high bits are cut off, not rejected, e.g. the standard identifier 0x912 is
            // stored as 0x112.
            Identifier = isExtended ? identifier & EXTENDED_IDENTIFIER_MASK : identifier & STANDARD_IDENTIFIER_MASK;
            Data = new byte[dataLength];

            /* Store in allocated array */
            if (dataLength > 0)
                System.Buffer.BlockCopy(data, 0, Data, 0, (int)dataLength);


        }

        /* Object To String */
        public override string ToString()
        {
            // X4 and X2 set only a minimum number of digits, so an extended identifier 0x1ABCDEF
            // prints in full and the standard 0x5 prints as 0x05.
            return (this.IsExtended ? "ExtID: 0x" + this.Identifier.ToString("X4") : "ID: 0x" + this.Identifier.ToString("X2")) +
                (this.Data != null ? " Data[" + this.Data.Length.ToString() + "]=" +
                System.BitConverter.ToString(this.Data) : "Data: Null");
        }
    }
}
