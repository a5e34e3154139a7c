/*
 * Minimal game object that holds a position and the collision shape belonging to it.
 */
using System;

namespace GameHelper.Model
{
    public class Object
    {
		public System.Windows.Point position;
        public GameHelper.Collisions.Collision collision;
    }
}
