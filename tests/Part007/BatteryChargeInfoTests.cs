/*
 * Checks that Battery.ChargeInfo reads a ten-byte charge record (a UInt32 seconds count followed
 * by three UInt16 values) and formats it with ToString. It also checks that a nine-byte array
 * throws.
 */
using System;
using System.Linq;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using Xunit;

namespace Tests.Part007
{
    public class BatteryChargeInfoTests
    {
        [Fact]
        public void ChargeInfo_ParsesTenByteRecordAndRefusesOtherSizes()
        {
            // 86400 s after 1970-01-01, initial 36000 mV, termination 42000 mV, 95 min.
            byte[] record = BitConverter.GetBytes((UInt32)86400)
                .Concat(BitConverter.GetBytes((UInt16)36000))
                .Concat(BitConverter.GetBytes((UInt16)42000))
                .Concat(BitConverter.GetBytes((UInt16)95)).ToArray();
            Battery.ChargeInfo chargeInfo = new Battery.ChargeInfo();

            chargeInfo.ParseByteArray(record, 0);

            // 86400 seconds is one day after 1970-01-01, hence the date 1970-01-02.
            Assert.Equal("1970-01-02 | I:36000 mV | T: 42000 mV | D: 95 min", chargeInfo.ToString());
            // Assert.Throws<Exception> needs the exact type Exception, not a subclass.
            Assert.Throws<Exception>(() => new Battery.ChargeInfo().ParseByteArray(record.Take(9).ToArray(), 0));
        }
    }
}
