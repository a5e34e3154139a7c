/*
 * Enemy model that moves each update along its radian at its current speed. Once it passes 20
 * beyond the right edge of the screen, it queues itself for deletion on GameScreen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GameHelper;

namespace TohoTewireisen.Model.Characters
{
    public class ufo : BaseObject
    {
        /// <summary>
        /// Values index the sprite's image array in this order; MAX is the count, 5.
        /// </summary>
        public enum ImageType
        {
            Image_ufo_b = 0,
            Image_ufo_g,
            Image_ufo_r,
            Image_unko,
            Image_unko_g,
            MAX,
        }

        public ImageType imagetype;

        public bool IsHit = false;

        public int type;

        public ufo()
        {
            // The box spans 25 either side of position and 40 above it.
            this.collision = new GameHelper.Collisions.CollisionRect(this);
            ((GameHelper.Collisions.CollisionRect)this.collision).indexX = -25;
            ((GameHelper.Collisions.CollisionRect)this.collision).indexY = -40;
            ((GameHelper.Collisions.CollisionRect)this.collision).width = 50;
            ((GameHelper.Collisions.CollisionRect)this.collision).height = 40;
        }

        public override void Remove()
        {


            GameScreen.Instance.InstancesUfo2Del.Add(this);

        }

        public override void Update()
        {
            // Type 1 accelerates by 0.03 per update and type 2 by 0.06, so a type 2 starting at
            // speed 2 reaches 5 after 50 updates. Other types keep a constant speed.
            if (this.type == 1)
            {
                this.speed += 0.03;
            }
            else if (this.type == 2)
            {
                this.speed += 0.06;
            }

            this.velocity.X = this.speed * Math.Cos(this.radian);
            this.velocity.Y = this.speed * Math.Sin(this.radian);
            this.position.X += this.velocity.X;
            this.position.Y += this.velocity.Y;

            base.Update();

            if (this.position.X > GameScreen.Instance.Width + 20)
            {
                this.Remove();
            }
        }
    }
}
