using System;

namespace Selravo.DataTypes
{
    /// <summary>
    /// Signed 32-bit fixed point value as the device stores it: raw value = value * 2^FractionalBits.
    /// Converts to double (implicitly and through Convert.ToDouble).
    /// </summary>
    [Serializable]
    public abstract class FixedPoint : ISelravoDatatype, IConvertible
    {
        protected int _rawValue;

        protected abstract int FractionalBits { get; }

        protected FixedPoint() { }

        protected FixedPoint(double value)
        {
            // Scales, then rounds to the nearest raw step; with 15 fractional bits, 1.5 becomes
            // 1.5 * 32768 = 49152. It reads the overridden FractionalBits, which each subclass
            // returns as a constant.
            _rawValue = (int)Math.Round(value * (1L << FractionalBits));
        }

        public double ToDouble()
        {
            // Divides by the same power of two; e.g. raw 49152 with 15 bits gives 1.5. With 24
            // bits one raw step is 2^-24, about 6e-8.
            return (double)_rawValue / (1L << FractionalBits);
        }

        public static implicit operator double(FixedPoint value)
        {
            return value.ToDouble();
        }

        public override string ToString()
        {
            return ToDouble().ToString();
        }

        public void ParseByteArray(byte[] data, int index)
        {
            _rawValue = BitConverter.ToInt32(data, index);
        }

        public byte[] ToByteArray()
        {
            return BitConverter.GetBytes(_rawValue);
        }

        public void Parse(string value)
        {
            // Uses the same scaling as the constructor, so the text "0.25" stores raw 8192 with 15
            // fractional bits. double.Parse reads the text with the current culture.
            _rawValue = (int)Math.Round(double.Parse(value) * (1L << FractionalBits));
        }

        public string GetDocumentation()
        {
            return "Fixed point representation:" + System.Environment.NewLine +
                "S32BIT value * 2^" + FractionalBits;
        }

        public override bool Equals(object obj)
        {
            // Equal only with the same exact type and the same raw value; GetHashCode returns the
            // raw value, so equal objects share a hash.
            return obj != null && obj.GetType() == GetType() && ((FixedPoint)obj)._rawValue == _rawValue;
        }

        public override int GetHashCode()
        {
            return _rawValue;
        }

        #region IConvertible (numeric conversions go through the double value)
        public TypeCode GetTypeCode() { return TypeCode.Object; }
        public double ToDouble(IFormatProvider provider) { return ToDouble(); }
        public float ToSingle(IFormatProvider provider) { return (float)ToDouble(); }
        public decimal ToDecimal(IFormatProvider provider) { return (decimal)ToDouble(); }
        /// <summary>
        /// Only a raw value of zero converts to false.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider) { return _rawValue != 0; }
        public byte ToByte(IFormatProvider provider) { return Convert.ToByte(ToDouble()); }
        public sbyte ToSByte(IFormatProvider provider) { return Convert.ToSByte(ToDouble()); }
        public short ToInt16(IFormatProvider provider) { return Convert.ToInt16(ToDouble()); }
        public ushort ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(ToDouble()); }
        public int ToInt32(IFormatProvider provider) { return Convert.ToInt32(ToDouble()); }
        public uint ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(ToDouble()); }
        public long ToInt64(IFormatProvider provider) { return Convert.ToInt64(ToDouble()); }
        public ulong ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(ToDouble()); }
        public char ToChar(IFormatProvider provider) { throw new InvalidCastException(); }
        public DateTime ToDateTime(IFormatProvider provider) { throw new InvalidCastException(); }
        public string ToString(IFormatProvider provider) { return ToDouble().ToString(provider); }
        public object ToType(Type conversionType, IFormatProvider provider)
        {
            // A request for this type, or for a base type or interface it implements, returns the
            // object itself; any other type is converted from the double value.
            if (conversionType.IsInstanceOfType(this))
                return this;
            return Convert.ChangeType(ToDouble(), conversionType, provider);
        }
        #endregion
    }

    /// <summary>
    /// 32-bit fixed point with 24 fractional bits.
    /// </summary>
    [Serializable]
    public class FixedPoint24 : FixedPoint
    {
        protected override int FractionalBits { get { return 24; } }
        public FixedPoint24() { }
        public FixedPoint24(double value) : base(value) { }
    }

    /// <summary>
    /// 32-bit fixed point with 15 fractional bits.
    /// </summary>
    [Serializable]
    public class FixedPoint15 : FixedPoint
    {
        protected override int FractionalBits { get { return 15; } }
        public FixedPoint15() { }
        public FixedPoint15(double value) : base(value) { }
    }
}
