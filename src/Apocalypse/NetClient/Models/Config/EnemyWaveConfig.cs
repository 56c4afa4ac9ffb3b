/*
 * Enemy wave settings: EnemyId, a delay, power bounds, a power cost and two probabilities.
 * ProtoMember numbers are fixed wire tags.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class EnemyWaveConfig : AConfig
    {
        [ProtoMember(1)] public int DelayTime;
        [ProtoMember(2)] public string EnemyId;
        [ProtoMember(3)] public int MaxPlayerPower;
        [ProtoMember(4)] public int MinPlayerPower;
        [ProtoMember(5)] public int PowerCost;
        [ProtoMember(6)] public float UnitProbability;
        [ProtoMember(7)] public float WaveProbability;
    }
}
