/*
 * Static hit tests for collision shapes placed relative to an owning object. IsHit is the entry
 * point: it picks a pairwise test from the runtime types of the two shapes, then follows the next
 * links of both so that shapes chained behind a or b are compared too. Each pairwise test builds
 * world coordinates by adding the owner's position, or the origin when there is no owner, to the
 * shape's own offset. Type pairs without a test, such as rectangle against circle, count as no
 * hit.
 */
using System;
using System.Windows;

namespace GameHelper.Collisions
{
    public class CollisionHelper
    {
        /// <summary>
        /// ２つの当たり判定を比較する
        /// </summary>
        /// Comparing 2 collisions
        public static bool IsHit(Collision a, Collision b)
        {
            bool result = false;

            if (a == null || b == null)
            {
                return false;
            }

            if (!a.IsToCheck || !b.IsToCheck)
            {
                // This pair is not compared; the shapes chained to either still are.
            }
            else if (a is CollisionCircle && b is CollisionCircle)
            {
                result = CollisionHelper.IsHitCircles((CollisionCircle)a, (CollisionCircle)b);
            }
            else if (a is CollisionRect && b is CollisionRect)
            {
                result = CollisionHelper.IsHitRect((CollisionRect)a, (CollisionRect)b);
            }
            else if (a is CollisionCircle && b is CollisionSegment)
            {
                // The segment-circle test is symmetric, so either order goes to the same method
                // with the circle first.
                result = CollisionHelper.IsHitSegmentCircle(a as CollisionCircle, b as CollisionSegment);
            }
            else if (b is CollisionCircle && a is CollisionSegment)
            {
                result = CollisionHelper.IsHitSegmentCircle(b as CollisionCircle, a as CollisionSegment);
            }

            // Chains are only walked while no hit has been found, so a direct hit skips them
            // entirely.
            if (b.next != null && !result)
            {
                result = CollisionHelper.IsHit(a, b.next);
            }

            if (result == false && a.next != null)
            {
                result = CollisionHelper.IsHit(a.next, b);
            }

            return result;
        }

        /// <summary>
        /// ２つの円形の当たり判定を比較する
        /// </summary>
        /// Check for 2 circle collisions
        public static bool IsHitCircles(CollisionCircle a, CollisionCircle b)
        {
            Point apos = new Point(0, 0);
            if (a.Owner != null)
            {
                apos = a.Owner.position;
            }

            Point bpos = new Point(0, 0);
            if (b.Owner != null)
            {
                bpos = b.Owner.position;
            }

            double sumRadius = a.radius + b.radius;
            double dX = a.position.X + apos.X - (b.position.X + bpos.X);//dX: distance for X axis
            double dY = a.position.Y + apos.Y - (b.position.Y + bpos.Y);//dY: distance for Y axis

            //２つの物体が離れ過ぎていれば衝突判定を中止
            if (dX > sumRadius || dY > sumRadius)
            {
                // This early return happens when a lies more than the radius sum to the right of
                // or below b; offsets in other directions go on to the distance test.
                return false;
            }
            //三平方の定理
            if (dX * dX + dY * dY <= sumRadius * sumRadius)
            {
                // Compares squared values, so no square root is needed, and touching counts as a
                // hit. Example: radii 10 and 5 give sumRadius 15; dX 9 and dY 12 give 81 + 144 =
                // 225, which equals 225, so this is a hit.
                return true;
            }

            return false;
        }

        /// <summary>
        /// ２つの矩形の当たり判定を比較する
        /// </summary>
        /// Check for 2 rectangle collisions
        public static bool IsHitRect(CollisionRect a, CollisionRect b)
        {
            Point apos = new Point(0, 0);
            if (a.Owner != null)
            {
                apos = a.Owner.position;
            }

            Point bpos = new Point(0, 0);
            if (b.Owner != null)
            {
                bpos = b.Owner.position;
            }

            double aWorldX = apos.X + a.position.X;
            double bWorldX = bpos.X + b.position.X;
            double aWorldY = apos.Y + a.position.Y;
            double bWorldY = bpos.Y + b.position.Y;

            // A rectangle's top-left corner sits at indexX, indexY from its world position.
            // Example: Reisen's body box has indexX -20 and width 40, so it spans from 20 left to
            // 20 right of its position.
            double aLeft = aWorldX + a.indexX;
            double aRight = aWorldX + a.indexX + a.width;
            double bLeft = bWorldX + b.indexX;
            double bRight = bWorldX + b.indexX + b.width;
            double aTop = aWorldY + a.indexY;
            double aBottom = aWorldY + a.indexY + a.height;
            double bTop = bWorldY + b.indexY;
            double bBottom = bWorldY + b.indexY + b.height;

            if ((aLeft < bRight) &&
                (aRight > bLeft) &&
                (aTop < bBottom) &&
                (aBottom > bTop))
            {
                // The comparisons are strict, so boxes that only share an edge, such as aRight
                // equal to bLeft, do not hit.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 線分と円の当たり判定を比較する
        /// </summary>
        /// Check for Segment[line] and a circle collisions
        public static bool IsHitSegmentCircle(CollisionCircle cir, CollisionSegment seg)
        {
            Point cirPos = new Point(0, 0);
            if (cir.Owner != null)
            {
                cirPos = cir.Owner.position;
            }

            double cX = cirPos.X + cir.position.X;
            double cY = cirPos.Y + cir.position.Y;
            double distance;

            Point p1;
            Point p2;
            // The end points already include the segment owner's position, so only the circle
            // needs its owner offset added.
            seg.GetEdgePoints(out p1, out p2);
            double l2 = ((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
            double lp1X = p1.X - cX;
            double lp1Y = p1.Y - cY;
            // total1 is the dot product of the direction p2 - p1 with p1 - c. Its negation divided
            // by l2 gives where the circle centre projects onto the line: 0 at p1 and 1 at p2.
            double total1 = ((p2.X - p1.X) * lp1X + (p2.Y - p1.Y) * lp1Y);

            //segの長さが0なら
            if (l2 == 0)
            {
                // A zero-length segment is a single point, so the distance is measured to p1 alone
                // and l2 is never used as a divisor.
                distance = Math.Sqrt(lp1X * lp1X + lp1Y * lp1Y);
            }
            else
            {
                // Example: p1 (0,0), p2 (10,0) and centre (5,3) give l2 = 100, total1 = 10 * -5 =
                // -50, t = 0.5, projection (5,0) and distance 3.
                double t = -(total1 / l2);

                //線分外にあれば端の座標を返す
                if (t < 0)
                {
                    // Clamping t to 0..1 measures to the nearer end point when the centre projects
                    // beyond the segment.
                    t = 0;
                }
                if (t > 1)
                {
                    t = 1;
                }
                double projectionX = t * (p2.X - p1.X) + p1.X;
                double projectionY = t * (p2.Y - p1.Y) + p1.Y;
                distance = Math.Sqrt((projectionX - cX) * (projectionX - cX) + (projectionY - cY) * (projectionY - cY));
            }

            // seg.width is added to the circle radius, which widens the segment on both sides. In
            // the example above there is a hit when radius + width is at least 3.
            if (distance <= cir.radius + seg.width)
            {
                return true;
            }

            return false;
        }
    }
}
