/*
 * Tests CollisionHelper.IsHit on rectangles, circles and segments built on GameHelper.Model.Object
 * owners with only a position set, covering touching cases, both argument orders and shapes
 * chained through next.
 */
using System;
using System.Windows;
using GameHelper.Collisions;
using Xunit;

namespace TohoTewireisen.Tests
{
    public class CollisionTests
    {
        private static GameHelper.Model.Object At(double x, double y)
        {
            return new GameHelper.Model.Object() { position = new Point(x, y) };
        }

        private static CollisionRect Rect(GameHelper.Model.Object owner, double indexX, double width)
        {
            return new CollisionRect(owner) { indexX = indexX, indexY = -10, width = width, height = 10 };
        }

        private static CollisionCircle Circle(GameHelper.Model.Object owner, double radius)
        {
            return new CollisionCircle(owner) { radius = radius };
        }

        [Fact]
        public void RectanglesMeetByTheirOwnersPositionsAndNotEdgeToEdge()
        {
            // a at (100, 50) meets the rectangle moved by (8, 5), but not those moved by exactly
            // their width 10 or height 10, so rectangles that only share an edge must not count as
            // a hit.
            CollisionRect a = Rect(At(100, 50), -5, 10);
            Assert.True(CollisionHelper.IsHit(a, Rect(At(108, 55), -5, 10)));
            Assert.False(CollisionHelper.IsHit(a, Rect(At(110, 50), -5, 10)));
            Assert.False(CollisionHelper.IsHit(a, Rect(At(100, 60), -5, 10)));
        }

        [Fact]
        public void CirclesMeetUpToTheSumOfTheirRadiiFromEitherSide()
        {
            CollisionCircle a = Circle(At(0, 0), 3);
            // Touching counts: (3, 4) is 5 from the origin, exactly 3 + 2, while (-4, -4) is about
            // 5.66 away and (6, 0) is 6 against 5.9.
            Assert.True(CollisionHelper.IsHit(a, Circle(At(3, 4), 2)));
            Assert.True(CollisionHelper.IsHit(a, Circle(At(-3, -4), 2)));
            Assert.False(CollisionHelper.IsHit(a, Circle(At(-4, -4), 2)));
            Assert.False(CollisionHelper.IsHit(a, Circle(At(6, 0), 2.9)));
        }

        [Fact]
        public void SegmentMeetsCircleByItsNearestPointInEitherOrder()
        {
            CollisionSegment segment = new CollisionSegment(At(0, 0)) { length = 10, width = 2, Radian = 0 };
            // (4, 3) is 3 from its nearest segment point (4, 0); with radius 1 and width 2 this is
            // expected to hit, and the mirrored (-4, -3) shows the segment reaching both sides of
            // its owner.
            Assert.True(CollisionHelper.IsHit(Circle(At(4, 3), 1), segment));
            Assert.True(CollisionHelper.IsHit(segment, Circle(At(-4, -3), 1)));
            // Past the end at (5, 0) the distance is to that end: about 4.24 here.
            Assert.False(CollisionHelper.IsHit(Circle(At(8, 3), 1), segment));

            // A segment of zero length and width acts as a point: (3, 4) is 5 away, so radius 5
            // hits and 4.9 misses.
            CollisionSegment point = new CollisionSegment(At(0, 0)) { length = 0, width = 0 };
            Assert.True(CollisionHelper.IsHit(Circle(At(3, 4), 5), point));
            Assert.False(CollisionHelper.IsHit(Circle(At(3, 4), 4.9), point));
        }

        [Fact]
        public void ChainedShapesAreTriedOnBothSidesAndUncheckedShapesNever()
        {
            GameHelper.Model.Object owner = At(0, 0);
            // indexX moves the rectangle 100 away, so only the chained circle of radius 5 can
            // reach other, 6 away with radius 2.
            CollisionRect far = Rect(owner, 100, 10);
            far.next = Circle(owner, 5);
            CollisionCircle other = Circle(At(6, 0), 2);
            Assert.True(CollisionHelper.IsHit(far, other));
            Assert.True(CollisionHelper.IsHit(other, far));

            far.next.IsToCheck = false;
            Assert.False(CollisionHelper.IsHit(far, other));
            // An unchecked head shape still lets its chained shapes be tried.
            far.IsToCheck = false;
            far.next.IsToCheck = true;
            Assert.True(CollisionHelper.IsHit(other, far));
            Assert.False(CollisionHelper.IsHit(far, null));
            // A rectangle and a circle are never compared.
            Assert.False(CollisionHelper.IsHit(Rect(owner, -5, 10), Circle(owner, 5)));
        }
    }
}
