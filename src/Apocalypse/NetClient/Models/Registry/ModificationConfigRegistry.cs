/*
 * Keeps modification configs in a list that protobuf-net reads and writes as field 1; lookups,
 * random picks and enumeration all run over it.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class ModificationConfigRegistry : AConfigRegistry, IConfigProvider<ModificationConfig>
	{
		[ProtoMember(1)]
		public List<ModificationConfig> Data = new List<ModificationConfig>();

		/// <summary>
		/// Hands out the list's own enumerator, so adding or removing items while iterating throws
		/// InvalidOperationException on the next step.
		/// </summary>
		public IEnumerator<ModificationConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public ModificationConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public ModificationConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<ModificationConfig> data)
		{
			Data = data;
		}
	}
}
