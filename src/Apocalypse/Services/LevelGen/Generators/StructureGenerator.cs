using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.PlacementRules;
using Apocalypse.Services.LevelInit;
using Zenject;

namespace Apocalypse.Services.LevelGen.Generators
{
	/// <summary>
	/// Places random structures of a category at candidate spots, each spot taken with the given
	/// probability and kept only where the placement rule of the structure accepts it.
	/// </summary>
	public class StructureGenerator
	{
		private readonly StructureRepository _structureRepository;

		[Inject]
		public StructureGenerator(StructureRepository structureRepository)
		{
			_structureRepository = structureRepository;
		}

		/// <summary>
		/// Spots are tried in order; spots off the page's cells are skipped. Stops early when the
		/// category has no structures.
		/// </summary>
		public void AddStructuresAtSpots(LevelData levelData, PageData page, IEnumerable<WorldPosition> spots, string category,
			Random random, float probability, IPlacementRuleset placementRules)
		{
			foreach (var spot in spots)
			{
				if (page.GetCellAbsolute(spot) == null || random.NextDouble() > probability)
				{
					continue;
				}

				var structure = _structureRepository.GetRandomByCategory(category, random);
				if (structure == null)
				{
					return;
				}

				var rule = placementRules.GetPlacementRule(structure.RulesetId);
				foreach (var direction in rule.PossibleDirections(structure, random))
				{
					// The pre-check adjustment may move the origin, so it is reset on each try.
					structure.Origin = spot;
					structure.Orientation = direction;
					rule.PreCheckAdjustements(structure);
					if (!rule.CanPlace(structure, structure.Origin, page, levelData))
					{
						continue;
					}

					page.AddStructure(structure);
					rule.PostPlaceActions(structure, page, _structureRepository);
					break;
				}
			}
		}

		/// <summary>
		/// The spots are the page cells in the region that pass the predicate.
		/// </summary>
		public void AddStructuresToPage(LevelData levelData, PageData page, WorldRect region, Random random, float probability,
			string category, IPlacementRuleset placementRules, Func<WorldPosition, CellData, bool> cellPredicate)
		{
			AddStructuresAtSpots(levelData, page, page.GetAllCellsInRect(region, cellPredicate), category, random, probability, placementRules);
		}
	}
}
