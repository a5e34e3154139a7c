/*
 * Collision shape for a straight segment centred on its owner's position and turned by Radian.
 * GetEdgePoints gives its two ends for the segment-circle test, which also adds width to the
 * circle radius.
 */
using System;
using System.Windows;


namespace GameHelper.Collisions
{
    public class CollisionSegment : Collision
    {

        public double length;

        public double width;

        public double Radian;

        public CollisionSegment(GameHelper.Model.Object owner): base(owner)
        {

        }

        public void GetEdgePoints(out Point p1, out Point p2)
        {
            Point pos = new Point(0, 0);
            if (this.Owner != null)
            {
                pos = this.Owner.position;
            }

            p1 = new Point();
            p2 = new Point();
            double cos = Math.Cos(this.Radian);
            double sin = Math.Sin(this.Radian);
            // Example: owner at (100,50), Radian 0 and length 20 give p1 (110,50) and p2 (90,50).
            double halfLength = this.length / 2;
            p1.X = pos.X + cos * halfLength;
            p1.Y = pos.Y + sin * halfLength;
            p2.X = pos.X - cos * halfLength;
            p2.Y = pos.Y - sin * halfLength;
        }
        
    }
}
