/*
 * Wraps System.Random so that integer and float rolls come from one generator that ApplySeed can
 * reseed, making roll sequences repeatable. Both Range overloads swap reversed bounds first.
 */
using System;
using Apocalypse.View.Entity;
using UnityEngine;

namespace Apocalypse.Services.Common {
  public class RandomImplementation : IRandom, IRandomSynchronizer {
    public RandomImplementation() { }
    System.Random _random = new System.Random();
    int _rollIndex;
    bool _debug = false;

    public void ApplySeed(int seed) {
      _random = new System.Random(seed);
      if (_debug) {
        Debug.LogError("ApplyTarget seed " + seed + " " + DebugData.LastPlayedTick);
      }
      _rollIndex = 0;
    }

    /// <summary>
    /// This advances the generator, so it consumes a roll.
    /// </summary>
    public int GetState() {
      return _random.Next();
    }

    public int Range(int from, int to) {
      if (from > to) {
        var tmp = from;
        from = to;
        to = tmp;
      }

      // The upper bound is exclusive: Range(1, 6) yields 1 to 5, and equal bounds return from.
      var seedRoll = _random.Next(from, to);
      return seedRoll;
    }

    public float Range(float from, float to) {
      if (from > to) {
        var tmp = from;
        from = to;
        to = tmp;
      }

      var rd = (float) _random.NextDouble();

      var range = to - from;
      var rdRange = rd * range;
      // For example, Range(2f, 4f) with rd 0.25 gives 2.5.
      var result = from + rdRange;

      if (_debug) {
        Debug.LogWarning("Roll: " + rd + " / " + (_rollIndex++) + " " + DebugData.LastPlayedTick);
      }

      return result;
    }
  }
}
