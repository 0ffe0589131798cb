/*
 * Holds a three-part version number (8-bit major, 8-bit minor, 16-bit build) and converts it to
 * and from dotted text and a 4-byte binary form. Ordering, equality, the comparison operators and
 * hashing all rest on CompareTo, which compares Major, then Minor, then Build. ParseByteArray and
 * ToByteArray share one byte layout, and Parse and ToString share the dotted text form.
 */
using System;
using System.Text;

namespace Selravo.DataTypes
{
    public class VersionData : ISelravoDatatype, IComparable<VersionData>
    {
        public byte Major { get; private set; }
        public byte Minor { get; private set; }
        public ushort Build { get; private set; }


        public VersionData()
        {

        }

        public VersionData(byte major, byte minor, ushort build)
        {
            this.Build = build;
            this.Minor = minor;
            this.Major = major;
        }

        public override string ToString()
        {
            return Major.ToString() + "." + Minor.ToString() + "." + Build.ToString();
        }

        /// <summary>
        /// Orders by Major, then Minor, then Build, and a null other sorts below any instance.
        /// Every path that returns neither 0 nor 1 falls to the final -1. For example, 1.2.5
        /// against 1.2.9 matches Major and Minor, fails Build &gt; 9, and returns -1, while 1.3.0
        /// against 1.2.900 returns 1 from the Minor test without reading Build.
        /// </summary>
        public int CompareTo(VersionData other)
        {
            if(other == null)
            {
                return 1;
            }
            if(this.Major == other.Major)
            {
                if(this.Minor == other.Minor)
                {
                    if(this.Build == other.Build)
                    {
                        return 0;
                    }
                    if(this.Build > other.Build)
                    {
                        return 1;
                    }
                }
                else
                {
                    if(this.Minor > other.Minor)
                    {
                        return 1;
                    }
                }
            }
            else
            {
                if(this.Major > other.Major)
                {
                    return 1;
                }
            }
            return -1;
        }

        public bool Equals(VersionData other)
        {
            if(other == null)
            {
                return false;
            }

            if(CompareTo(other) == 0)
            {
                return true;
            }
            return false;
        }

        public static bool operator <(VersionData v1, VersionData v2)
        {
            return (v1.CompareTo(v2) < 0);
        }

        public static bool operator >(VersionData v1, VersionData v2)
        {
            return (v1.CompareTo(v2) > 0);
        }


        public static bool operator >=(VersionData v1, VersionData v2)
        {
            return (v1.CompareTo(v2) >= 0);
        }

        public static bool operator <=(VersionData v1, VersionData v2)
        {
            return (v1.CompareTo(v2) <= 0);
        }

        /// <summary>
        /// The as cast turns a non-VersionData obj into null, which CompareTo reports as 1, so the
        /// result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return CompareTo(obj as VersionData) == 0;
        }

        /// <summary>
        /// Major fills bits 24-31, Minor bits 16-23 and the 16-bit Build the low bits, so distinct
        /// versions get distinct hashes; 1.2.300 gives 0x0102012C.
        /// </summary>
        public override int GetHashCode()
        {
            return (Major << 24) | (Minor << 16) | Build;
        }

        /// <summary>
        /// Reads four bytes from index: Major, Minor, then Build in the byte order BitConverter
        /// uses.
        /// </summary>
        public void ParseByteArray(byte[] data, int index)
        {
            Major = data[index + 0];
            Minor = data[index + 1];
            Build = BitConverter.ToUInt16(data, index + 2); 
        }

        public byte[] ToByteArray()
        {
            byte[] ret = new byte[4];
            ret[0] = Major;
            ret[1] = Minor;
            // BitConverter follows the platform's endianness; on little-endian hardware 300 yields
            // 0x2C then 0x01.
            byte[] arr = BitConverter.GetBytes(Build);
            ret[2] = arr[0];
            ret[3] = arr[1];
            return ret;
        }
        public void Parse(string value)
        {
            // Requires exactly three dot-separated parts, so "1.2" throws below. Each part must
            // also fit its type, so "256.0.0" fails in byte.Parse.
            string[] values = value.Split('.');
            if(values.Length == 3)
            {
                Major = byte.Parse(values[0]);
                Minor = byte.Parse(values[1]);
                Build = ushort.Parse(values[2]);
                return;
            }
            throw new Exception("Invalid input string");
        }
        public string GetDocumentation()
        {
            return "Version representation:" + System.Environment.NewLine +
                "U8BIT Major" + System.Environment.NewLine +
                "U8BIT Minor" + System.Environment.NewLine +
                "U16BIT Build";
        }
    }
}
