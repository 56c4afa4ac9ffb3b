/*
 * Axis-aligned rectangle in world coordinates, stored as four serialized edge values and used as a
 * value type whose operations return a new WorldRect instead of changing the current one. Size,
 * center and corner properties are all derived from the four edges, and most other members build
 * on them; for example, Scale and the point enumerators work outward from CenterX and CenterY.
 * Static factories build rects from sizes, point sets, Unity Rects, cells and cell regions. The
 * enumerators turn a rect into sample points or grid cells, and OveralpsShape dispatches overlap
 * tests to the rect or range check.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Bounds = UnityEngine.Bounds;

namespace Apocalypse.Model {
    [Serializable]
    public struct WorldRect : IShape {
        /// <summary>
        /// The edges are private but marked for Unity serialization, so they can be stored while
        /// code reads them only through the properties below.
        /// </summary>
        [SerializeField] private float _xMin;
        [SerializeField] private float _xMax;
        [SerializeField] private float _yMin;
        [SerializeField] private float _yMax;

        /// <summary>
        /// The arguments are both X edges, then both Y edges, not a position and a size; nothing
        /// checks that a min edge is below its max edge.
        /// </summary>
        public WorldRect(float xMin, float xMax, float yMin, float yMax) {
            _xMin = xMin;
            _xMax = xMax;
            _yMin = yMin;
            _yMax = yMax;
        }

        public float XMin {
            get { return _xMin; }
        }

        public float XMax {
            get { return _xMax; }
        }

        public float YMin {
            get { return _yMin; }
        }

        public float YMax {
            get { return _yMax; }
        }

        public static WorldRect One {
            get { return new WorldRect(0, 1, 0, 1); }
        }

        /// <summary>
        /// Centers the rect on the origin: FromSize(4, 2) gives X from -2 to 2 and Y from -1 to 1.
        /// </summary>
        public static WorldRect FromSize(float sizeX, float sizeY) {
            return new WorldRect(-sizeX / 2, sizeX / 2, -sizeY / 2, sizeY / 2);
        }

        public float SizeX {
            get { return XMax - XMin; }
        }

        public float SizeY {
            get { return YMax - YMin; }
        }

        public float CenterX {
            get { return (XMin + XMax) / 2; }
        }

        public float CenterY {
            get { return (YMin + YMax) / 2; }
        }

        public WorldPosition Center {
            get { return new WorldPosition(CenterX, CenterY); }
        }

        public WorldPosition Min {
            get { return new WorldPosition(XMin, YMin); }
        }

        public WorldPosition Max {
            get { return new WorldPosition(XMax, YMax); }
        }

        public WorldPosition Size {
            get { return new WorldPosition(SizeX, SizeY); }
        }

        /// <summary>
        /// Walks the sequence once, widening the box to each point's X and Y. An empty sequence
        /// yields default(WorldRect) with all four edges zero, and a single point yields a
        /// zero-size rect at that point.
        /// </summary>
        public static WorldRect BoundingPoints(IEnumerable<WorldPosition> points) {
            var enumerator = points.GetEnumerator();

            if (!enumerator.MoveNext()) {
                return default(WorldRect);
            }
            var xMin = enumerator.Current.X;
            var xMax = enumerator.Current.X;
            var yMin = enumerator.Current.Y;
            var yMax = enumerator.Current.Y;
            while (enumerator.MoveNext()) {
                var current = enumerator.Current;
                xMin = Math.Min(xMin, current.X);
                xMax = Math.Max(xMax, current.X);
                yMin = Math.Min(yMin, current.Y);
                yMax = Math.Max(yMax, current.Y);
            }

            return new WorldRect(xMin, xMax, yMin, yMax);
        }

        /// <summary>
        /// Keeps the size but moves the min corner to the origin, so X 3..7 becomes X 0..4.
        /// </summary>
        public WorldRect ToZeroBased() {
            return new WorldRect(0, SizeX, 0, SizeY);
        }

        [PureAttribute]
        public WorldRect Offset(WorldPosition offset) {
            return new WorldRect(XMin + offset.X, XMax + offset.X, YMin + offset.Y, YMax + offset.Y);
        }

        public WorldRect Offset(float offsetX, float offsetY) {
            return new WorldRect(XMin + offsetX, XMax + offsetX, YMin + offsetY, YMax + offsetY);
        }

        public WorldRect Scale(float scale) {
            return Scale(scale, scale);
        }

        /// <summary>
        /// Scales about the center rather than the min corner: a rect with X 0..4 scaled by 2
        /// becomes X -2..6, and CenterX stays at 2.
        /// </summary>
        public WorldRect Scale(float scaleX, float scaleY) {
            var halfX = SizeX * scaleX / 2;
            var halfY = SizeY * scaleY / 2;
            return new WorldRect(CenterX - halfX, CenterX + halfX, CenterY - halfY, CenterY + halfY);
        }

        /// <summary>
        /// The edges are inclusive, so a point on the border counts as inside.
        /// </summary>
        public bool ContainsPoint(WorldPosition point) {
            return XMin <= point.X && XMax >= point.X && YMin <= point.Y && YMax >= point.Y;
        }

        public static WorldRect FromRect(Rect rect) {
            return new WorldRect(rect.xMin, rect.xMax, rect.yMin, rect.yMax);
        }

        public override string ToString() {
            return $"[WorldRect ({XMin},{YMin})-({XMax},{YMax})]";
        }

        /// <summary>
        /// The comparisons are strict, so rects that only share an edge do not overlap, unlike the
        /// inclusive ContainsPoint and ContainsRect.
        /// </summary>
        public bool OverlapsRect(WorldRect rect) {
            return XMin < rect.XMax && XMax > rect.XMin && YMin < rect.YMax && YMax > rect.YMin;
        }

        /// <summary>
        /// The sign of each amount picks the side that grows: a negative value pushes the min edge
        /// out and a positive value pushes the max edge out. Expand(-2, 3) on X 0..4, Y 0..4 gives
        /// X -2..4, Y 0..7.
        /// </summary>
        public WorldRect Expand(float expandX, float expandY) {
            return new WorldRect(
                XMin + (expandX < 0 ? expandX : 0),
                XMax + (expandX > 0 ? expandX : 0),
                YMin + (expandY < 0 ? expandY : 0),
                YMax + (expandY > 0 ? expandY : 0)
            );
        }

        public WorldRect ExpandMax(float expandX, float expandY) {
            return new WorldRect(
                XMin, XMax + expandX,
                YMin, YMax + expandY
            );
        }

        public WorldRect ExpandMin(float expandX, float expandY) {
            return new WorldRect(
                XMin + expandX, XMax,
                YMin + expandY, YMax
            );
        }

        /// <summary>
        /// The amount is the total growth per axis, split evenly, so ExpandFromCenter(2) moves each
        /// edge out by 1; negative values shrink the rect.
        /// </summary>
        public WorldRect ExpandFromCenter(float expand) {
            return new WorldRect(XMin - expand / 2, XMax + expand / 2, YMin - expand / 2, YMax + expand / 2);
        }

        public WorldRect ExpandFromCenter(float expandX, float expandY) {
            return new WorldRect(XMin - expandX / 2, XMax + expandX / 2, YMin - expandY / 2, YMax + expandY / 2);
        }

        /// <summary>
        /// The rect's Y axis becomes Unity's Z axis, and boundsY becomes the box height. With
        /// preserveGround, the box is lifted by half its height so its bottom sits at y 0;
        /// otherwise it is centered on Center.ToVector3().
        /// </summary>
        public Bounds ToBounds(float boundsY = 0, bool preserveGround = false) {
            return preserveGround
                ? new Bounds(new Vector3(CenterX, boundsY / 2, CenterY), new Vector3(SizeX, boundsY, SizeY))
                : new Bounds(Center.ToVector3(), new Vector3(SizeX, boundsY, SizeY));
        }

        [PureAttribute]
        public WorldPosition ClampPoint(WorldPosition point) {
            return new WorldPosition(Mathf.Clamp(point.X, XMin, XMax), Mathf.Clamp(point.Y, YMin, YMax));
        }

        /// <summary>
        /// Yields points from the center outward, mirrors each offset pair (j, k) into all four
        /// quadrants and clamps each point to the edges, so the center and clamped edge points
        /// appear more than once. The bound runs one step past half the size: with SizeX 4 and step
        /// 1, j takes 0, 1 and 2. A zero step returns nothing instead of looping forever.
        /// </summary>
        public IEnumerable<WorldPosition> EnumeratePoints(float stepSize = 1) {
            if (stepSize == 0) {
                yield break;
            }
            for (float j = 0; j < SizeX / 2 + stepSize; j += stepSize) {
                for (float k = 0; k < SizeY / 2 + stepSize; k += stepSize) {
                    var pos = new WorldPosition(Mathf.Clamp(CenterX + j, XMin, XMax),
                        Mathf.Clamp(CenterY + k, YMin, YMax));
                    yield return pos;

                    pos = new WorldPosition(Mathf.Clamp(CenterX - j, XMin, XMax),
                        Mathf.Clamp(CenterY + k, YMin, YMax));
                    yield return pos;

                    pos = new WorldPosition(Mathf.Clamp(CenterX + j, XMin, XMax),
                        Mathf.Clamp(CenterY - k, YMin, YMax));
                    yield return pos;

                    pos = new WorldPosition(Mathf.Clamp(CenterX - j, XMin, XMax),
                        Mathf.Clamp(CenterY - k, YMin, YMax));
                    yield return pos;
                }
            }
        }

        /// <summary>
        /// Uses the same center-outward order as the overload above, but yields a candidate only
        /// when predicate returns true for it.
        /// </summary>
        public IEnumerable<WorldPosition> EnumeratePoints(Predicate<WorldPosition> predicate, float stepSize = 1) {
            if (stepSize == 0) {
                yield break;
            }
            for (float j = 0; j < SizeX / 2 + stepSize; j += stepSize) {
                for (float k = 0; k < SizeY / 2 + stepSize; k += stepSize) {
                    WorldPosition pos;

                    pos = new WorldPosition(Mathf.Clamp(CenterX + j, XMin, XMax), Mathf.Clamp(CenterY + k, YMin, YMax));
                    if (predicate(pos)) {
                        yield return pos;
                    }

                    pos = new WorldPosition(Mathf.Clamp(CenterX - j, XMin, XMax), Mathf.Clamp(CenterY + k, YMin, YMax));
                    if (predicate(pos)) {
                        yield return pos;
                    }

                    pos = new WorldPosition(Mathf.Clamp(CenterX + j, XMin, XMax), Mathf.Clamp(CenterY - k, YMin, YMax));
                    if (predicate(pos)) {
                        yield return pos;
                    }

                    pos = new WorldPosition(Mathf.Clamp(CenterX - j, XMin, XMax), Mathf.Clamp(CenterY - k, YMin, YMax));
                    if (predicate(pos)) {
                        yield return pos;
                    }
                }
            }
        }

        /// <summary>
        /// Snaps the min corner down and the max corner up to multiples of cellSize, then yields
        /// each cell's min corner, so partly covered cells are included: X 0.5..2.2 with size 1
        /// gives x 0, 1 and 2.
        /// </summary>
        public IEnumerable<WorldPosition> EnumerateCells(float cellSize = 1) {
            if (cellSize <= 0) {
                yield break;
            }

            var min = new WorldPosition(Mathf.Floor(XMin / cellSize) * cellSize,
                Mathf.Floor(YMin / cellSize) * cellSize);
            var max = new WorldPosition(Mathf.Ceil(XMax / cellSize) * cellSize,
                Mathf.Ceil(YMax / cellSize) * cellSize);
            for (var x = min.X; x < max.X; x += cellSize) {
                for (var y = min.Y; y < max.Y; y += cellSize) {
                    yield return new WorldPosition(x, y);
                }
            }
        }

        /// <summary>
        /// Yields points inset by offset from the border. It gives the four corners first, then the
        /// four edge midpoints, then pairs stepping outward from the center along the bottom and
        /// top edges, and finally along the left and right edges. The steps are clamped so no point
        /// passes the inset corners.
        /// </summary>
        public IEnumerable<WorldPosition> EnumeratePointsAtEdge(float offset, float stepSize) {
            if (stepSize <= 0) {
                yield break;
            }

            var point = new WorldPosition(XMin + offset, YMin + offset);
            yield return point;
            point = new WorldPosition(XMax - offset, YMin + offset);
            yield return point;
            point = new WorldPosition(XMax - offset, YMax - offset);
            yield return point;
            point = new WorldPosition(XMin + offset, YMax - offset);
            yield return point;

            point = new WorldPosition(CenterX, YMin + offset);
            yield return point;
            point = new WorldPosition(CenterX, YMax - offset);
            yield return point;
            point = new WorldPosition(XMin + offset, CenterY);
            yield return point;
            point = new WorldPosition(XMax - offset, CenterY);
            yield return point;

            // Starts at stepSize because the midpoints at j 0 were already yielded, and the bound
            // stops the steps before they reach the inset corners.
            for (float j = stepSize; j < SizeX / 2 - offset; j += stepSize) {
                point = new WorldPosition(Mathf.Clamp(CenterX + j, XMin + offset, XMax - offset), YMin + offset);
                yield return point;
                point = new WorldPosition(Mathf.Clamp(CenterX + j, XMin + offset, XMax - offset), YMax - offset);
                yield return point;
                point = new WorldPosition(Mathf.Clamp(CenterX - j, XMin + offset, XMax - offset), YMin + offset);
                yield return point;
                point = new WorldPosition(Mathf.Clamp(CenterX - j, XMin + offset, XMax - offset), YMax - offset);
                yield return point;
            }

            for (float k = stepSize; k < SizeY / 2 - offset; k += stepSize) {
                point = new WorldPosition(XMin + offset, Mathf.Clamp(CenterY + k, YMin + offset, YMax - offset));
                yield return point;
                point = new WorldPosition(XMax - offset, Mathf.Clamp(CenterY + k, YMin + offset, YMax - offset));
                yield return point;
                point = new WorldPosition(XMin + offset, Mathf.Clamp(CenterY - k, YMin + offset, YMax - offset));
                yield return point;
                point = new WorldPosition(XMax - offset, Mathf.Clamp(CenterY - k, YMin + offset, YMax - offset));
                yield return point;
            }
        }

        /// <summary>
        /// Yields the four corners in the order Min, (XMin, YMax), Max, (XMax, YMin), then the
        /// center.
        /// </summary>
        public IEnumerable<WorldPosition> EnumerateSimple() {
            yield return Min;
            yield return new WorldPosition(XMin, YMax);
            yield return Max;
            yield return new WorldPosition(XMax, YMin);
            yield return new WorldPosition(CenterX, CenterY);
        }

        /// <summary>
        /// centerFactor places the split as a fraction of the size from the min corner, and spacing
        /// leaves a gap centered on it. When the rounded size minus spacing is odd, the split moves
        /// by 0.5: with SizeX 10, spacing 1 and factor 0.5 the split is at 5.5, so the low-X parts
        /// end at XMin+5 and the high-X parts start at XMin+6. The two low-Y parts come first.
        /// </summary>
        public WorldRect[] SplitToQuad(Vector2 centerFactor, float spacing) {
            var center = new WorldPosition(SizeX * centerFactor.x + (Mathf.Round(SizeX - spacing) % 2 > 0 ? 0.5f : 0),
                SizeY * centerFactor.y + (Mathf.Round(SizeY - spacing) % 2 > 0 ? 0.5f : 0));
            return new[] {
                new WorldRect(XMin, XMin + center.X - spacing / 2, YMin, YMin + center.Y - spacing / 2),
                new WorldRect(XMin + center.X + spacing / 2, XMax, YMin, YMin + center.Y - spacing / 2),
                new WorldRect(XMin, XMin + center.X - spacing / 2, YMin + center.Y + spacing / 2, YMax),
                new WorldRect(XMin + center.X + spacing / 2, XMax, YMin + center.Y + spacing / 2, YMax)
            };
        }

        /// <summary>
        /// Splits across the Y axis into a lower part and an upper part, using the same factor,
        /// spacing and odd-size half-step rule as SplitToQuad.
        /// </summary>
        public WorldRect[] SplitVertically(float factor, float spacing) {
            var centerY = (YMax - YMin) * factor
                          + (Mathf.Round(SizeY - spacing) % 2 > 0 ? 0.5f : 0);
            return new[] {
                new WorldRect(XMin, XMax, YMin, YMin + centerY - spacing / 2),
                new WorldRect(XMin, XMax, YMin + centerY + spacing / 2, YMax)
            };
        }

        /// <summary>
        /// Works like SplitVertically but along the X axis, and returns the low-X part first.
        /// </summary>
        public WorldRect[] SplitHorizontally(float factor, float spacing) {
            var centerX = (XMax - XMin) * factor
                          + (Mathf.Round(SizeX - spacing) % 2 > 0 ? 0.5f : 0);
            return new[] {
                new WorldRect(XMin, XMin + centerX - spacing / 2, YMin, YMax),
                new WorldRect(XMin + centerX + spacing / 2, XMax, YMin, YMax)
            };
        }


        /// <summary>
        /// Rounds each edge on its own to the nearest multiple of tileSize, so the size can grow or
        /// shrink: X 0.4..2.6 becomes X 0..3.
        /// </summary>
        public WorldRect ClampToTiles(float tileSize = 1) {
            return new WorldRect(Mathf.Round(XMin / tileSize) * tileSize, Mathf.Round(XMax / tileSize) * tileSize,
                Mathf.Round(YMin / tileSize) * tileSize, Mathf.Round(YMax / tileSize) * tileSize);
        }

        /// <summary>
        /// Truncates the offset from Min to whole units, and pulls a point exactly on a max edge
        /// back by one so it lands in the last tile: with SizeX 4, a point at XMax gives tile x 3,
        /// not 4.
        /// </summary>
        public IntVector2 ClampToLocalTile(WorldPosition point) {
            var relativePosition = point - Min;
            var tilePosition = new IntVector2((int) relativePosition.X + (relativePosition.X == SizeX ? -1 : 0),
                (int) relativePosition.Y + (relativePosition.Y == SizeY ? -1 : 0));
            return tilePosition;
        }

        /// <summary>
        /// Takes the min corner from WorldPosition.ClampToTile and spans one cellSize from it on
        /// each axis.
        /// </summary>
        public static WorldRect GetCellRect(WorldPosition worldPosition, float cellSize = 1) {
            var cell = worldPosition.ClampToTile(cellSize);
            return new WorldRect(cell.X, cell.X + cellSize, cell.Y, cell.Y + cellSize);
        }

        /// <summary>
        /// The test is inclusive, so a rect contains itself.
        /// </summary>
        public bool ContainsRect(WorldRect worldRect) {
            return XMin <= worldRect.XMin && XMax >= worldRect.XMax && YMin <= worldRect.YMin && YMax >= worldRect.YMax;
        }

        /// <summary>
        /// A zero angle returns the rect unchanged. Otherwise only the Min and Max corners are
        /// rotated about the center, and the result is the axis-aligned box spanning those two
        /// rotated points.
        /// </summary>
        public WorldRect Rotate(float deg) {
            if (deg == 0) {
                return this;
            }

            var c = Min.RotateAround(Center, deg);
            var d = Max.RotateAround(Center, deg);
            return new WorldRect(Mathf.Min(c.X, d.X), Mathf.Max(c.X, d.X), Mathf.Min(c.Y, d.Y), Mathf.Max(c.Y, d.Y));
        }

        /// <summary>
        /// A center inside the rect counts as an overlap at once. Otherwise the center is clamped
        /// into the rect to find the nearest point, and that point is tested against the radius.
        /// </summary>
        public bool OverlapsRange(WorldRange range) {
            if (ContainsPoint(range.Center)) {
                return true;
            }

            var point = ClampPoint(range.Center);
            return WorldPosition.IsInRange(point, range.Center, range.Radius);
        }

        public bool ContainsRange(WorldRange range) {
            // A rect narrower than the range's diameter on either axis cannot hold the range; this
            // check also keeps the shrunk rect below from having inverted edges.
            if (SizeX < range.Radius * 2 || SizeY < range.Radius * 2) {
                return false;
            }
            // The test region is shrunk by the radius on every side.
            return ExpandFromCenter(-range.Radius * 2).ContainsPoint(range.Center);
        }


        /// <summary>
        /// Returns the intersection, taking a shortcut when one rect already contains the other.
        /// When the rects do not overlap, the max/min step gives a rect whose min edge lies beyond
        /// its max edge.
        /// </summary>
        public WorldRect Trim(WorldRect other) {
            if (other.ContainsRect(this)) {
                return this;
            }

            if (ContainsRect(other)) {
                return other;
            }
            return new WorldRect(Mathf.Max(XMin, other.XMin), Mathf.Min(XMax, other.XMax), Mathf.Max(YMin, other.YMin),
                Mathf.Min(YMax, other.YMax));
        }

        /// <summary>
        /// Uses the origin as the min corner and the region's Width and Height as the size, then
        /// rounds the result to whole tiles.
        /// </summary>
        public static WorldRect FromCellRegion(Data.Spatial.CellRegion region, IntVector2 origin) {
            return new WorldRect(origin.X, origin.X + region.Width, origin.Y, origin.Y + region.Height)
                .ClampToTiles();
        }

        /// <summary>
        /// Returns maxPower unchanged, whatever the point.
        /// </summary>
        public float LerpPointPower(WorldPosition point, float maxPower) {
            return maxPower;
        }

        /// <summary>
        /// Combines the Min and Max corner hashes with a 23/37 multiply-add; unchecked lets the
        /// products wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = 23;
                hashCode = (hashCode * 37) + Min.GetHashCode();
                hashCode = (hashCode * 37) + Max.GetHashCode();
                return hashCode;
            }
        }


        /// <summary>
        /// Recognizes only WorldRect and WorldRange; any other shape, including null, gives false.
        /// </summary>
        public bool OveralpsShape(IShape worldShape) {
            if (worldShape is WorldRect) {
                return OverlapsRect((WorldRect) worldShape);
            }
            if (worldShape is WorldRange) {
                return OverlapsRange((WorldRange) worldShape);
            }

            return false;
        }
    }
}
