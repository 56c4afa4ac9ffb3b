/*
 * Protobuf request message that names configuration types, either one through TypeName or several
 * through TypeNames.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Apocalypse.NetClient.Api.Configuration {
    [ProtoBuf.ProtoContract]
    public class ConfigurationRequest : AConfigurationMessage, Apocalypse.NetClient.Network.IRequestMessage {
        /// <summary>
        /// MessageId lets a response's RequestMessageId be matched back to this request.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public uint MessageId { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public string TypeName { get; set; }
        /// <summary>
        /// Serialized as a repeated field with tag 3.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public List<string> TypeNames { get; set; }
    }
}
