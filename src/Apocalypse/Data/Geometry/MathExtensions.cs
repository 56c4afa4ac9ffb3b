/*
 * Geometry helpers for a world laid out on the XZ plane. They convert between 3D points and (x, z)
 * pairs, build circle outlines, sample lines and split them into runs that pass a test, convert
 * between headings and directions, and evaluate Bézier curves. SplitLineToSegments gets its
 * samples from EnumerateLinePoints. GetHeading and FromHeading share one convention: 0 degrees
 * points along +Z and 90 along +X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using UniRx;
using UnityEngine;

namespace Apocalypse.Data.Geometry
{
  public static class MathExtensions
  {
    public static Vector2[] To2DPlane(this Vector3[] points)
    {
      var result = new Vector2[points.Length];
      for (var i = 0; i < points.Length; i++)
      {
        var p = points[i];
        result[i] = new Vector2(p.x, p.z);
      }
      return result;
    }

    /// <summary>
    /// Y is set to 0, so a round trip through To2DPlane loses any height.
    /// </summary>
    public static Vector3[] To3DPlane(this Vector2[] points)
    {
      var result = new Vector3[points.Length];
      for (var i = 0; i < points.Length; i++)
      {
        var p = points[i];
        result[i] = new Vector3(p.x, 0, p.y);
      }
      return result;
    }

    /// <summary>
    /// Returns smoothing + 1 points so the last repeats the first and closes the loop; smoothing 4
    /// gives angles 0, 90, 180, 270 and 360 degrees, all at center.y.
    /// </summary>
    public static Vector3[] CreateFlatCircle(Vector3 center, float radius, int smoothing = 10)
    {
      var angleStep = Mathf.PI * 2 / (smoothing);
      var result = new Vector3[smoothing + 1];
      for (var i = 0; i < smoothing + 1; i++)
      {
        result[i]  = new Vector3(Mathf.Cos(angleStep * i) * radius + center.x, center.y,
                                 Mathf.Sin(angleStep * i) * radius + center.z);
      }
      return result;
    }

    public static Vector3[] ToVector3(this WorldPosition[] points)
    {
      var result = new Vector3[points.Length];
      for (var i = 0; i < points.Length; i++)
      {
        result[i] = points[i].ToVector3();
      }
      return result;
    }

    /// <summary>
    /// Only the angle floored to a multiple of 90 is used, so 135 acts as 90; the result keeps the
    /// source width and height and is positioned at the smaller transformed coordinates.
    /// </summary>
    public static Rect Rotate(this Rect source, float deg)
    {
      if (Mathf.Approximately(deg, 0))
      {
        return source;
      }

      var degRad = Mathf.FloorToInt(deg / 90f) * 90 * Mathf.Deg2Rad;
      var center = source.center;
      var min = new Vector2(
                            (source.xMin - center.x) * Mathf.Cos(degRad) + center.x,
                            (source.yMin - center.y) * Mathf.Sin(degRad) + center.y);
      var max = new Vector2(
                            (source.xMax - center.x) * Mathf.Cos(degRad) + center.x,
                            (source.yMax - center.y) * Mathf.Sin(degRad) + center.y);
      return new Rect(Mathf.Min(min.x, max.x),
                      Mathf.Min(min.y, max.y),
                      source.width,
                      source.height);
    }

    /// <summary>
    /// A zero-length line or zero radius never overlaps, and an endpoint inside the circle always
    /// does; otherwise the projection of ac onto ab is compared with ac against r.
    /// </summary>
    public static bool OverlapLineByCircle(WorldPosition a, WorldPosition b, WorldPosition c, float r)
    {
      if (Mathf.Approximately(WorldPosition.DistanceSqr(a, b), 0) ||
          Mathf.Approximately(r, 0))
      {
        return false;
      }

      if (WorldPosition.IsInRange(a, c, r) || WorldPosition.IsInRange(b, c, r))
      {
        return true;
      }

      var ab = b - a;
      var ac = c - a;
      var proj = WorldPosition.Project(ac, ab);
      return WorldPosition.IsInRange(proj, ac, r);
    }

    /// <summary>
    /// The lerp factor t advances by stepSize / length, so length 10 and stepSize 2 step t by 0.2;
    /// a zero-length line makes the step infinite and yields only a.
    /// </summary>
    public static IEnumerable<WorldPosition> EnumerateLinePoints(this WorldPosition a, WorldPosition b, float stepSize)
    {
      var len = WorldPosition.Distance(a, b);
      var step = 1f/(len/stepSize);
      for (float t = 0; t <= 1f; t+= step)
      {
        yield return WorldPosition.Lerp(a, b, t);
      }
    }

    /// <summary>
    /// Yields each run of consecutive sampled points passing predicate as (start, end), dropping
    /// runs shorter than minLength; with maxLength above zero, a run that reaches it is closed by
    /// treating the current point as failing.
    /// </summary>
    public static IEnumerable<Tuple<WorldPosition, WorldPosition>> SplitLineToSegments(this WorldPosition a, WorldPosition b,
                                                                                       float stepSize, Predicate<WorldPosition> predicate,
                                                                                       float minLength = 0, float maxLength = 0)
    {
      var started = false;
      var start = a;
      var end = b;
      foreach (var point in EnumerateLinePoints(a, b, stepSize).ToArray())
      {
        var validPoint = predicate(point);
        if (started && maxLength > 0 && WorldPosition.Distance(start, end) >= maxLength)
        {
          validPoint = false;
        }

        if (validPoint)
        {
          end = point;
          if (!started)
          {
            start = point;
            started = true;
          }
        }
        else
        {
          if (started)
          {
            started = false;
            if (WorldPosition.Distance(start, end) >= minLength)
            {
              yield return Tuple.Create(start, end);
            }
          }
        }
      }

      // Closes a run still open when sampling reaches b.
      if (started && WorldPosition.Distance(start, end) >= minLength)
      {
        yield return Tuple.Create(start, end);
      }
    }


    /// <summary>
    /// Clamps to 0..1 and maps exponentially so 0 gives 0 and 1 gives 1; 0.5 gives (e^0.5 - 1) / (e
    /// - 1), about 0.38.
    /// </summary>
    public static float ExpValue(float value)
    {
      value = Mathf.Clamp01(value);
      return (Mathf.Exp(value) - 1f) / ( Mathf.Exp(1f) - 1f);
    }

    /// <summary>
    /// Degrees from +Z toward +X in -180..180: a target along +X gives 90, along -X gives -90.
    /// </summary>
    public static float HeadingTo(this Vector3 from, Vector3 to)
    {
      var d = (to - from).normalized;
      return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
    }

    public static float GetHeading(this Vector3 directionNormalized)
    {
      return Mathf.Atan2(directionNormalized.x, directionNormalized.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 90 gives (1, 0, 0).
    /// </summary>
    public static Vector3 FromHeading(this float heading)
    {
      return new Vector3(Mathf.Sin(heading*Mathf.Deg2Rad), 0, Mathf.Cos(heading*Mathf.Deg2Rad));
    }

    public static Quaternion RotationFromHeading(this float heading)
    {
      return Quaternion.AngleAxis(heading + 90, Vector3.up);
    }

    /// <summary>
    /// Uses the WorldPosition X and Y as the plane axes.
    /// </summary>
    public static float HeadingTo(this WorldPosition from, WorldPosition to)
    {
      var d = WorldPosition.GetNormalized(to - from);
      return Mathf.Atan2(d.X, d.Y) * Mathf.Rad2Deg;
    }


    /// <summary>
    /// Negative inputs get 360 added and others wrap below 360; a gap above 180 is folded to the
    /// short way. From 350 to 10: 340 becomes -20, and since to is not greater than from, 20 is
    /// returned; from 10 to 350 gives -20.
    /// </summary>
    public static float AngleDeltaSigned(float from, float to)
    {
      //normalizing to 0..360
      from = from < 0 ? 360f + from : from%360;
      to = to < 0 ? 360f + to : to % 360;

      var angle = Mathf.Abs(to - from);
      angle = angle > 0 ? angle : 0f;
      if (angle > 180)
      {
        angle -= 360;
      }
      return to > from ? angle : -angle;
    }

    public static float DeltaSigned(float from, float to)
    {
      //normalizing to 0..360
      from = from < 0 ? 360f + from : from % 360;
      to = to < 0 ? 360f + to : to % 360;

      var angle = Mathf.Abs(to - from);
      angle = angle > 0 ? angle : 0f;
      if (angle > 180)
      {
        angle -= 360;
      }
      return to > from ? angle : -angle;
    }

    /// <summary>
    /// Cubic Bernstein form: t = 0 gives p0 and t = 1 gives p3.
    /// </summary>
    public static Vector3 GetBezierValue(this Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
      var u = 1 - t;
      var tt = t*t;
      var uu = u*u;
      return p0 * (uu * u) +
             p1 * (3 * uu * t) +
             p2 * (3 * u * tt) +
             p3 * (tt * t);
    }

    /// <summary>
    /// Quadratic: t = 0.5 gives 0.25 p0 + 0.5 p1 + 0.25 p2.
    /// </summary>
    public static Vector3 GetBezierValue(this Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
      var u = 1 - t;
      return p0 * (u * u) +
             p1 * (2 * t * u) +
             p2 * (t * t);

    }

    /// <summary>
    /// Largest circle centred in the rect: a 4 by 6 rect gives radius 2.
    /// </summary>
    public static WorldRange GetInsideRange(this WorldRect rect)
    {
      var radius = Mathf.Min(rect.SizeX, rect.SizeY) / 2f;
      return new WorldRange(rect.Center, radius);
    }
  }
}
