/*
 * Stores event configs as a protobuf field-1 list; every query reads that list, and SetData swaps
 * it for another without copying.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class EventConfigRegistry : AConfigRegistry, IConfigProvider<EventConfig>
	{
		[ProtoMember(1)]
		public List<EventConfig> Data = new List<EventConfig>();

		public IEnumerator<EventConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public EventConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		/// <summary>
		/// Random.Next excludes its upper bound, so with 4 items the index is 0 to 3; an empty list
		/// yields null instead.
		/// </summary>
		public EventConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<EventConfig> data)
		{
			Data = data;
		}
	}
}
