using System;
using System.Collections.Generic;
using System.Linq;

using Apocalypse.Model;

namespace Apocalypse.Data.Spatial
{
	public class LevelData
	{
		public readonly List<PageData> Pages = new List<PageData>();
		public readonly List<PowerupData> PowerupPoints = new List<PowerupData>();

		/// <summary>
		/// Return the page that contains an arbitary rect.
		/// </summary>
		/// <returns>The <see cref="PageData"/>.</returns>
		/// <param name="spaceRect">Space rect.</param>
		public PageData GetPageForRect(WorldRect spaceRect)
		{
			// The first overlapping page in list order wins; null means no page overlaps.
			for (int i = 0; i < Pages.Count; i++)
			{
				var page = Pages[i];
				if (page.WorldRect.OverlapsRect(spaceRect))
				{
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// Return the page that contains a given position
		/// </summary>
		public PageData GetPageContains(WorldPosition position)
		{
			// Pages are assumed not to overlap; if they do, the earlier page in the list is
			// returned.
			for (int i = 0; i < Pages.Count; i++)
			{
				var page = Pages[i];
				if (page.WorldRect.ContainsPoint(position))
				{
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// Return all the page data that contains a structure with given uid.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public IEnumerable<StructureData> EnumerateStructures(string id)
		{
			for (int i = 0; i < Pages.Count; i++)
			{
				var page = Pages[i];
				for (int j = 0; j < page.Structures.Count; j++)
				{
					var structure = page.Structures[j];
					if (structure.Uid == id)
					{
						yield return structure;
					}
				}
			}
		}

		public PageData CreatePage(WorldRect pageRect)
		{
			var page = new PageData(pageRect);
			Pages.Add(page);

			return page;
		}

		public CellData GetCellAbsoulte(IntVector2 position)
		{
			// Returns null when no page contains the position.
			WorldPosition worldPos = WorldPosition.FromIntVector2(position);

			var page = GetPageContains(worldPos);
			return page != null ? page.GetCellAbsolute(worldPos) : null;
		}

		public IEnumerable<PowerupData> EnumeratePowerupsInRange(WorldRange range)
		{
			// iterate pages in range
			var pages = EnumeratePagesForRange(range);

			// iterate powerups of overlapping page
			foreach (var page in pages)
			{
				foreach (var powerup in page.Powerups.Where(powerup => range.OverlapsRange(powerup.Range)))
				{
					yield return powerup;
				}
			}
		}

		public IEnumerable<PageData> EnumeratePagesForRange(WorldRange range, Predicate<PageData> filter = null)
		{
			// loop all pages that overlap rect, and yield
			for (var i = 0; i < Pages.Count; i++)
			{
				var page = Pages[i];
				// Pages outside the range are skipped before filter runs, so filter only sees
				// overlapping pages.
				if (!page.WorldRect.OverlapsRange(range))
				{
					continue;
				}
				if (filter != null && !filter(page))
				{
					continue;
				}
				yield return page;
			}
		}

		public IEnumerable<PageData> EnumeratePagesForRect(WorldRect rect)
		{
			for (int i = 0; i < Pages.Count; i++)
			{
				var page = Pages[i];
				if (page.WorldRect.OverlapsRect(rect))
				{
					yield return page;
				}
			}
		}

		public void AddPowerups(IEnumerable<PowerupData> powerups)
		{
			// Powerups are appended without any duplicate check.
			foreach (PowerupData powerup in powerups)
			{
				PowerupPoints.Add(powerup);
			}
		}
	}
}
