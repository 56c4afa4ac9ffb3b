/*
 * Holds powerup configs in a protobuf field-1 list, offering enumeration, lookup by Id and
 * replacement of the whole list.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class PowerupConfigRegistry : AConfigRegistry, IConfigProvider<PowerupConfig>
	{
		[ProtoMember(1)]
		public List<PowerupConfig> Data = new List<PowerupConfig>();

		public IEnumerator<PowerupConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// Linear search in list order: the first equal Id is returned, and no match throws
		/// KeyNotFoundException.
		/// </summary>
		public PowerupConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public void SetData(List<PowerupConfig> data)
		{
			Data = data;
		}
	}
}
