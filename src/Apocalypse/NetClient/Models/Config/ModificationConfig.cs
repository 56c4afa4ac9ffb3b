/*
 * A modification's level, parameter type, reference id and value.
 */
using System;
using Apocalypse.Services.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class ModificationConfig : AConfig
    {
        [ProtoMember(1)] public int Level;
        [ProtoMember(2)] public ParameterType Parameter;
        [ProtoMember(3)] public string ReferenceId;
        [ProtoMember(4)] public float Value;
    }
}
