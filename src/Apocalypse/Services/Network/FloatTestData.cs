/*
 * Holds one tick's probe results under fixed protobuf-net tags. TestSynchronizedFloatOperations
 * fills every field, and DumpStateService stores the result in each dumped state.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Results of float and fixed-point probes, dumped so that clients on different hardware can be
    /// compared.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FloatTestData : AGameData
    {
        [ProtoMember(1)] public float TempTestFloatValue;
        [ProtoMember(2)] public float TempTestFloatValue2;
        [ProtoMember(3)] public float TempTestFloatValue3;
        [ProtoMember(4)] public float TempTestFloatValue4;
        [ProtoMember(5)] public float TempTestFloatSqrValue;
        [ProtoMember(6)] public float TempTestFloatAtan2Value;
        [ProtoMember(7)] public float TempTestFloatRadToDegreeValue;
        /// <summary>
        /// Holds the test vector after it is turned by a Slerp from identity, 30% of the way toward
        /// the test rotation.
        /// </summary>
        [ProtoMember(8)] public Float3 TempTestRotateTowardsValue;
        [ProtoMember(9)] public float TempTestEpsilonValue;
        [ProtoMember(10)] public Float3 TestRandomVector;
        /// <summary>
        /// Always holds three entries, in this order: the rotated test vector, the Euler angles of
        /// an AngleAxis turn about up, and the Euler angles of LookRotation along the test vector.
        /// </summary>
        [ProtoMember(11)] public Float3[] QuaternionOperations;
        [ProtoMember(12)] public Float3 TestUnityTransformPosition;
        [ProtoMember(13)] public float TempTestVectorMagnitudeValue;
        [ProtoMember(14)] public Float3 TempTestVectorNormalizedValue;
        [ProtoMember(15)] public float TempTestVectorSqrMagnitudeValue;
        /// <summary>
        /// Tags 16 to 19 hold the integer Value of the game clock's TotalSeconds, Minutes, Hours
        /// and Days.
        /// </summary>
        [ProtoMember(16)] public int GameTimeSeconds;
        [ProtoMember(17)] public int GameTimeMinutes;
        [ProtoMember(18)] public int GameTimeHours;
        [ProtoMember(19)] public int GameTimeDays;
        [ProtoMember(20)] public Fixed4X4 TestFloatToFixedConversion1;
        [ProtoMember(21)] public Fixed4X4 TestFloatToFixedConversion2;
        [ProtoMember(22)] public float TestNegativeValue1;
        [ProtoMember(23)] public float TestNegativeValue2;
        [ProtoMember(24)] public float TestComplexFloatOperation1;
        [ProtoMember(25)] public float TestComplexFloatOperation2;
        [ProtoMember(26)] public float TestComplexFloatOperation3;
        [ProtoMember(27)] public float TestComplexFloatOperation4;
    }
}
