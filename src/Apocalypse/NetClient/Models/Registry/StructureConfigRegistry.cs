/*
 * Holds structure configs in one list, protobuf field 1, and serves lookup by Id, random selection
 * and enumeration from that list.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class StructureConfigRegistry : AConfigRegistry, IConfigProvider<StructureConfig>
	{
		[ProtoMember(1)]
		public List<StructureConfig> Data = new List<StructureConfig>();

		public IEnumerator<StructureConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public StructureConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		/// <summary>
		/// With Count 5, Next(0, 5) yields 0 to 4, so each item is equally likely; Count 0 skips
		/// the call and returns null.
		/// </summary>
		public StructureConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<StructureConfig> data)
		{
			Data = data;
		}
	}
}
