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
        [Fact]
        public void RectsOverlapStrictlyButContainTheirEdges()
        {
            var rect = new WorldRect(0, 4, 0, 2);

            Assert.True(rect.OverlapsRect(new WorldRect(3, 5, 1, 3)));
            Assert.False(rect.OverlapsRect(new WorldRect(4, 6, 0, 2)));
            Assert.True(rect.ContainsPoint(new WorldPosition(4, 2)));
            Assert.False(rect.ContainsPoint(new WorldPosition(4.01f, 1)));
            Assert.True(rect.ContainsRect(new WorldRect(0, 4, 1, 2)));
            Assert.False(rect.ContainsRect(new WorldRect(-1, 3, 0, 2)));
        }

        [Fact]
        public void RangesOverlapUpToTouching()
        {
            var range = new WorldRange(new WorldPosition(0, 0), 2);

            Assert.True(range.OverlapsRange(new WorldRange(3, 4, 3)));
            Assert.False(range.OverlapsRange(new WorldRange(3, 4, 2.9f)));
            Assert.True(range.ContainsPoint(new WorldPosition(0, -2)));
            Assert.False(range.ContainsPoint(new WorldPosition(1.5f, 1.5f)));
        }

        /// <summary>
        /// The nearest point of the rect decides, so a circle by a corner can miss although its
        /// bounding square overlaps.
        /// </summary>
        [Fact]
        public void RectAndRangeOverlapAtTheNearestPoint()
        {
            var rect = new WorldRect(0, 1, 0, 1);
            var reaching = new WorldRange(2, 2, 1.5f);
            var missing = new WorldRange(2, 2, 1.4f);
            var inside = new WorldRange(0.5f, 0.5f, 0.1f);

            Assert.True(rect.OverlapsRange(reaching));
            Assert.True(reaching.OverlapsRect(rect));
            Assert.False(rect.OverlapsRange(missing));
            Assert.False(missing.OverlapsRect(rect));
            Assert.True(rect.OverlapsRange(inside));
            Assert.True(reaching.OveralpsShape(rect));
            Assert.False(rect.OveralpsShape(missing));
        }

        [Fact]
        public void RangeContainsOnlyRangesWhollyInside()
        {
            var view = new WorldRange(0, 0, 5);
            var units = new WorldRange(2, 0, 3);

            Assert.True(view.ContainsRange(units));
            Assert.False(view.ContainsRange(units.Inflate(0.5f)));
            Assert.False(view.ContainsRange(units.Move(new WorldPosition(3, 0))));
            Assert.False(units.ContainsRange(view));
        }

        [Fact]
        public void RectContainsOnlyRangesThatFitItsSize()
        {
            var rect = new WorldRect(0, 10, 0, 10);

            Assert.True(rect.ContainsRange(new WorldRange(5, 5, 1)));
            Assert.False(rect.ContainsRange(new WorldRange(5, 5, 5.5f)));
        }

        [Fact]
        public void BoundingRangeHoldsEveryPoint()
        {
            var points = new[] { new WorldPosition(-1, 0), new WorldPosition(3, 1), new WorldPosition(1, 4) };
            var bounding = WorldRange.BoundingPoints(points);

            Assert.All(points, point => Assert.True(bounding.ContainsPoint(point)));
            Assert.Equal(new WorldPosition(1, 2), bounding.Center);
        }

        [Fact]
        public void RangePointsLieInside()
        {
            var range = new WorldRange(1, 1, 1.5f);
            var points = range.EnumeratePoints(0.5f).ToList();

            Assert.NotEmpty(points);
            Assert.All(points, point => Assert.True(range.ContainsPoint(point)));
            Assert.Contains(new WorldPosition(1, 2.5f), points);
        }
    }
}
