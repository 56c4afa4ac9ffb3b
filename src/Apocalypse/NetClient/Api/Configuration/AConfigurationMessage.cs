/*
 * Base contract for configuration messages: ConfigurationRequest uses subtype tag 100 and
 * ConfigurationResponse uses 0x65 (101), and changing either tag breaks compatibility with peers.
 */
namespace Apocalypse.NetClient.Api.Configuration
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(ConfigurationRequest)), ProtoInclude(0x65, typeof(ConfigurationResponse))]
    public class AConfigurationMessage : ATransportObject
    {
    }
}
