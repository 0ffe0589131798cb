/*
 * Checks that VersionData orders by major, then minor, then build, that it counts as greater than
 * null, and that a value survives both the byte form and the text form unchanged.
 */
using System.Linq;
using Selravo.DataTypes;
using Xunit;

namespace Tests.Part001
{
    public class VersionDataTests
    {
        [Fact]
        public void VersionData_OrdersByMajorThenMinorThenBuild_AndRoundTripsBytesAndText()
        {
            VersionData v = new VersionData(1, 2, 300);

            Assert.True(v < new VersionData(2, 0, 0));
            Assert.True(v > new VersionData(1, 1, 999));
            Assert.True(v < new VersionData(1, 2, 301));
            Assert.True(v >= new VersionData(1, 2, 300));
            Assert.Equal(1, v.CompareTo(null));

            VersionData fromBytes = new VersionData();
            // The leading 0xAA byte shifts the encoded version by one, so parsing from offset 1
            // checks that the offset is honoured and not assumed to be zero.
            fromBytes.ParseByteArray(new byte[] { 0xAA }.Concat(v.ToByteArray()).ToArray(), 1);
            Assert.Equal(v, fromBytes);

            VersionData fromText = new VersionData();
            fromText.Parse(v.ToString());
            Assert.Equal(v, fromText);
            // Text with only two parts must be rejected rather than filled in.
            Assert.ThrowsAny<System.Exception>(() => fromText.Parse("1.2"));
        }
    }
}
