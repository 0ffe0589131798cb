/*
 * Computes two 16-bit integrity values over a byte range: a plain additive checksum, and a bitwise
 * CRC processed most significant bit first, with seed and polynomial supplied by the caller and
 * defaults in the constants.
 */
namespace MelroVel.Component
{
    public class DataIntegrity
    {
        public const ushort DEFAULT_16BIT_POLYNOMIAL = 4129;
        public const ushort DEFAULT_16BIT_SEED = 65535;

        public static ushort Calculate16BitChecksum(byte[] data, ushort offset, ushort dataLength)
        {
            ushort checkSum = 0;

            // Bytes are added into a ushort, so the sum wraps modulo 65536: 300 bytes of 0xFF
            // total 76500, which is stored as 10964.
            for (int i = offset; i < dataLength + offset; i++)
                checkSum += (ushort)data[i];

            return checkSum;
        }
        public static ushort Calculate16BitCRC(ushort seed, ushort polynomial, byte[] data, uint numberOfBytes, uint startOffset = 0)
        {
            uint byteCounter;
            byte bitCounter;
            ushort crc16 = seed;

            for (byteCounter = startOffset; byteCounter < startOffset + numberOfBytes; byteCounter++)
            {
                // Each byte is XORed into the top eight bits of the register and then shifted out
                // over eight steps; when the bit leaving the top is set, the polynomial is XORed
                // in after the shift.
                crc16 ^= (ushort)((ushort)(data[byteCounter] & 0xFF) << 8);

                for (bitCounter = 0; bitCounter < 8; bitCounter++)
                {
                    if ((crc16 & 0x8000) > 0)
                    {
                        crc16 <<= 1;
                        crc16 ^= polynomial;
                    }
                    else
                    {
                        crc16 <<= 1;
                    }
                }
            }
            return crc16;
        }
    }
}
