/*
 * Holds one set of bike check results and presents it as log-table columns. Each result and
 * version value is stored in a raw property that Browsable(false) hides from browsing. A matching
 * read-only string property with a DisplayName formats that value, so a bound table shows only the
 * formatted columns. A new instance starts with every result at NR. Equals treats two instances as
 * equal when their ToByteArray serialisations match byte for byte.
 */
using Selravo.DataTypes;
using Selravo.ParameterInterface;
using static Selravo.ParameterInterface.Device.Function.ListReader;
using System.Collections;
using System.ComponentModel;

namespace Selravo.Programs.Brabemex.DealerTool.Bike
{
    public partial class CheckTheBikeResults : ListReaderEntry, ISelravoDatatype
    {
        /// <summary>
        /// Outcome of one check. The four values run from 0 to 3, so each fits in the two bits
        /// given by TEST_RESULT_BITMASK and TEST_RESULT_BITSIZE. NR is 0, the default value of the
        /// enum.
        /// </summary>
        public enum TestResult
        {
            NR = 0,
            FAIL,
            PASS,
            ABORTED
        }

        /// <summary>
        /// The column header comes from DisplayName, and the getter formats Time with a
        /// day-month-year, 24-hour pattern string.
        /// </summary>
        [DisplayName("Date(UTC)")]
        public string LogColumnTime
        {
            get
            {
                return Time.ToString("d-M-yyyy H:mm:ss");
            }
        }

        [DisplayName("Diagnostics Version")]
        public string LogColumnDiagnosticsVersion
        {
            get
            {
                return DiagnosticsVersionData.ToString();
            }
        }

        [DisplayName("Firmware")]
        public string LogColumnFirmwareVersion
        {
            get
            {
                return FirmwareVersionData.ToString();
            }
        }

        /// <summary>
        /// Each result column passes its enum value through Parameter.EnumToPrettyString rather
        /// than ToString, so the table shows that helper's text for the outcome.
        /// </summary>
        [DisplayName("Stuck Button")]
        public string LogColumnTestResultStuckButton
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultStuckButton);
            }
        }
        [DisplayName("Button")]
        public string LogColumnTestResultButton
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultButton);
            }
        }

        [DisplayName("LCD")]
        public string LogColumnTestResultLCD
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultLCD);
            }
        }
        [DisplayName("Light")]
        public string LogColumnTestResultLight
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultLight);
            }
        }
        [DisplayName("BB Rotation")]
        public string LogColumnTestResultBBRotation
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultBBRotation);
            }
        }
        [DisplayName("BB Torque")]
        public string LogColumnTestResultBBTorque
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultBBTorque);
            }
        }
        [DisplayName("Motor")]
        public string LogColumnTestResultMotor
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultMotor);
            }
        }
        [DisplayName("Speed Sensor")]
        public string LogColumnTestResultSpeedSensor
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultSpeedSensor);
            }
        }
        [DisplayName("Battery")]
        public string LogColumnTestResultBattery
        {
            get
            {
                return Parameter.EnumToPrettyString(TestResultBattery);
            }
        }


        /// <summary>
        /// These raw values are hidden from browsing so that only the formatted LogColumn
        /// properties above appear as columns.
        /// </summary>
        [Browsable(false)]
        public EpochTimestamp32Bit Time { get; set; } = new EpochTimestamp32Bit();
        [Browsable(false)]
        public AssemblyVersion32Bit DiagnosticsVersionData { get; set; } = new AssemblyVersion32Bit();
        [Browsable(false)]
        public VersionData FirmwareVersionData { get; set; } = new VersionData();
        [Browsable(false)]
        public TestResult TestResultStuckButton { get; set; }
        [Browsable(false)]
        public TestResult TestResultButton { get; set; }
        [Browsable(false)]
        public TestResult TestResultLCD { get; set; }
        [Browsable(false)]
        public TestResult TestResultLight { get; set; }
        [Browsable(false)]
        public TestResult TestResultBBRotation { get; set; }
        [Browsable(false)]
        public TestResult TestResultBBTorque { get; set; }
        [Browsable(false)]
        public TestResult TestResultMotor { get; set; }
        [Browsable(false)]
        public TestResult TestResultBattery { get; set; }
        [Browsable(false)]
        public TestResult TestResultSpeedSensor { get; set; }

        /// <summary>
        /// A value of sixteen that code in the same assembly can read. Each test result takes
        /// TEST_RESULT_BITSIZE (2) bits, and TEST_RESULT_BITMASK (0x03) keeps exactly those two low
        /// bits.
        /// </summary>
        internal readonly int DATATYPE_BYTE_SIZE = 16;
        private readonly uint TEST_RESULT_BITMASK = 0x03; //0b11
        private readonly int TEST_RESULT_BITSIZE = 2;

        /// <summary>
        /// Sets all nine results to NR explicitly, so an entry that is never filled shows NR's text
        /// in every result column.
        /// </summary>
        public CheckTheBikeResults()
        {
            TestResultStuckButton = TestResult.NR;
            TestResultButton = TestResult.NR;
            TestResultLCD = TestResult.NR;
            TestResultLight = TestResult.NR;
            TestResultBBRotation = TestResult.NR;
            TestResultBBTorque = TestResult.NR;
            TestResultMotor = TestResult.NR;
            TestResultBattery = TestResult.NR;
            TestResultSpeedSensor = TestResult.NR;
        }

        /// <summary>
        /// Equality is by content. Null is rejected, and so is any object whose runtime type is not
        /// exactly CheckTheBikeResults, which means a derived type also fails. Both objects are
        /// then converted with ToByteArray and the arrays are compared element by element through
        /// StructuralEqualityComparer. Two distinct instances with the same serialised values are
        /// therefore equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj.GetType() != typeof(CheckTheBikeResults))
                return false;

            CheckTheBikeResults otherDataType = (CheckTheBikeResults)obj;
            byte[] otherObjectAsBytes = otherDataType.ToByteArray();
            byte[] thisObjectAsBytes = ToByteArray();
            return StructuralComparisons.StructuralEqualityComparer.Equals(otherObjectAsBytes, thisObjectAsBytes);
        }

        public override string GetDocumentation()
        {
            return "Check the bike test results";
        }
    }
}
