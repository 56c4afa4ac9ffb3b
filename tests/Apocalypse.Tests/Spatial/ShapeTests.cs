using System.Linq;
using Apocalypse.Model;
using Xunit;

namespace Apocalypse.Tests.Spatial
{
    /// <summary>
    /// Overlap and containment of the world shapes, the rules that range queries, visibility and
    /// placement rest on.
    /// </summary>
    public class ShapeTests
    {
        /// <summary>
        /// Rects overlap strictly, ranges up to touching; between a rect and a range the rect's
        /// nearest point decides, so a circle by a corner can miss although its bounding square overlaps.
        /// </summary>
        [Fact]
        public void ShapesOverlap()
        {
            var rect = new WorldRect(0, 4, 0, 2);
            Assert.True(rect.OverlapsRect(new WorldRect(3, 5, 1, 3)));
            Assert.False(rect.OverlapsRect(new WorldRect(4, 6, 0, 2)));

            var range = new WorldRange(new WorldPosition(0, 0), 2);
            Assert.True(range.OverlapsRange(new WorldRange(3, 4, 3)));
            Assert.False(range.OverlapsRange(new WorldRange(3, 4, 2.9f)));

            var tile = new WorldRect(0, 1, 0, 1);
            var reaching = new WorldRange(2, 2, 1.5f);
            var missing = new WorldRange(2, 2, 1.4f);
            Assert.True(tile.OverlapsRange(reaching));
            Assert.True(reaching.OverlapsRect(tile));
            Assert.False(tile.OverlapsRange(missing));
            Assert.False(missing.OverlapsRect(tile));
            Assert.True(tile.OverlapsRange(new WorldRange(0.5f, 0.5f, 0.1f)));
            Assert.True(reaching.OveralpsShape(tile));
            Assert.False(tile.OveralpsShape(missing));
        }

        /// <summary>
        /// Shapes contain their edges and only what lies wholly inside; a range made from points or
        /// points taken from a range lie inside it.
        /// </summary>
        [Fact]
        public void ShapesContain()
        {
            var rect = new WorldRect(0, 4, 0, 2);
            Assert.True(rect.ContainsPoint(new WorldPosition(4, 2)));
            Assert.False(rect.ContainsPoint(new WorldPosition(4.01f, 1)));
            Assert.True(rect.ContainsRect(new WorldRect(0, 4, 1, 2)));
            Assert.False(rect.ContainsRect(new WorldRect(-1, 3, 0, 2)));
            Assert.True(new WorldRect(0, 10, 0, 10).ContainsRange(new WorldRange(5, 5, 1)));
            Assert.False(new WorldRect(0, 10, 0, 10).ContainsRange(new WorldRange(5, 5, 5.5f)));

            var view = new WorldRange(0, 0, 5);
            var units = new WorldRange(2, 0, 3);
            Assert.True(view.ContainsPoint(new WorldPosition(0, -5)));
            Assert.False(view.ContainsPoint(new WorldPosition(4, 4)));
            Assert.True(view.ContainsRange(units));
            Assert.False(view.ContainsRange(units.Inflate(0.5f)));
            Assert.False(view.ContainsRange(units.Move(new WorldPosition(3, 0))));
            Assert.False(units.ContainsRange(view));

            var points = new[] { new WorldPosition(-1, 0), new WorldPosition(3, 1), new WorldPosition(1, 4) };
            var bounding = WorldRange.BoundingPoints(points);
            Assert.All(points, point => Assert.True(bounding.ContainsPoint(point)));
            Assert.Equal(new WorldPosition(1, 2), bounding.Center);

            var range = new WorldRange(1, 1, 1.5f);
            var inside = range.EnumeratePoints(0.5f).ToList();
            Assert.All(inside, point => Assert.True(range.ContainsPoint(point)));
            Assert.Contains(new WorldPosition(1, 2.5f), inside);
        }
    }
}
