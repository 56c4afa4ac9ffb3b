/*
 * Round-trips objects through BinaryFormatter over in-memory streams. DeepClone serializes and
 * immediately deserializes, Serialize returns the raw bytes, and Deserialize reads an object back
 * from those bytes. Every type in the object graph must be serializable by BinaryFormatter, or the
 * call throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Apocalypse.Services.Common
{
    public static class ObjectUtils
    {
        public static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream()) {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // The stream must be rewound here, because reading from the end would find no
                // data.
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// T is not used, so callers receive an untyped object and must cast it.
        /// </summary>
        public static object Deserialize<T>(byte[] data)
        {
            var formatter = new BinaryFormatter();
            using (var ms = new MemoryStream()) {
                ms.Write(data, 0, data.Length);
                ms.Seek(0, SeekOrigin.Begin);
                return formatter.Deserialize(ms);
            }
        }

        public static byte[] Serialize<T>(T obj)
        {
            using (var ms = new MemoryStream()) {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }
    }
}
