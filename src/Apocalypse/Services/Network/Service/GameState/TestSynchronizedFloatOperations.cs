/*
 * Derives every probe from the current tick and the game clock alone, so two clients at the same
 * tick feed identical inputs into each operation. Run builds one new FloatTestData per call, and
 * DumpStateService calls it once for each recorded state.
 */
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Data;
using UnityEngine;

namespace Apocalypse.Services.Network.Service.GameState
{
    /// <summary>
    /// Runs a fixed set of float, vector, quaternion and fixed-point operations whose results go
    /// into every dumped state, so that clients on different hardware can be compared.
    /// </summary>
    public class TestSynchronizedFloatOperations
    {
        private readonly GameTime _gameTime;

        public TestSynchronizedFloatOperations(GameTime gameTime)
        {
            _gameTime = gameTime;
        }

        public FloatTestData Run()
        {
            // Ticks convert to float exactly only up to 2^24; beyond that, neighbouring ticks
            // share one value.
            float tick = _gameTime.Tick;
            // For tick 0, value is 1/3 (about 0.3333); for tick 10 it is about 1.3333.
            float value = tick * 0.1f + 1f / 3f;
            // For tick 0, this vector is about (0.3333, -0.8333, 0.7).
            var vector = new Vector3(value, -2.5f * value, 0.7f);
            // The angles are in degrees; the 45 degree turn about y stays fixed, while x and z
            // follow value.
            var rotation = Quaternion.Euler(value, 45f, -value);
            var rotated = rotation * vector;
            // Slerp at 0.3 gives a rotation 30% of the way from identity to rotation, and that
            // rotation then turns the vector.
            var towards = Quaternion.Slerp(Quaternion.identity, rotation, 0.3f) * vector;

            // For non-negative ticks, value is at least 1/3, so Sqrt, Pow and Log get positive
            // input. Atan2 is computed twice from the same inputs, the second time scaled to
            // degrees, and the four GameTime fields come from the clock's Value readings rather
            // than from value.
            return new FloatTestData
            {
                TempTestFloatValue = value,
                TempTestFloatValue2 = value * 7.77f,
                TempTestFloatValue3 = value / 13f,
                TempTestFloatValue4 = value - 0.0001f,
                TempTestFloatSqrValue = Mathf.Sqrt(value),
                TempTestFloatAtan2Value = Mathf.Atan2(vector.y, vector.x),
                TempTestFloatRadToDegreeValue = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg,
                TempTestRotateTowardsValue = ToFloat3(towards),
                TempTestEpsilonValue = Mathf.Epsilon * value,
                TestRandomVector = ToFloat3(new Vector3(Mathf.Sin(value), Mathf.Cos(value), Mathf.Exp(-value))),
                QuaternionOperations = new[]
                {
                    ToFloat3(rotated),
                    ToFloat3(Quaternion.AngleAxis(value, Vector3.up).eulerAngles),
                    ToFloat3(Quaternion.LookRotation(vector).eulerAngles)
                },
                TempTestVectorMagnitudeValue = vector.magnitude,
                TempTestVectorNormalizedValue = ToFloat3(vector.normalized),
                TempTestVectorSqrMagnitudeValue = vector.sqrMagnitude,
                GameTimeSeconds = _gameTime.TotalSeconds.Value,
                GameTimeMinutes = _gameTime.Minutes.Value,
                GameTimeHours = _gameTime.Hours.Value,
                GameTimeDays = _gameTime.Days.Value,
                TestFloatToFixedConversion1 = new Fixed4X4(value),
                TestFloatToFixedConversion2 = new Fixed4X4(-value * 100.3f),
                TestNegativeValue1 = -value,
                TestNegativeValue2 = -value * value,
                TestComplexFloatOperation1 = (value * value - 3f * value) / (value + 1f),
                TestComplexFloatOperation2 = Mathf.Pow(value, 1.5f) - Mathf.Log(value + 1f),
                TestComplexFloatOperation3 = Mathf.Clamp01(value / 10f) * Mathf.PI,
                TestComplexFloatOperation4 = Mathf.Lerp(-value, value, 0.37f) * Mathf.Abs(Mathf.Sin(value))
            };
        }

        private static Float3 ToFloat3(Vector3 vector)
        {
            return new Float3(vector.x, vector.y, vector.z);
        }
    }
}
