/*
 * Keeps skill configs in a single list serialized as protobuf field 1, which every query reads and
 * SetData replaces wholesale.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class SkillConfigRegistry : AConfigRegistry, IConfigProvider<SkillConfig>
	{
		[ProtoMember(1)]
		public List<SkillConfig> Data = new List<SkillConfig>();

		public IEnumerator<SkillConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		/// <summary>
		/// Cost grows with list size since each call walks the list; duplicate Ids resolve to the
		/// earliest, and a miss throws KeyNotFoundException.
		/// </summary>
		public SkillConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public SkillConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<SkillConfig> data)
		{
			Data = data;
		}
	}
}
