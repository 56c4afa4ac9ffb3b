using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Data
{
    /// <summary>
    /// Fixed-point number with 6 decimal digits: the raw value counts millionths, so 0.5 is stored
    /// as 500000. Arithmetic is on the integer raw value, so every client gets the same result; on
    /// the wire only the raw value travels, field 1.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct Fixed2X6
    {
        private const long Scale = 1000000;

        [ProtoMember(1)]
        internal long _data;

        /// <summary>
        /// Rounds to the nearest millionth, halves away from zero.
        /// </summary>
        public Fixed2X6(float value)
        {
            _data = (long)Math.Round((double)value * Scale, MidpointRounding.AwayFromZero);
        }

        private static Fixed2X6 FromRaw(long data)
        {
            return new Fixed2X6 { _data = data };
        }

        public static float ToFloat(Fixed2X6 value)
        {
            return (float)((double)value._data / Scale);
        }

        /// <summary>
        /// The product is truncated towards zero to 6 digits.
        /// </summary>
        public static Fixed2X6 operator *(Fixed2X6 a, Fixed2X6 b)
        {
            return FromRaw((long)((Int128)a._data * b._data / Scale));
        }

        /// <summary>
        /// Truncated towards zero to 6 digits; dividing by zero throws.
        /// </summary>
        public static Fixed2X6 operator /(Fixed2X6 a, Fixed2X6 b)
        {
            return FromRaw((long)((Int128)a._data * Scale / b._data));
        }

        public static bool operator <(Fixed2X6 a, Fixed2X6 b)
        {
            return a._data < b._data;
        }

        public static bool operator >(Fixed2X6 a, Fixed2X6 b)
        {
            return a._data > b._data;
        }
    }
}
