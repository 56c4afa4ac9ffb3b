/*
 * Common protobuf root of the wire types, with a reflection-based ToString for debugging. ToString
 * walks from the runtime type through its base classes, stopping before ATransportObject, and for
 * each type prints its name and its public instance fields and properties that carry a ProtoMember
 * tag, sorted by tag. GetTypeFieldList builds that member list once per instance under a lock and
 * caches it, GetFieldsForType gathers the members of one type, and GetValue formats each value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// Root of every wire type; include tags 100 to 115 must stay stable and unique.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(Apocalypse.Services.Network.NetworkPacket))]
    [ProtoBuf.ProtoInclude(101, typeof(Apocalypse.NetClient.Models.Config.AConfig))]
    [ProtoBuf.ProtoInclude(102, typeof(Apocalypse.NetClient.Models.Data.ADataType))]
    [ProtoBuf.ProtoInclude(103, typeof(Apocalypse.NetClient.Models.Game.AGameData))]
    [ProtoBuf.ProtoInclude(104, typeof(Apocalypse.NetClient.Models.Registry.AConfigRegistry))]
    [ProtoBuf.ProtoInclude(105, typeof(Apocalypse.NetClient.Models.Settings.AKeyValueSettings))]
    [ProtoBuf.ProtoInclude(106, typeof(Apocalypse.NetClient.Models.System.ASystemMessage))]
    [ProtoBuf.ProtoInclude(107, typeof(Apocalypse.NetClient.Api.Configuration.AConfigurationMessage))]
    [ProtoBuf.ProtoInclude(108, typeof(Apocalypse.NetClient.Api.Game.AGameMessage))]
    [ProtoBuf.ProtoInclude(109, typeof(Apocalypse.Services.Network.SerializableModelData))]
    [ProtoBuf.ProtoInclude(110, typeof(Apocalypse.Services.Network.DumpRaycastData))]
    [ProtoBuf.ProtoInclude(111, typeof(Apocalypse.NetClient.Api.Player.APlayerMessage))]
    [ProtoBuf.ProtoInclude(112, typeof(Apocalypse.NetClient.Api.Client.AClientMessage))]
    [ProtoBuf.ProtoInclude(113, typeof(Apocalypse.NetClient.Api.CommExceptionWrapper))]
    [ProtoBuf.ProtoInclude(114, typeof(Apocalypse.NetClient.Api.Metrics.AMetricsMessage))]
    [ProtoBuf.ProtoInclude(115, typeof(Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage))]
    public abstract class ATransportObject
    {
        // Per-instance cache built lazily by GetTypeFieldList, ordered from the most derived type
        // down to the direct subclass of ATransportObject.
        private List<KeyValuePair<Type, List<KeyValuePair<int, MemberInfo>>>> _cachedTypeFieldList;

        // Example: a PongMessage with RequestMessageId 7 and Nonce 3 prints
        // "PongMessage(1/RequestMessageId: 7, 2/Nonce: 3) -> ASystemMessage()", since
        // ASystemMessage declares no tagged members.
        public override string ToString()
        {
            var sb = new StringBuilder();

            var typeFieldsList = GetTypeFieldList();
            // firstType and first put separators only between items, never before the first one.
            var firstType = true;
            foreach (var typeFields in typeFieldsList)
            {
                if (firstType)
                {
                    firstType = false;
                }
                else
                {
                    sb.Append(" -> ");
                }

                sb
                    .Append(typeFields.Key.Name)
                    .Append("(");

                var first = true;
                foreach (var fieldPair in typeFields.Value)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }

                    // Values are read on every call; only the member lists are cached.
                    var value = GetValue(this, fieldPair.Value);
                    sb
                        .Append(fieldPair.Key)
                        .Append("/")
                        .Append(fieldPair.Value.Name)
                        .Append(": ")
                        .Append(value);
                }

                sb
                    .Append(")");
            }

            return sb.ToString();
        }

        // Reads a field or property and treats any other member as null. Strings are tested before
        // IEnumerable because string is itself enumerable. Enumerable elements use their own
        // ToString, each followed by ", ", so [1, 2] prints as "[1, 2, ]" and a null element
        // prints "null".
        static string GetValue(object insance, MemberInfo member)
        {
            object value = null;
            if (member is FieldInfo)
            {
                value = ((FieldInfo) member).GetValue(insance);
            }

            if (member is PropertyInfo)
            {
                value = ((PropertyInfo) member).GetValue(insance, null);
            }

            if (value is string)
            {
                return "\"" + value + "\"";
            }

            if (value is IEnumerable)
            {
                var output = "[";
                foreach (var elt in (IEnumerable) value)
                {
                    output += elt != null ? elt.ToString() : "null";
                    output += ", ";
                }

                return output + "]";
            }

            return value != null ? value.ToString() : "null";
        }

        IEnumerable<KeyValuePair<Type, List<KeyValuePair<int, MemberInfo>>>> GetTypeFieldList()
        {
            // The lock lets concurrent first calls build the cache only once; later calls return
            // the same list.
            lock (this)
            {
                if (_cachedTypeFieldList != null)
                {
                    return _cachedTypeFieldList;
                }

                // The cache is published before it is filled, but only inside the lock, and this
                // method, the only reader, also takes the lock, so no caller sees a partial list.
                _cachedTypeFieldList = new List<KeyValuePair<Type, List<KeyValuePair<int, MemberInfo>>>>();

                // ATransportObject itself is left out of the walk; the null check ends the loop
                // past object.
                for (var type = GetType(); type != null && type != typeof(ATransportObject); type = type.BaseType)
                {
                    var fields = GetFieldsForType(type);
                    _cachedTypeFieldList.Add(new KeyValuePair<Type, List<KeyValuePair<int, MemberInfo>>>(type, fields));
                }

                return _cachedTypeFieldList;
            }
        }

        // DeclaredOnly limits each call to the members a type declares itself, so inherited
        // members appear under their own type in ToString. Non-public tagged members are skipped.
        // Members are keyed by tag, so when a field and a property share one, the field, read
        // second, wins.
        static List<KeyValuePair<int, MemberInfo>> GetFieldsForType(IReflect type)
        {
            var tagMemberInfos = new Dictionary<int, MemberInfo>();
            var properties = type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            foreach (var pi in properties)
            {
                var tags = pi.GetCustomAttributes(typeof(ProtoBuf.ProtoMemberAttribute), false);
                if (tags.Length > 0)
                {
                    var tag = (ProtoBuf.ProtoMemberAttribute) tags[0];
                    tagMemberInfos[tag.Tag] = pi;
                }
            }

            var fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            foreach (var fi in fields)
            {
                var tags = fi.GetCustomAttributes(typeof(ProtoBuf.ProtoMemberAttribute), false);
                if (tags.Length > 0)
                {
                    var tag = (ProtoBuf.ProtoMemberAttribute) tags[0];
                    tagMemberInfos[tag.Tag] = fi;
                }
            }

            var list = new List<KeyValuePair<int, MemberInfo>>(tagMemberInfos.Count);
            foreach (var pair in tagMemberInfos)
            {
                list.Add(pair);
            }

            // Dictionary order is unspecified, so sorting by tag gives a fixed order; tags 2 and 1
            // print as 1 then 2.
            list.Sort(delegate(KeyValuePair<int, MemberInfo> pair1, KeyValuePair<int, MemberInfo> pair2) { return pair1.Key.CompareTo(pair2.Key); });

            return list;
        }
    }
}
