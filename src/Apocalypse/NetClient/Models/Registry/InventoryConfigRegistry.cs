/*
 * Serves inventory configs from one protobuf-serialized list through enumeration, first-match
 * lookup by Id and uniform random selection.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[ProtoContract]
	public class InventoryConfigRegistry : AConfigRegistry, IConfigProvider<InventoryConfig>
	{
		/// <summary>
		/// ProtoMemberAttribute is the same attribute as ProtoMember; tag 1 must stay fixed for
		/// stored or transmitted data to read back.
		/// </summary>
		[ProtoMemberAttribute(1)]
		public List<InventoryConfig> Data = new List<InventoryConfig>();

		public IEnumerator<InventoryConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public InventoryConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public InventoryConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<InventoryConfig> data)
		{
			Data = data;
		}
	}
}
