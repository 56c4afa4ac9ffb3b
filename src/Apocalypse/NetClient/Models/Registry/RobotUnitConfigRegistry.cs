/*
 * Stores robot unit configs as one protobuf-serialized list and answers enumeration, Id lookup and
 * random choice directly from it.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	[Serializable]
	[ProtoContract]
	public class RobotUnitConfigRegistry : AConfigRegistry, IConfigProvider<RobotUnitConfig>
	{
		[ProtoMember(1)]
		public List<RobotUnitConfig> Data = new List<RobotUnitConfig>();

		public IEnumerator<RobotUnitConfig> GetEnumerator()
		{
			return Data.GetEnumerator();
		}

		public RobotUnitConfig GetById(string id)
		{
			foreach (var item in Data)
				if (item.Id == id)
					return item;

			throw new KeyNotFoundException("Config not found: " + id);
		}

		/// <summary>
		/// The caller supplies the Random, so a seeded instance repeats the same picks; an empty
		/// list returns null rather than throwing.
		/// </summary>
		public RobotUnitConfig GetRandom(Random random)
		{
			return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
		}

		public void SetData(List<RobotUnitConfig> data)
		{
			Data = data;
		}
	}
}
