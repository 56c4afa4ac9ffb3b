/*
 * Keeps the entity upgrade configs in one list that protobuf-net fills as field 1, and serves
 * enumeration, lookup by Id and random picks from it.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class EntityUpgradeConfigRegistry : AConfigRegistry, IConfigProvider<EntityUpgradeConfig>
	{
		[ProtoMember(1)]
		public List<EntityUpgradeConfig> Data = new List<EntityUpgradeConfig>();

		public IEnumerator<EntityUpgradeConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// Scans in list order and returns the first match, so duplicate Ids resolve to the
		/// earliest; a miss throws KeyNotFoundException.
		/// </summary>
		public EntityUpgradeConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public EntityUpgradeConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<EntityUpgradeConfig> data)
		{
			Data = data;
		}
	}
}
