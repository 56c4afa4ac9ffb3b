/*
 * Stores weapon configs as a protobuf-serialized list; lookups, random picks and enumeration read
 * it, and SetData replaces it by reference.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class WeaponConfigRegistry : AConfigRegistry, IConfigProvider<WeaponConfig>
	{
		[ProtoMember(1)]
		public List<WeaponConfig> Data = new List<WeaponConfig>();

		public IEnumerator<WeaponConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// Walks the list in order and returns the first Id match; a missing id ends in
		/// KeyNotFoundException, never null.
		/// </summary>
		public WeaponConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public WeaponConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<WeaponConfig> data)
		{
			Data = data;
		}
	}
}
