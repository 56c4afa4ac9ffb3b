/*
 * Wraps the skill effect configs that protobuf-net loads as field 1, exposing enumeration,
 * first-match lookup by Id and uniform random picks.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class SkillEffectConfigRegistry : AConfigRegistry, IConfigProvider<SkillEffectConfig>
	{
		/// <summary>
		/// The initializer keeps a new registry's list non-null, so GetRandom on it returns null
		/// and GetById throws KeyNotFoundException.
		/// </summary>
		[ProtoMember(1)]
		public List<SkillEffectConfig> Data = new List<SkillEffectConfig>();

		public IEnumerator<SkillEffectConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public SkillEffectConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		public SkillEffectConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<SkillEffectConfig> data)
		{
			Data = data;
		}
	}
}
