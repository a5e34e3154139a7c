/*
 * Rectangle collision shape, which adds a map index, a width and a height to the position and
 * owner of the base shape.
 */
using System;

namespace GameHelper.Collisions
{
    public class CollisionRect : Collision
    {
        //! 自分のインデックス
		/**
		 * マップにおける自分のインデックス。
		 */
		public double indexX;
		public double indexY;

        //! 長方形の横幅
		public double width;

        //! 長方形の縦幅
		public double height;

        public CollisionRect(GameHelper.Model.Object owner)
            :base(owner)
        {
        }
    }
}
