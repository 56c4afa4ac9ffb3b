/*
 * Geometry helpers for placing structures and walls on a level's pages. A structure is described
 * by size, offset, orientation and origin. BuildStructureOutline turns these into four corners,
 * and the bounding box of those corners is the rect used by fit checks, hit tests and overlap
 * queries. Each structure has two such rects: one from Size and Offset, and a blocking one from
 * BlockSize and BlockOffset. Fitting and picking use the blocking rect, while the range and rect
 * queries use the other one. Wall checks look a cell up on the current page first and then on the
 * whole level.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.Services
{
    public static class StructureUtil
    {
        public static readonly WorldRect CellRect = WorldRect.One;

        /// <summary>
        /// normal is the axis that size.y runs along and dir is the axis that size.x runs along.
        /// offset is a struct copy, so shifting it here does not affect the caller. Subtracting
        /// half the size makes offset measure the centre: with size (4,2) and offset (0,0), the
        /// origin moves -1 along normal and -2 along dir, so the box is centred on the given
        /// origin. The corners go from the moved origin along normal, across, and back along dir.
        /// </summary>
        public static WorldPosition[] BuildStructureOutline(Vector2 size, Vector2 offset, Direction orientation, WorldPosition origin)
        {
            var normal = orientation.ToIntVector2();
            var dir = orientation.ToNormal();

            offset.x -= size.x / 2;
            offset.y -= size.y / 2;
            origin += new WorldPosition(normal.X * offset.y + dir.X * offset.x, normal.Y * offset.y + dir.Y * offset.x);

            return new[]
            {
                origin + WorldPosition.Zero,
                origin + new WorldPosition(normal.X * size.y, normal.Y * size.y),
                origin + new WorldPosition(normal.X * size.y + dir.X * size.x, normal.Y * size.y + dir.Y * size.x),
                origin + new WorldPosition(dir.X * size.x, dir.Y * size.x)
            };
        }

        /// <summary>
        /// insideRect is false, so the structure ends up outside the wall rect. It touches the side
        /// it approaches from: with direction +X, the structure's right edge meets the wall's XMin.
        /// </summary>
        public static WorldPosition MoveStructureCloserToWall(StructureData structure, WallData wall, Direction direction, bool useBlockingRect = false)
        {
            var rect = GetWallRect(wall);
            return MoveStructureToRectEdge(structure, rect, direction, false, useBlockingRect);
        }

        /// <summary>
        /// Picks the blocking rect or the regular rect of the structure, then uses its orientation.
        /// </summary>
        public static WorldPosition MoveStructureToRectEdge(StructureData structure, WorldRect rect, Direction direction, bool insideRect = true, bool useBlockingRect = false)
        {
            return MoveStructureToRectEdge(useBlockingRect ? structure.BlockSize : structure.Size, useBlockingRect ? structure.BlockOffset : structure.Offset, structure.Orientation,
                rect, direction, insideRect);
        }

        public static WorldPosition MoveStructureToRectEdge(StructureData structure, WorldRect rect, Direction direction1, Direction direction2, bool insideRect = true,
            bool useBlockingRect = false)
        {
            return MoveStructureToRectEdge(useBlockingRect ? structure.BlockSize : structure.Size, useBlockingRect ? structure.BlockOffset : structure.Offset, structure.Orientation,
                rect, direction1, direction2, insideRect);
        }

        /// <summary>
        /// Returns a new origin, not a centre, because the outline is built around the zero origin.
        /// The origin is the target centre minus the outline's own centre. On the axis of
        /// direction, the target is the rect edge pulled back by half the structure's size, inward
        /// when insideRect is true and outward otherwise. For example, with insideRect true, +X,
        /// XMax 10 and a 4-wide box centred on its origin, the result has X = 8 and the box spans 6
        /// to 10. On an axis where direction is zero, the origin lands on the rect centre and the
        /// structure keeps its own offset from it.
        /// </summary>
        public static WorldPosition MoveStructureToRectEdge(Vector2 size, Vector2 offset, Direction orientation, WorldRect rect, Direction direction, bool insideRect = true)
        {
            var structureRect = WorldRect.BoundingPoints(BuildStructureOutline(size, offset, orientation, WorldPosition.Zero));
            var originDirection = insideRect ? direction.ToIntVector2() : direction.ToOpposite().ToIntVector2();

            var rectCenter = new WorldPosition(
                originDirection.X < 0 ? rect.XMin : (originDirection.X > 0 ? rect.XMax : structureRect.CenterX + rect.CenterX),
                originDirection.Y < 0 ? rect.YMin : (originDirection.Y > 0 ? rect.YMax : structureRect.CenterY + rect.CenterY)
            );
            var distanceToCenter = rectCenter - structureRect.Center;
            var offsetFromCenter = new WorldPosition((insideRect ? -1 : 1) * originDirection.X * structureRect.SizeX / 2, (insideRect ? -1 : 1) * originDirection.Y * structureRect.SizeY / 2);
            var newPosition = distanceToCenter + offsetFromCenter;
            return newPosition;
        }

        /// <summary>
        /// The two directions are summed, so two perpendicular directions push the structure into a
        /// corner. Two opposite directions cancel on their axis, which then follows the centre
        /// rule.
        /// </summary>
        public static WorldPosition MoveStructureToRectEdge(Vector2 size, Vector2 offset, Direction orientation, WorldRect rect, Direction direction1, Direction direction2, bool insideRect = true)
        {
            var structureRect = WorldRect.BoundingPoints(BuildStructureOutline(size, offset, orientation, WorldPosition.Zero));

            var originDirection1 = insideRect ? direction1.ToIntVector2() : direction1.ToOpposite().ToIntVector2();
            var originDirection2 = insideRect ? direction2.ToIntVector2() : direction2.ToOpposite().ToIntVector2();

            originDirection1 += originDirection2;

            var rectCenter = new WorldPosition(
                originDirection1.X < 0 ? rect.XMin : (originDirection1.X > 0 ? rect.XMax : structureRect.CenterX + rect.CenterX),
                originDirection1.Y < 0 ? rect.YMin : (originDirection1.Y > 0 ? rect.YMax : structureRect.CenterY + rect.CenterY)
            );
            var distanceToCenter = rectCenter - structureRect.Center;
            var offsetFromCenter = new WorldPosition((insideRect ? -1 : 1) * originDirection1.X * structureRect.SizeX / 2, (insideRect ? -1 : 1) * originDirection1.Y * structureRect.SizeY / 2);
            var newPosition = distanceToCenter + offsetFromCenter;
            return newPosition;
        }

        /// <summary>
        /// Each point of the blocking rect is checked against its cell on this page. Points with no
        /// cell on the page pass, and when validateCellPredicate is null no cell is rejected. Other
        /// structures are then tested for blocking-rect overlap. The structure itself is skipped by
        /// reference, so one that is already placed can be re-tested where it stands.
        /// </summary>
        public static bool CanFitStructureToPage(StructureData structure, PageData page, Func<CellData, bool> validateCellPredicate = null, Func<StructureData, bool> validateStructurePredicate = null)
        {
            var structureRect = GetStructureBlockingRect(structure);
            foreach (var point in structureRect.EnumerateSimple())
            {
                var cell = page.GetCellAbsolute(point);
                if (cell != null && validateCellPredicate != null && !validateCellPredicate(cell))
                    return false;
            }

            if (page.Structures.Exists(otherStructure =>
            {
                if (otherStructure == structure)
                {
                    return false;
                }

                // The predicate gets the other structure, so a true result skips the overlap
                // check against that structure only.
                if (validateStructurePredicate != null && validateStructurePredicate(otherStructure))
                {
                    return false;
                }

                var otherRect = GetStructureBlockingRect(otherStructure);
                return otherRect.OverlapsRect(structureRect);
            }))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check with no structure predicate, so every other structure counts as an obstacle.
        /// </summary>
        public static bool CanFitStructureToWorld(StructureData structure, PageData currentPage, LevelData level, Func<CellData, bool> validateCellPredicate = null, bool allowEmptyPages = false)
        {
            return CanFitStructureToWorld(structure, currentPage, level, validateCellPredicate, null, allowEmptyPages);
        }

        /// <summary>
        /// For each point, the page is chosen as the current page if it contains the point, and
        /// otherwise the level page containing it. A point with no page fails the check unless
        /// allowEmptyPages is true, in which case that point is skipped. The overlap scan runs
        /// again for every point against that page's structures and always compares with the whole
        /// rect. Because of this, structures on any neighbouring page that the rect reaches are
        /// caught too.
        /// </summary>
        public static bool CanFitStructureToWorld(StructureData structure, PageData currentPage, LevelData level, Func<CellData, bool> validateCellPredicate, Func<StructureData, bool> validateStructurePredicate,
            bool allowEmptyPages = false)
        {
            var structureRect = GetStructureBlockingRect(structure);
            foreach (var point in structureRect.EnumerateSimple())
            {
                var page = currentPage;
                if (!currentPage.WorldRect.ContainsPoint(point))
                {
                    var anotherPage = level.GetPageContains(point);
                    if (anotherPage == null)
                    {
                        if (!allowEmptyPages)
                            return false;
                        continue;
                    }

                    page = anotherPage;
                }

                var cell = page.GetCellAbsolute(point);
                if (cell != null && validateCellPredicate != null && !validateCellPredicate(cell))
                    return false;

                if (page.Structures.Exists(otherStructure =>
                {
                    if (otherStructure == structure)
                    {
                        return false;
                    }

                    if (validateStructurePredicate != null && validateStructurePredicate(otherStructure))
                    {
                        return false;
                    }

                    var otherRect = GetStructureBlockingRect(otherStructure);

                    return otherRect.OverlapsRect(structureRect);
                }))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Blocking rect: used for fitting, picking and overlap.
        /// </summary>
        public static WorldRect GetStructureBlockingRect(StructureData structure)
        {
            return WorldRect.BoundingPoints(BuildStructureOutline(structure.BlockSize, structure.BlockOffset, structure.Orientation, structure.Origin));
        }

        /// <summary>
        /// Regular rect from Size and Offset: used by the range and rect queries below.
        /// </summary>
        public static WorldRect GetStructureRect(StructureData structure)
        {
            return WorldRect.BoundingPoints(BuildStructureOutline(structure.Size, structure.Offset, structure.Orientation, structure.Origin));
        }

        /// <summary>
        /// wall.IsOutside is passed as insideTile, so IsOutside true gives the one-sided outline.
        /// </summary>
        public static WorldRect GetWallRect(WallData wall)
        {
            return WorldRect.BoundingPoints(BuildWallOutline(wall.GetStartPosition(), wall.GetEndPosition(), wall.Thickness, wall.IsOutside));
        }

        /// <summary>
        /// With insideTile true, the outline runs from the wall line out to the full thickness on
        /// one side. Otherwise it is centred on the line with half the thickness on each side.
        /// Example: start (0,0), end (4,0), thickness 1 gives corners (0,0),(4,0),(4,-1),(0,-1)
        /// when insideTile is true, and the y range -0.5 to 0.5 when it is false.
        /// </summary>
        public static WorldPosition[] BuildWallOutline(WorldPosition startPosition, WorldPosition endPosition, float thickness, bool insideTile)
        {
            var normalized = (endPosition - startPosition).Normalized;
            if (insideTile)
            {
                var offset = new WorldPosition();
                var sideOffset = new WorldPosition(normalized.Y, -normalized.X) * thickness;

                return new[] {startPosition + offset, endPosition + offset, endPosition + sideOffset, startPosition + sideOffset};
            }

            var offset1 = new WorldPosition(-normalized.Y, normalized.X) * thickness / 2;
            var offset2 = new WorldPosition(normalized.Y, -normalized.X) * thickness / 2;

            return new[] {startPosition + offset1, endPosition + offset1, endPosition + offset2, startPosition + offset2};
        }

        /// <summary>
        /// Returns the first structure in list order whose blocking rect contains the point, or
        /// whose nearest rect point (ClampPoint) is within radius. Returns null when none matches.
        /// </summary>
        public static StructureData GetStructureAt(PageData page, WorldPosition worldPosition, float radius)
        {
            var foundStructure = page.Structures.Find(structure =>
            {
                var rect = GetStructureBlockingRect(structure);
                if (rect.ContainsPoint(worldPosition))
                {
                    return true;
                }

                var closestPoint = rect.ClampPoint(worldPosition);
                return WorldPosition.IsInRange(closestPoint, worldPosition, radius);
            });
            return foundStructure;
        }

        public static StructureData GetStructureAt(PageData page, WorldPosition worldPosition)
        {
            var foundStructure = page.Structures.Find(structure => GetStructureBlockingRect(structure).ContainsPoint(worldPosition));
            return foundStructure;
        }

        /// <summary>
        /// When a pattern is given, it is a case-insensitive regex matched anywhere in Uid, and it
        /// is compiled anew on each call. A structure must both overlap the range and match the
        /// pattern.
        /// </summary>
        public static bool IsStructureInRange(WorldRange range, PageData page, string pattern = null)
        {
            if (pattern != null)
            {
                var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                return page.Structures.Any(structure => GetStructureRect(structure).OverlapsRange(range) && regex.IsMatch(structure.Uid));
            }

            return page.Structures.Any(structure => GetStructureRect(structure).OverlapsRange(range));
        }

        public static bool IsStructureInRect(WorldRect rect, PageData page, string pattern = null)
        {
            if (pattern != null)
            {
                var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                return page.Structures.Any(structure => GetStructureRect(structure).OverlapsRect(rect) && regex.IsMatch(structure.Uid));
            }

            return page.Structures.Any(structure => GetStructureRect(structure).OverlapsRect(rect));
        }

        public static bool CheckWallsInDirection(WorldPosition position, Direction direction, PageData page, LevelData level, Predicate<WallData> wallPredicate)
        {
            // left top point in current cell coordinates
            var cellPosition = position.ToIntVector2();

            // Adds the direction's step to look at the neighbouring cell, not the cell at the
            // position itself.
            var cellOffset = direction.ToIntVector2();

            return CheckWallsAtPoint(cellPosition + cellOffset, page, level, wallPredicate);
        }

        /// <summary>
        /// A point not found on the given page is looked up across the whole level. If it is found
        /// nowhere, there is no wall, so the result is false.
        /// </summary>
        public static bool CheckWallsAtPoint(IntVector2 point, PageData page, LevelData level,
            Predicate<WallData> wallPredicate)
        {
            // safe check current page
            var cell = page.GetCellSafe(point.X, point.Y);
            if (cell == null)
            {
                // unsafe check all level
                cell = level.GetCellAbsoulte(point);
                // there is no such page, it's fine.
            }

            if (cell == null)
            {
                return false;
            }

            return IsCellContainsWall(cell, wallPredicate);
        }

        public static bool IsCellContainsWall(CellData cell, Predicate<WallData> wallPredicate)
        {
            // cell could be null
            if (cell == null || cell.Walls == null || cell.Walls.Count == 0)
            {
                return false;
            }

            // True if any wall in the cell satisfies the predicate.
            return cell.Walls.Exists(wallPredicate);
        }
    }
}
