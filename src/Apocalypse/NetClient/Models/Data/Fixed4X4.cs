using System;
using System.Globalization;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Data
{
    /// <summary>
    /// Fixed-point number with 4 decimal digits: the raw value counts ten-thousandths, so 0.9998 is
    /// stored as 9998. All arithmetic is on the integer raw value, so every client gets the same
    /// result; on the wire only the raw value travels, field 1.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct Fixed4X4 : IEquatable<Fixed4X4>
    {
        private const long Scale = 10000;

        /// <summary>
        /// Largest whole number the game hands to a Fixed4X4 (e.g. as damage that always kills).
        /// </summary>
        public const int MaxIntValue = int.MaxValue;

        [ProtoMember(1)]
        internal long _data;

        /// <summary>
        /// Rounds to the nearest ten-thousandth, halves away from zero: 0.3f gives 3000, not 2999.
        /// </summary>
        public Fixed4X4(float value)
        {
            _data = (long)Math.Round((double)value * Scale, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Whole part and ten-thousandths, e.g. (0, 9998) is 0.9998 and (2, 5) is 2.0005; the
        /// fraction takes the sign of a negative whole part, so (-1, 5000) is -1.5.
        /// </summary>
        public Fixed4X4(int integer, int fraction)
        {
            _data = integer * Scale + (integer < 0 ? -fraction : fraction);
        }

        private static Fixed4X4 FromRaw(long data)
        {
            return new Fixed4X4 { _data = data };
        }

        public static implicit operator Fixed4X4(int value)
        {
            return FromRaw(value * Scale);
        }

        public static float ToFloat(Fixed4X4 value)
        {
            return (float)((double)value._data / Scale);
        }

        public float ToFloat()
        {
            return ToFloat(this);
        }

        /// <summary>
        /// Drops the fraction towards zero: 2.9999 gives 2 and -2.5 gives -2.
        /// </summary>
        public static int ToInt(Fixed4X4 value)
        {
            return (int)(value._data / Scale);
        }

        public static Fixed4X4 Min(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data <= b._data ? a : b;
        }

        public static Fixed4X4 operator -(Fixed4X4 value)
        {
            return FromRaw(-value._data);
        }

        public static Fixed4X4 operator +(Fixed4X4 a, Fixed4X4 b)
        {
            return FromRaw(a._data + b._data);
        }

        public static Fixed4X4 operator -(Fixed4X4 a, Fixed4X4 b)
        {
            return FromRaw(a._data - b._data);
        }

        /// <summary>
        /// The product is truncated towards zero to 4 digits, e.g. 0.0001 * 0.5 gives 0.
        /// </summary>
        public static Fixed4X4 operator *(Fixed4X4 a, Fixed4X4 b)
        {
            return FromRaw((long)((Int128)a._data * b._data / Scale));
        }

        /// <summary>
        /// The float factor is first taken to 4 digits, as new Fixed4X4(factor), so the product
        /// stays deterministic.
        /// </summary>
        public static Fixed4X4 operator *(Fixed4X4 a, float factor)
        {
            return a * new Fixed4X4(factor);
        }

        /// <summary>
        /// Truncated towards zero to 4 digits, e.g. 1 / 3 gives 0.3333; dividing by zero throws.
        /// </summary>
        public static Fixed4X4 operator /(Fixed4X4 a, Fixed4X4 b)
        {
            return FromRaw((long)((Int128)a._data * Scale / b._data));
        }

        public static bool operator <(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data < b._data;
        }

        public static bool operator >(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data > b._data;
        }

        public static bool operator <=(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data <= b._data;
        }

        public static bool operator >=(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data >= b._data;
        }

        public static bool operator ==(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data == b._data;
        }

        public static bool operator !=(Fixed4X4 a, Fixed4X4 b)
        {
            return a._data != b._data;
        }

        public bool Equals(Fixed4X4 other)
        {
            return _data == other._data;
        }

        public override bool Equals(object obj)
        {
            return obj is Fixed4X4 && Equals((Fixed4X4)obj);
        }

        public override int GetHashCode()
        {
            return _data.GetHashCode();
        }

        /// <summary>
        /// Exact decimal text without trailing zeros, e.g. "0.9998", "-1.5" or "360".
        /// </summary>
        public override string ToString()
        {
            return ((decimal)_data / Scale).ToString(CultureInfo.InvariantCulture);
        }
    }
}
