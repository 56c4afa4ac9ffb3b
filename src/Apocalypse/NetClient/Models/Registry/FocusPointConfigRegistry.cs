/*
 * Wraps a list of focus point configs deserialized by protobuf-net and answers lookups by Id,
 * random picks and enumeration over that same list.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class FocusPointConfigRegistry : AConfigRegistry, IConfigProvider<FocusPointConfig>
	{
		[ProtoMember(1)]
		public List<FocusPointConfig> Data = new List<FocusPointConfig>();

		public IEnumerator<FocusPointConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// Ids are compared with string equality, which is ordinal and case-sensitive; when nothing
		/// matches, KeyNotFoundException carries the id.
		/// </summary>
		public FocusPointConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public FocusPointConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<FocusPointConfig> data)
		{
			Data = data;
		}
	}
}
