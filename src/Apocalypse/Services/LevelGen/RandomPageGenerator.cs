/*
 * Covers an active area with page rects aligned to a grid of page-sized cells anchored at the
 * world origin. Each grid slot that overlaps the area and has no page yet is randomly enlarged,
 * then handed to a page-creation callback. The default callback creates the page, runs the region
 * generator and assigns floor texture variations. It then trims the page to the active area unless
 * debug settings say otherwise. A debug mode swaps all this for a single page.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Settings;
using Zenject;

namespace Apocalypse.Services.LevelGen
{
	public class RandomPageGenerator : IPageGenerator
	{
		private readonly LevelGeneratorContext _levelGeneratorContext;
		private readonly IRegionGenerator _regionGenerator;

		private readonly TileTextureRepository _tileTextures;
		private readonly DebugSettings _debugSettings;

		private System.Random _random;

		[Inject]
		public RandomPageGenerator(
			LevelGeneratorContext levelGeneratorContext, 
			IRegionGenerator regionGenerator, 
			TileTextureRepository tileTextures,

			[InjectOptional] DebugSettings debugSettings)
		{
			_levelGeneratorContext = levelGeneratorContext;
			_tileTextures = tileTextures;
			_debugSettings = debugSettings;
			_regionGenerator = regionGenerator;
		}

		public LevelData GeneratePagesForArea(WorldRect activeArea)
		{
			var levelData = new LevelData();
			GeneratePagesForArea(levelData, activeArea, CreatePage);

			return levelData;
		}

		public void GeneratePagesForArea(LevelData levelData, WorldRect activeArea, Action<WorldRect, WorldRect, LevelData> createPageAction)
		{
			// One page-sized rect at the origin, offset onto each grid slot below.
			var minimumRect = new WorldRect(0, _levelGeneratorContext.PageWidth, 0, _levelGeneratorContext.PageHeight);
			var numPagesX = (int)Math.Ceiling(activeArea.SizeX / _levelGeneratorContext.PageWidth);
			var numPagesY = (int)Math.Ceiling(activeArea.SizeY / _levelGeneratorContext.PageHeight);

			var pageWidth = (float)_levelGeneratorContext.PageWidth;
			var pageHeight = (float)_levelGeneratorContext.PageHeight;

			// Starting at -1 adds one extra column and row before the area's minimum corner, so a
			// slot partly covering that edge is not missed.
			for (int x = -1; x < numPagesX; x++)
			{
				for (int y = -1; y < numPagesY; y++)
				{
					var position = new WorldPosition(x * pageWidth + activeArea.XMin, y * pageHeight + activeArea.YMin);

					// Snaps the slot onto the page grid. For example, with PageWidth 10 and XMin
					// 25, x = -1 gives position 15, padX 2 and a rect from 20 to 30, which
					// overlaps the area from 25.
					var padX = (int)Math.Ceiling(position.X / pageWidth);
					var padY = (int)Math.Ceiling(position.Y / pageHeight);

					WorldRect minRect = minimumRect.Offset(padX * pageWidth, padY * pageHeight);

					if (!minRect.OverlapsRect(activeArea))
					{
						continue;
					}

					// Skips the slot if an existing page already covers it, including pages
					// enlarged earlier in this same loop.
					PageData newPage = levelData.GetPageForRect(minRect);
					if (newPage != null)
					{
						continue;
					}

					// Debug single-page mode creates one page and returns. If the configured rect
					// is under 4 units on a side, it uses a rect one page wide and two pages tall
					// centred on the area instead.
					if (_debugSettings != null && _debugSettings.LevelGenSinglePage())
					{
						minRect = _debugSettings.GetSingleChunkRect();
						
						if (minRect.SizeX < 4f || minRect.SizeY < 4f)
						{
							var center = activeArea.Center;
							var pageSize = new IntVector2(1, 2);

							minRect = new WorldRect(
								center.X - pageWidth * pageSize.X / 2f,
								center.X + pageWidth * pageSize.X / 2f,
								center.Y - pageHeight * pageSize.Y / 2f,
								center.Y + pageHeight * pageSize.Y / 2f).ClampToTiles();
						}
						createPageAction.Invoke(minRect, activeArea, levelData);
						return;
					}

					minRect = GenerateRectForPage(minRect, levelData);

					createPageAction.Invoke(minRect, activeArea, levelData);
				}
			}
		}

		private WorldRect GenerateRectForPage(WorldRect minRect, LevelData levelData)
		{
			var result = minRect;
			// Created once and reused, so successive pages draw different sizes while the whole
			// sequence stays tied to IntSeed.
			_random = _random ?? new System.Random(_levelGeneratorContext.IntSeed);

			var dir = DirectionExtensions.GenerateRandom(_random);
			// Random.Next returns 0 up to MaxPageSize - 1, so with MaxPageSize 1 the page never
			// grows.
			var num = _random.Next(_levelGeneratorContext.MaxPageSize);
			var relative = dir.ToIntVector2();
			// Grows the rect by a whole number of pages along the random direction. If that
			// direction's vector is (1, 0), num is 2 and PageWidth is 10, Expand gets (20, 0).
			result = result.Expand(relative.X * num * _levelGeneratorContext.PageWidth, relative.Y * num * _levelGeneratorContext.PageHeight);

			// The second growth uses the perpendicular direction, so a page can grow along both
			// axes.
			dir = dir.ToLeftNormal();
			num = _random.Next(_levelGeneratorContext.MaxPageSize);
			relative = dir.ToIntVector2();
			result = result.Expand(relative.X * num * _levelGeneratorContext.PageWidth, relative.Y * num * _levelGeneratorContext.PageHeight);

			// If a page already exists in there, use the minimal rect we were given earlier.
			if (levelData.GetPageForRect(result) != null)
			{
				result = minRect;
			}
			return result;
		}

		private void CreatePage(WorldRect finalRect, WorldRect activeArea, LevelData levelData)
		{
			PageData page = levelData.CreatePage(finalRect);
			_regionGenerator.GenerateRegion(levelData, page, finalRect);

			// Seeded per page origin, so texture choices do not depend on the order pages are
			// created in.
			var random = new System.Random(_levelGeneratorContext.IntSeed + page.Origin.GetHashCode());
			for (int x = 0; x < page.Width; x++)
			{
				for (int y = 0; y < page.Height; y++)
				{
					CellData cell = page.GetCell(x, y);
					if (cell == null)
					{
						continue;
					}

					int texVariations = _tileTextures.CountTextureVariations(cell.Floor);

					// Skipping floors with no variations also avoids a modulo by zero below.
					if (texVariations == 0)
					{
						continue;
					}

					var floor = cell.Floor;
					// A positive Variation is taken as a 1-based preset and wrapped into range: 5
					// with 3 variations gives (5 - 1) % 3 = 1. Zero or below draws a random
					// variation.
					floor.Variation = floor.Variation > 0 ? (floor.Variation - 1) % texVariations : random.Next(0, texVariations);
					cell.Floor = floor;
				}
			}


			if (_debugSettings == null || !_debugSettings.DisableWorldTrim())
			{
				// Trimming runs last, after the region and textures are generated for the full
				// rect.
				page.TrimByWorldRect(activeArea);
			}
		}
	}
}
