/*
 * Places powerups while regions are decorated and lays out candidate powerup spots across a level.
 * DecorateRegion samples grid points clear of structures and draws them in a random order that
 * depends on the seed and the page and region hash codes. It then picks a powerup config by weight
 * and accepts it only if that type's placement rule allows the point. GenerateSpotsForLevel runs
 * only for the Random seed type. It fills LevelData.PowerupPoints with untyped positions that
 * avoid structure rects, walls, doors, windows and each other. Both passes draw their points
 * without replacement, so no point is tried twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.LevelInit;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelGen
{
	public class PowerupGenerator : Generators.IGenerator
	{
		private readonly Generators.LevelGeneratorContext _levelGeneratorContext;
		private readonly LevelGeometrySettings _levelGeometrySettings;
		private readonly PowerupRepository _powerupsRepository;

		[Inject]
		public PowerupGenerator(PowerupRepository powerupsRepository, Generators.LevelGeneratorContext levelGeneratorContext, World world, LevelGeometrySettings levelGeometrySettings)
		{
			_powerupsRepository = powerupsRepository;
			_levelGeneratorContext = levelGeneratorContext;
			_levelGeometrySettings = levelGeometrySettings;
		}

		/// <summary>
		/// Always returns false without touching the level, so this generator adds nothing during
		/// region generation and only acts in DecorateRegion.
		/// </summary>
		public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, Generators.IGenerator, WorldRect> nextGenerator)
		{
			return false;
		}

		public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
		{
			var random = new System.Random(_levelGeneratorContext.IntSeed + page.GetHashCode() + region.GetHashCode());

			// Candidates lie on a grid spaced by PowerupFrequency, and any point with a structure
			// within PowerupRadius is dropped before sampling.
			var points = region.EnumeratePoints(_levelGeneratorContext.PowerupFrequency).Where(worldPosition => StructureUtil.GetStructureAt(page, worldPosition, _levelGeometrySettings.PowerupRadius) == null).ToList();

			// Holds every config from the repository with its Weight; after normalizing, the
			// weights set how often each type is tried first.
			var weightedList = new RandomWeightedList<PowerupConfig>(1f);
			foreach (var powerupConfig in _powerupsRepository.GetConfigs())
			{
				weightedList.Add(powerupConfig, powerupConfig.Weight);
			}

			weightedList.NormalizeWeights();

			var rules = new PowerupPlacementRules();
			int powerupCount = 0;
			// The per-page cap scales with the region's area in whole pages, so a region two pages
			// by one page with MaxPowerupPerPage 3 may hold up to 2 * 3 = 6 powerups. A region
			// under half a page rounds to zero and gets none.
			var areaInPages = Mathf.RoundToInt(region.SizeX * region.SizeY / (_levelGeneratorContext.PageWidth * _levelGeneratorContext.PageHeight));
			while (points.Count > 0 && powerupCount < _levelGeneratorContext.MaxPowerupPerPage * areaInPages)
			{
				// Picks a random remaining candidate and removes it, so the loop ends when
				// candidates run out or the cap is reached.
				int index = random.Next(0, points.Count);
				var point = points[index];
				points.RemoveAt(index);

				CellData cellAbsolute = page.GetCellAbsolute(point);
				if (cellAbsolute == null)
				{
					continue;
				}

				// If other Powerups are too close.
				if (page.EnumeratePowerupsInRange(new WorldRange(point, _levelGeneratorContext.PowerupMinDistance + _levelGeometrySettings.PowerupRadius)).Any())
				{
					continue;
				}

				// This second check looks at the whole level's powerups but uses only
				// PowerupMinDistance, without the radius margin used for the page.
				if (levelData.EnumeratePowerupsInRange(new WorldRange(point, _levelGeneratorContext.PowerupMinDistance)).Any())
				{
					continue;
				}

				// Types are tried in a weighted random order, and the first one whose rule accepts
				// the point is placed. If none accept, the point is discarded and does not count
				// toward the cap.
				foreach (var powerupConfig in weightedList.EnumerateRandom(random))
				{
					// The dictionary indexer throws for a type with no entry, so every PowerupType
					// held in the repository needs a rule.
					var rule = rules.GetPlacementRule(powerupConfig.Type);
					if (rule.CanPlace(point, cellAbsolute, page, levelData))
					{
						GeneratePowerupAtPage(page, powerupConfig, point);
						powerupCount++;
						break;
					}
				}
			}
		}

		private void GeneratePowerupAtPage(PageData page, PowerupConfig config, WorldPosition point)
		{
			var powerupData = new PowerupData {
				Position = point,
				PowerupId = config.Id
			};

			page.Powerups.Add(powerupData);
		}

		/// <summary>
		/// For any other seed type, PowerupPoints is left unchanged.
		/// </summary>
		public void GenerateSpotsForLevel(LevelData level, WorldRect worldRect)
		{
			if (_levelGeneratorContext.SeedType == Generators.WorldGeneratorType.Random)
			{
				GenerateRandomSpots(level, worldRect);
			}
		}

		private void GenerateRandomSpots(LevelData level, WorldRect worldRect)
		{
			// The seed depends on both IntSeed and the rect's hash code, so different rects draw
			// different point orders.
			var random = new System.Random(_levelGeneratorContext.IntSeed * worldRect.GetHashCode());

			// Negative expansion shrinks the rect, which keeps candidates away from its border.
			worldRect = worldRect.ExpandFromCenter(-3f, -3f);

			var pages = level.EnumeratePagesForRect(worldRect).ToArray();
			// Collects the blocking rects of all structures on every page that touches the rect; a
			// candidate survives only if its radius circle overlaps none of them.
			var structureRects = pages.SelectMany(page => page.Structures).Select(StructureUtil.GetStructureBlockingRect).ToArray();
			var points = worldRect.EnumeratePoints(_levelGeneratorContext.PowerupFrequency).Where(worldPosition => {
				var powerup = new WorldRange(worldPosition, _levelGeometrySettings.PowerupRadius);
				return !Array.Exists(structureRects, rect => {
					return rect.OverlapsRange(powerup);
				});
			}).ToList();

			var powerupPoints = level.PowerupPoints;
			while (points.Count > 0)
			{
				int index = random.Next(0, points.Count);
				var powerupPoint = points[index];
				points.RemoveAt(index);

				// Centres must be at least PowerupMinDistance plus two radii apart, so the
				// circles' edges keep PowerupMinDistance between them. For example, with distance
				// 2 and radius 0.5, centres must be 3 apart. Points added in earlier calls also
				// count.
				if (powerupPoints.Exists(otherPoint => {
					return WorldPosition.IsInRange(powerupPoint, otherPoint.Position, _levelGeneratorContext.PowerupMinDistance + _levelGeometrySettings.PowerupRadius * 2f);
				}))
				{
					continue;
				}

				var page = level.GetPageContains(powerupPoint);
				if (page == null)
				{
					continue;
				}

				var powerupRange = new WorldRange(powerupPoint, _levelGeometrySettings.PowerupRadius);

				// Any door or window in the cell rejects the spot outright; other walls reject it
				// only if their rect overlaps the powerup circle.
				bool isOverlapping = page.EnumerateWallsInCell(powerupPoint).Any(wall => {
					return wall.IsDoor || wall.IsWindow || StructureUtil.GetWallRect(wall).OverlapsRange(powerupRange);
				});
				if (isOverlapping)
				{
					continue;
				}

				// Only a position is recorded; no config is chosen for the spot here.
				powerupPoints.Add(new PowerupData {
					Position = powerupPoint,
					PowerupId = string.Empty
				});
			}
		}

		/// <summary>
		/// Maps each PowerupType to a stateless rule object held in a static dictionary, so all
		/// generators share the same rule instances.
		/// </summary>
		private class PowerupPlacementRules
		{
			/// <summary>
			/// Energy and Reload share the reload rule, so they are placed under the same
			/// conditions.
			/// </summary>
			private static readonly Dictionary<PowerupType, IPowerupPlacementRule> Ruleset = new Dictionary<PowerupType, IPowerupPlacementRule>
			{
				{PowerupType.Heal, new HealPlacementRule()},
				{PowerupType.Cooldown, new CooldownPlacementRule()},
				{PowerupType.BuffPowerup, new BuffPlacementRule()},
				{PowerupType.Energy, new ReloadPlacementRule()},
				{PowerupType.Reload, new ReloadPlacementRule()},
			};

			public IPowerupPlacementRule GetPlacementRule(PowerupType rulesetId)
			{
				return Ruleset[rulesetId];
			}

			private class BasePlacementRule : IPowerupPlacementRule
			{
				/// <summary>
				/// Radius of the circle in which subclasses look for a required nearby structure.
				/// </summary>
				protected const float Range = 1.5f;
				/// <summary>
				/// Base check that every subclass runs first: it rejects asphalt floors and any
				/// cell that has a door or window wall.
				/// </summary>
				public virtual bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level)
				{
					if (cell.Floor.IsAsphalt())
					{
						return false;
					}

					// Its close to a door or window
					foreach (var wall in page.EnumerateWallsInCell(point))
					{
						if (wall.IsDoor || wall.IsWindow)
						{
							return false;
						}
					}

					return true;
				}
			}

			/// <summary>
			/// On house floor a kitchen must be in range, and on gravel, ground or pavement a trash
			/// structure must be; every other floor is rejected.
			/// </summary>
			private class HealPlacementRule : BasePlacementRule
			{
				public override bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level)
				{
					if (!base.CanPlace(point, cell, page, level))
					{
						return false;
					}

					var powerupRange = new WorldRange(point, Range);

					// If on floor, have to be close to kitchen or kitchen table
					if (cell.Floor.IsHouseFloor())
					{
						return StructureUtil.IsStructureInRange(powerupRange, page, "kitchen");
					}

					// if on the ground, have to be close to trash
					if (cell.Floor.IsGravel() || cell.Floor.IsGround() || cell.Floor.IsPavement())
					{
						return StructureUtil.IsStructureInRange(powerupRange, page, "trash");
					}

					return false; // other floors
				}
			}

			/// <summary>
			/// Any floor other than house floor falls through to the generator check, so it needs
			/// no separate floor test.
			/// </summary>
			private class ReloadPlacementRule : BasePlacementRule
			{
				public override bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level)
				{
					if (!base.CanPlace(point, cell, page, level))
					{
						return false;
					}

					var powerupRange = new WorldRange(point, Range);

					// If on floor, close to wardrobe
					if (cell.Floor.IsHouseFloor())
					{
						return StructureUtil.IsStructureInRange(powerupRange, page, "wardrobe");
					}

					// or in base close to generator
					return StructureUtil.IsStructureInRange(powerupRange, page, "generator");
				}
			}

			/// <summary>
			/// Cooldown powerups are refused on house floor; on every other floor that passes the
			/// base check they need a nearby match.
			/// </summary>
			private class CooldownPlacementRule : BasePlacementRule
			{
				public override bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level)
				{
					if (!base.CanPlace(point, cell, page, level))
					{
						return false;
					}

					var powerupRange = new WorldRange(point, Range);

					// The floor has not to be...
					if (cell.Floor.IsHouseFloor())
					{
						return false;
					}

					return StructureUtil.IsStructureInRange(powerupRange, page, "light box|atm"); // ...close to light box
				}
			}

			/// <summary>
			/// Same floor restriction as the cooldown rule, but it looks for a different set of
			/// structures.
			/// </summary>
			private class BuffPlacementRule : BasePlacementRule
			{
				public override bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level)
				{
					if (!base.CanPlace(point, cell, page, level))
					{
						return false;
					}

					// The floor has not to be...
					if (cell.Floor.IsHouseFloor())
					{
						return false;
					}


					var powerupRange = new WorldRange(point, Range);
					// ... close to vending machine
					return StructureUtil.IsStructureInRange(powerupRange, page, "station|vent");
				}
			}

			/// <summary>
			/// Receives the candidate point, its cell, its page and the level; it returns true when
			/// a powerup of that type may go there.
			/// </summary>
			internal interface IPowerupPlacementRule
			{
				bool CanPlace(WorldPosition point, CellData cell, PageData page, LevelData level);
			}
		}
    }
}
