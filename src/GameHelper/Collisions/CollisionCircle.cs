/*
 * Circle collision shape, which adds a radius to the position and owner of the base shape.
 */
using System;

namespace GameHelper.Collisions
{
    public class CollisionCircle : Collision
    {
        public double radius;   // 円の半径

        public CollisionCircle(GameHelper.Model.Object owner)
            : base(owner)
        {
        }
    }
}
