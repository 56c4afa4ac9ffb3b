/*
 * Keeps the enemy wave configs in a single protobuf member. It hands them out by enumeration, by
 * first matching id or at random, and SetData replaces the list.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class EnemyWaveConfigRegistry : AConfigRegistry, IConfigProvider<EnemyWaveConfig>
	{
		[ProtoMember(1)]
		public List<EnemyWaveConfig> Data = new List<EnemyWaveConfig>();

		public IEnumerator<EnemyWaveConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// The first matching Id wins. KeyNotFoundException signals an unknown id.
		/// </summary>
		public EnemyWaveConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public EnemyWaveConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<EnemyWaveConfig> data)
		{
			// The registry keeps the caller's list itself, not a copy, so later changes the caller
			// makes to that list show up here.
			Data = data;
		}
	}
}
