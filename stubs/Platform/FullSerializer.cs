// Stand-in for FullSerializer: fsSerializer and its JSON parser/printer, handing on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>
    /// A parsed JSON value.
    /// </summary>
    public sealed class fsData
    {
        internal fsData(JToken token)
        {
            Token = token;
        }

        internal JToken Token { get; }

        public override string ToString()
        {
            return Token.ToString(Formatting.Indented);
        }
    }

    public struct fsResult
    {
        private readonly Exception _error;

        internal fsResult(Exception error)
        {
            _error = error;
        }

        public bool Failed => _error != null;

        public bool Succeeded => _error == null;

        /// <summary>
        /// Throws when the operation failed (this stand-in raises no warnings).
        /// </summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            if (_error != null)
            {
                throw new Exception("fsSerializer: " + _error.Message, _error);
            }

            return this;
        }
    }

    public class fsSerializer
    {
        private readonly JsonSerializer _json = JsonSerializer.CreateDefault();

        /// <summary>
        /// storageType is ignored, so no type entry is written even when the instance is a derived
        /// type. FullSerializer compares the two types and records the runtime type when they
        /// differ.
        /// </summary>
        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try
            {
                data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance, _json));
                return new fsResult();
            }
            catch (Exception e)
            {
                data = null;
                return new fsResult(e);
            }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                result = data.Token.ToObject(storageType, _json);
                return new fsResult();
            }
            catch (Exception e)
            {
                return new fsResult(e);
            }
        }
    }

    public static class fsJsonParser
    {
        public static fsData Parse(string input)
        {
            return new fsData(JToken.Parse(input));
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data.Token.ToString(Formatting.None);
        }
    }
}
