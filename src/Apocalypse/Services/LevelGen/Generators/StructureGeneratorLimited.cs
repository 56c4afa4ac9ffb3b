using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Services.LevelGen.Generators
{
	/// <summary>
	/// A weighted pick list of structure configs for one room. Each use scales the config's weight
	/// by the decrease factor, and a config with a LimitAmount leaves the list once used that
	/// many times.
	/// </summary>
	public class StructureGeneratorLimited
	{
		private readonly float _weightDecreaseFactor;
		private readonly List<StructureConfig> _configs = new List<StructureConfig>();
		private readonly Dictionary<StructureConfig, int> _usages = new Dictionary<StructureConfig, int>();
		private RandomWeightedList<StructureConfig> _list;

		public StructureGeneratorLimited(float weightDecreaseFactor)
		{
			_weightDecreaseFactor = weightDecreaseFactor;
			_list = new RandomWeightedList<StructureConfig>(1f);
		}

		public int Count => _list.Count;

		/// <summary>
		/// A null list (a category with no structures) adds nothing.
		/// </summary>
		public void AddItems(List<StructureConfig> configs)
		{
			if (configs == null)
			{
				return;
			}

			_configs.AddRange(configs);
			Rebuild();
		}

		public IEnumerable<StructureConfig> EnumerateRandom(System.Random random)
		{
			return _list.EnumerateRandom(random).ToList();
		}

		public void AddUsage(StructureConfig config)
		{
			int used;
			_usages.TryGetValue(config, out used);
			_usages[config] = used + 1;
			if (config.LimitAmount > 0 && used + 1 >= config.LimitAmount)
			{
				_configs.Remove(config);
			}

			Rebuild();
		}

		private void Rebuild()
		{
			_list = new RandomWeightedList<StructureConfig>(1f);
			foreach (var config in _configs)
			{
				int used;
				_usages.TryGetValue(config, out used);
				_list.Add(config, config.Weight * Mathf.Pow(_weightDecreaseFactor, used), false);
			}

			_list.NormalizeWeights();
		}
	}
}
