/*
 * Holds human unit configs in a single list, serialized as protobuf field 1, which lookup, random
 * pick and enumeration all read directly.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class HumanUnitConfigRegistry : AConfigRegistry, IConfigProvider<HumanUnitConfig>
	{
		[ProtoMember(1)]
		public List<HumanUnitConfig> Data = new List<HumanUnitConfig>();

		public IEnumerator<HumanUnitConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public HumanUnitConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public HumanUnitConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		/// <summary>
		/// Keeps the caller's list by reference, so later edits to it show in every query; it must
		/// not be null.
		/// </summary>
		public void SetData(List<HumanUnitConfig> data)
		{
			Data = data;
		}
	}
}
