/*
 * Holds a three-byte battery version and converts it between raw bytes, a dotted string and
 * display text through the ISelravoDatatype members. ParseByteArray and ToByteArray share the
 * Major, Minor, Build byte order.
 */
using System;
using System.Text;
using Selravo.DataTypes;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.BatteryTypes
{
    class BatteryVersionData : ISelravoDatatype
    {
        #region Variables
        public Byte Major { get; private set; }
        public Byte Minor { get; private set; }
        public Byte Build { get; private set; }
        #endregion

        #region Public methods
        public override string ToString()
        {
            // Numbers are joined with no separators, so 1, 2, 10 gives "V1210". This text cannot
            // be split back into parts and is not the dotted form that Parse accepts.
            return "V" + Major + Minor + Build;
        }

        /// <summary>
        /// Reads three consecutive bytes starting at index, so data must hold at least index + 3
        /// bytes.
        /// </summary>
        public void ParseByteArray(byte[] data, int index)
        {
            Major = data[index];
            Minor = data[index + 1];
            Build = data[index + 2];
        }

        public byte[] ToByteArray()
        {
            // The serialized form is three bytes: Major, Minor, then Build, matching
            // ParseByteArray and the documentation.
            return new byte[] { Major, Minor, Build };
        }

        /// <summary>
        /// Used to parse string values into object
        /// </summary>
        /// <param name="value">String formatted</param>
        public void Parse(string value)
        {
            // Needs exactly three dot-separated parts, such as "1.2.10". byte.Parse throws on
            // non-numeric or out-of-range parts like "256". Fields are set in order, so a failure
            // on Minor or Build leaves earlier fields already changed.
            string[] parts = value.Split('.');
            if (parts.Length == 3)
            {
                this.Major = byte.Parse(parts[0]);
                this.Minor = byte.Parse(parts[1]);
                this.Build = byte.Parse(parts[2]);
            }
            else throw new Exception("Invalid input string");
        }

        public string GetDocumentation()
        {
            return "Battery Version representation:" + Environment.NewLine +
            "U8BIT Major" + Environment.NewLine +
            "U8BIT Minor" + Environment.NewLine +
            "U8BIT Build";
        }
        #endregion
    }
}
