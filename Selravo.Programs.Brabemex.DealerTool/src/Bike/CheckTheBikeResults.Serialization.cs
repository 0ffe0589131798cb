/*
 * Turns the check results into bytes and text and reads them back. GetTestResults and
 * SetTestResults fix one order of the nine results. Packing, unpacking, ToString and Parse all use
 * that order, so a result's bit position and text field follow from its place in it. The binary
 * form writes three 4-byte values and then the packed results at offset 12.
 */
using System;

namespace Selravo.Programs.Brabemex.DealerTool.Bike
{
    /// <summary>
    /// The serialized form of the results: the time (4 bytes), the diagnostics version (4), the
    /// firmware version (4), then the nine test results packed TEST_RESULT_BITSIZE bits each into
    /// a 32-bit value (4), in the order of the raw result properties.
    /// </summary>
    public partial class CheckTheBikeResults
    {
        private TestResult[] GetTestResults()
        {
            // Position i in this array is the shift i * TEST_RESULT_BITSIZE in the packed value
            // and field 3 + i in the text, so reordering it changes both formats.
            return new[] { TestResultStuckButton, TestResultButton, TestResultLCD, TestResultLight, TestResultBBRotation, TestResultBBTorque, TestResultMotor, TestResultBattery, TestResultSpeedSensor };
        }

        /// <summary>
        /// Expects at least nine entries in GetTestResults order; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void SetTestResults(TestResult[] results)
        {
            TestResultStuckButton = results[0];
            TestResultButton = results[1];
            TestResultLCD = results[2];
            TestResultLight = results[3];
            TestResultBBRotation = results[4];
            TestResultBBTorque = results[5];
            TestResultMotor = results[6];
            TestResultBattery = results[7];
            TestResultSpeedSensor = results[8];
        }

        public override void ParseByteArray(byte[] data, int index)
        {
            if (data.Length - index < DATATYPE_BYTE_SIZE)
            {
                throw new Exception("CheckTheBikeResults: Invalid size");
            }
            Time.ParseByteArray(data, index);
            DiagnosticsVersionData.ParseByteArray(data, index + 4);
            FirmwareVersionData.ParseByteArray(data, index + 8);
            uint packedResults = BitConverter.ToUInt32(data, index + 12);
            TestResult[] results = new TestResult[9];
            for (int i = 0; i < results.Length; i++)
            {
                // For example, with a bit size of 2 and a mask of 3, the packed value 0x24 (binary
                // 100100) gives result 0 = 0, result 1 = (0x24 >> 2) & 3 = 1 and result 2 = (0x24
                // >> 4) & 3 = 2. The number is cast even if TestResult defines no member for it.
                results[i] = (TestResult)((packedResults >> (i * TEST_RESULT_BITSIZE)) & TEST_RESULT_BITMASK);
            }
            SetTestResults(results);
        }

        public override byte[] ToByteArray()
        {
            byte[] data = new byte[DATATYPE_BYTE_SIZE];
            Buffer.BlockCopy(Time.ToByteArray(), 0, data, 0, 4);
            Buffer.BlockCopy(DiagnosticsVersionData.ToByteArray(), 0, data, 4, 4);
            Buffer.BlockCopy(FirmwareVersionData.ToByteArray(), 0, data, 8, 4);
            uint packedResults = 0;
            TestResult[] results = GetTestResults();
            for (int i = 0; i < results.Length; i++)
            {
                // Masking before the shift keeps one result from spilling into its neighbour's
                // bits. All nine results fit in 32 bits only while 9 * TEST_RESULT_BITSIZE is at
                // most 32.
                packedResults |= ((uint)results[i] & TEST_RESULT_BITMASK) << (i * TEST_RESULT_BITSIZE);
            }
            Buffer.BlockCopy(BitConverter.GetBytes(packedResults), 0, data, 12, 4);
            return data;
        }

        /// <summary>
        /// Reads the text that ToString writes.
        /// </summary>
        public override void Parse(string value)
        {
            string[] fields = value.Split('|');
            // ToString yields 3 + 9 = 12 fields joined by " | ", so any other count is refused
            // before any property changes.
            if (fields.Length != 12)
            {
                throw new FormatException();
            }
            Time.Parse(fields[0].Trim());
            DiagnosticsVersionData.Parse(fields[1].Trim());
            FirmwareVersionData.Parse(fields[2].Trim());
            TestResult[] results = new TestResult[9];
            for (int i = 0; i < results.Length; i++)
            {
                // Enum.Parse accepts the member names that ToString writes, and numeric strings
                // too; an unknown name throws ArgumentException.
                results[i] = (TestResult)Enum.Parse(typeof(TestResult), fields[3 + i].Trim());
            }
            SetTestResults(results);
        }

        public override string ToString()
        {
            return Time + " | " + DiagnosticsVersionData + " | " + FirmwareVersionData + " | " + String.Join(" | ", GetTestResults());
        }
    }
}
