/*
 * Takes the parameter values of a small test device to XML through ParameterSerializer and back
 * into a second device. TestDevice registers three READWRITE parameters of types ushort, string
 * and byte, and Export writes all of them with NewExport, AddToExport and GenerateXMLExport in
 * that order. The tests change the XML before loading it. SetLocalDeviceStateFromXML only sets
 * local values. ImportXMLSettings writes through a ParameterInterfaceController that is backed by
 * SimulatedTransactionController. A value outside its type's range is refused, and an unknown
 * parameter id stops the import unless ignoreErrors is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function.XML;
using Selravo.ParameterInterface.TransactionController;
using Xunit;

namespace Tests.Part005
{
    public class ParameterSerializerTests
    {
        public class TestDevice : ParameterInterfaceDevice
        {
            /// <summary>
            /// The controller defaults to null, so the local-state tests can build a device without
            /// any transaction path; only the import test passes one.
            /// </summary>
            public TestDevice(ParameterInterfaceController controller = null) : base(controller, "test device")
            {
                Add(TestParameters.SPEED, typeof(ushort));
                Add(TestParameters.NAME, typeof(string));
                Add(TestParameters.LEVEL, typeof(byte));
            }

            private void Add(TestParameters id, Type type)
            {
                // The transaction id is the numeric value of the enum (SPEED 1, NAME 2, LEVEL 3),
                // which is what lets the import test find LEVEL by the ParameterID text "3".
                AddParameter(id, new Parameter(ParentParameterInterfaceController, this, new TestIdentifier(id, (ushort)id), Parameter.Access.READWRITE, type));
            }
        }

        private static XmlDocument Export(TestDevice device)
        {
            var serializer = new ParameterSerializer();
            serializer.NewExport();
            serializer.AddToExport(device, device.Parameters.Values.ToList());
            return serializer.GenerateXMLExport();
        }

        [Fact]
        public void DeviceState_GoesToXmlAndBack()
        {
            var source = new TestDevice();
            // ForceValue sets the source values directly, with no transaction behind it.
            source.GetParameterByID(TestParameters.SPEED).ForceValue((ushort)1234);
            source.GetParameterByID(TestParameters.NAME).ForceValue("Rider");
            source.GetParameterByID(TestParameters.LEVEL).ForceValue((byte)3);

            var target = new TestDevice();
            // A separate serializer reads the document, so the only thing export and import share
            // is the XmlDocument.
            new ParameterSerializer().SetLocalDeviceStateFromXML(new List<ParameterInterfaceDevice> { target }, Export(source));

            Assert.Equal((ushort)1234, target.GetParameterByID(TestParameters.SPEED).Get());
            Assert.Equal("Rider", target.GetParameterByID(TestParameters.NAME).Get());
            Assert.Equal((byte)3, target.GetParameterByID(TestParameters.LEVEL).Get());
        }

        [Fact]
        public void ValueOutOfTheParameterRange_IsRefused()
        {
            var source = new TestDevice();
            source.GetParameterByID(TestParameters.SPEED).ForceValue((ushort)1);
            source.GetParameterByID(TestParameters.NAME).ForceValue("x");
            source.GetParameterByID(TestParameters.LEVEL).ForceValue((byte)3);
            XmlDocument xml = Export(source);
            // LEVEL is the only byte parameter, so its Value element is the single one whose
            // xsi:type (XML Schema instance namespace) is xsd:unsignedByte; SPEED and NAME carry
            // other types.
            var level = (XmlElement)xml.GetElementsByTagName("Value").Cast<XmlElement>().Single(v => v.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance") == "xsd:unsignedByte");
            // Retyped as xsd:int, 300 parses as an int but lies outside the byte range 0 to 255,
            // so converting it to byte throws OverflowException.
            level.SetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance", "xsd:int");
            level.InnerText = "300";

            var target = new TestDevice();
            // The thread's culture is captured before the import and put back in finally, so the
            // test leaves it as it found it even though the import throws.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Assert.Throws<OverflowException>(() => new ParameterSerializer().SetLocalDeviceStateFromXML(new List<ParameterInterfaceDevice> { target }, xml));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // The refused value is never stored, so LEVEL on the target stays null.
            Assert.Null(target.GetParameterByID(TestParameters.LEVEL).Get());
        }

        [Fact]
        public void ImportWritesTheValuesToTheDevice_AndWithIgnoreErrorsSkipsAnUnknownParameter()
        {
            var source = new TestDevice();
            source.GetParameterByID(TestParameters.SPEED).ForceValue((ushort)1234);
            source.GetParameterByID(TestParameters.NAME).ForceValue("Rider");
            source.GetParameterByID(TestParameters.LEVEL).ForceValue((byte)3);
            XmlDocument xml = Export(source);
            // The ParameterID "3" (LEVEL) is changed to 99, which no parameter of TestDevice has.
            xml.GetElementsByTagName("ParameterID").Cast<XmlElement>().Single(e => e.InnerText == "3").InnerText = "99";

            var controller = new SimulatedTransactionController();
            var target = new TestDevice(new ParameterInterfaceController(controller));
            var devices = new List<ParameterInterfaceDevice> { target };
            // Without ignoreErrors, the unknown id makes the whole import throw.
            Assert.ThrowsAny<Exception>(() => new ParameterSerializer().ImportXMLSettings(devices, xml));

            // With ignoreErrors the unknown entry is skipped, and the known values are still
            // written.
            new ParameterSerializer().ImportXMLSettings(devices, xml, ignoreErrors: true);
            Assert.Equal((ushort)1234, target.GetParameterByID(TestParameters.SPEED).Get());
            Assert.Equal("Rider", target.GetParameterByID(TestParameters.NAME).Get());
            // The status is polled with Wait.For, every 10 ms for up to 3 s by default, until the
            // write through the controller reports OK.
            Assert.True(Wait.For(() => target.GetParameterByID(TestParameters.NAME).Status == Parameter.ParameterStatus.OK));
            controller.Dispose();
        }
    }
}
