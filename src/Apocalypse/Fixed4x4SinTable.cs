using System;

namespace Apocalypse
{
  /// <summary>
  /// Sines of whole-degree angles from stored constants, the companion of Fixed4x4CosTable: every
  /// client computes the same value for the same angle, with no floating-point trig at run time.
  /// </summary>
  internal class Fixed4x4SinTable
  {
    /// <summary>
    /// Sines of 0 to 90 degrees in ten-thousandths, e.g. 30 degrees holds 5000 (0.5); the other
    /// quadrants mirror these, 150 takes the value of 30 and 210 its negation.
    /// </summary>
    private static readonly int[] _quadrant =
    {
      0, 175, 349, 523, 698, 872, 1045, 1219, 1392, 1564, 1736, 1908, 2079, 2250, 2419, 2588, 2756, 2924, 3090, 3256,
      3420, 3584, 3746, 3907, 4067, 4226, 4384, 4540, 4695, 4848, 5000, 5150, 5299, 5446, 5592, 5736, 5878, 6018, 6157,
      6293, 6428, 6561, 6691, 6820, 6947, 7071, 7193, 7314, 7431, 7547, 7660, 7771, 7880, 7986, 8090, 8192, 8290, 8387,
      8480, 8572, 8660, 8746, 8829, 8910, 8988, 9063, 9135, 9205, 9272, 9336, 9397, 9455, 9511, 9563, 9613, 9659, 9703,
      9744, 9781, 9816, 9848, 9877, 9903, 9925, 9945, 9962, 9976, 9986, 9994, 9998, 10000,
    };

    /// <summary>
    /// Takes the same angles as Fixed4x4CosTable.Cos: whole degrees from -360 through 360, negative
    /// ones shifted up by one turn; any other angle (45.5, 400, -450) throws.
    /// </summary>
    public static NetClient.Models.Data.Fixed4X4 Sin(NetClient.Models.Data.Fixed4X4 angle)
    {
      if (angle < 0)
      {
        angle = 360 + angle;
      }

      var degrees = NetClient.Models.Data.Fixed4X4.ToInt(angle);
      if (angle != degrees || degrees < 0 || degrees > 360)
      {
        throw new InvalidOperationException("not found angle: " + angle);
      }

      // 0..180 is positive and 180..360 negative; within each half the second quarter mirrors the
      // first, e.g. 100 reads the entry for 80.
      var half = degrees % 180;
      var value = new NetClient.Models.Data.Fixed4X4(0, _quadrant[half <= 90 ? half : 180 - half]);
      return degrees > 180 ? -value : value;
    }
  }
}
