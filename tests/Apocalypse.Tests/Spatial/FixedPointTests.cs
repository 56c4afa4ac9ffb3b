using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;
using Xunit;

namespace Apocalypse.Tests.Spatial
{
    /// <summary>
    /// The fixed-point numbers every client must compute alike: Fixed4X4 with 4 decimal digits,
    /// Fixed2X6 with 6.
    /// </summary>
    public class FixedPointTests
    {
        /// <summary>
        /// Sums are exact; products, quotients and conversions out truncate towards zero to the type's
        /// digits; intermediate products pass the 64-bit raw range while the results fit.
        /// </summary>
        [Fact]
        public void ArithmeticIsExactAndTruncatesToItsDigits()
        {
            var sum = (Fixed4X4)0;
            for (var i = 0; i < 10; i++)
            {
                sum += new Fixed4X4(0.1f);
            }
            Assert.Equal((Fixed4X4)1, sum);
            Assert.Equal(new Fixed4X4(-1, 5000), -new Fixed4X4(1.5f));

            Assert.Equal("-0.3333", ((Fixed4X4)(-1) / 3).ToString());
            Assert.Equal("0.6666", ((Fixed4X4)2 / 3).ToString());
            Assert.Equal((Fixed4X4)0, new Fixed4X4(0, 1) * new Fixed4X4(0.5f));
            Assert.Equal((Fixed4X4)14, new Fixed4X4(3.5f) * 4f);
            Assert.Throws<System.DivideByZeroException>(() => (Fixed4X4)1 / 0);
            Assert.Equal(-2, Fixed4X4.ToInt(new Fixed4X4(-2.5f)));
            Assert.Equal(-0.0175f, new Fixed4X4(-0.0175f).ToFloat());

            var trillion = new Fixed4X4(1000000f) * new Fixed4X4(1000000f);
            Assert.Equal("1000000000000", trillion.ToString());
            Assert.Equal("500000000000", (trillion / 2).ToString());
            Assert.Equal(Fixed4X4.MaxIntValue, Fixed4X4.ToInt((Fixed4X4)Fixed4X4.MaxIntValue));

            // The movement step: speed times frame time, as a share of the distance left.
            var step = new Fixed2X6(3.5f) * new Fixed2X6(0.1f);
            Assert.Equal(0.35f, Fixed2X6.ToFloat(step));
            Assert.Equal(0.5f, Fixed2X6.ToFloat(step / new Fixed2X6(0.7f)));
            Assert.Equal(0.333333f, Fixed2X6.ToFloat(new Fixed2X6(1f) / new Fixed2X6(3f)));
        }

        /// <summary>
        /// The cos table is keyed by angles and looked up with angles stepped in arithmetic, as
        /// the cone shot does from -30 by 15.
        /// </summary>
        [Fact]
        public void ComputedValuesFindEqualKeys()
        {
            var table = new Dictionary<Fixed4X4, int>();
            for (var degrees = -30; degrees <= 30; degrees += 15)
            {
                table.Add(new Fixed4X4(degrees), degrees);
            }

            var found = new List<int>();
            var start = new Fixed4X4(30f);
            var step = new Fixed4X4(15f);
            for (var angle = -start; angle <= start; angle += step)
            {
                found.Add(table[angle]);
            }

            Assert.Equal(new[] { -30, -15, 0, 15, 30 }, found);
            Assert.True(new Fixed4X4(0.1f) < new Fixed4X4(0.1001f));
        }
    }
}
