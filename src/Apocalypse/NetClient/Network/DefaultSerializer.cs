/*
 * Wraps the shared static PacketSerializer with MemoryStream, turning a transport object into a
 * byte array and a whole byte array back into a T. One model instance serves every
 * DefaultSerializer.
 */
using System.IO;

namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// Turns transport objects into bytes and back through the precompiled protobuf model.
    /// </summary>
    public class DefaultSerializer : ISerializer
    {
        private static readonly PacketSerializer Model = new PacketSerializer();

        public byte[] Serialize<T>(T value) where T : ATransportObject
        {
            using (var stream = new MemoryStream())
            {
                Model.Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] bytes) where T : ATransportObject
        {
            using (var stream = new MemoryStream(bytes))
            {
                // The result is cast to T, so a payload that reads as something other than T
                // throws InvalidCastException.
                return (T) Model.Deserialize(stream, null, typeof(T));
            }
        }
    }
}
