/*
 * Player character model, updated once per frame. It turns arrow keys into velocity, clamps the
 * position inside the game screen, and steps through a fixed jump table into JumpPos, which the
 * sprite uses to raise its upper image. It owns two rectangles, the base collision and
 * collisionTewi, both placed relative to this object. Movement reads GameScreen.keyHandler while
 * the jump reads the keyHandler field, so that field must be set before Update runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GameHelper;
using TohoTewireisen.Model;

namespace TohoTewireisen.Model.Characters
{
    public class Reisen : BaseObject
    {
        public KeyHandler keyHandler;

        bool isJumping = false;
        /// <summary>
        /// Updates left before another jump may start.
        /// </summary>
        int nextJump = 0;
        /// <summary>
        /// Height offset for each frame of a jump: 23 entries that rise to 70 at index 11 and fall
        /// back to 0.
        /// </summary>
        static double[] jumpPosArray = { 0,10,20,30,40,45,50,55,60,65,67,70,67,65,60,55,50,45,40,30,20,10,0 };
        public double JumpPos;
        public GameHelper.Collisions.CollisionRect collisionTewi;

        /// <summary>
        /// Speeds in position units per update: slow while Shift is held, normal otherwise.
        /// </summary>
        const double slowSpeed = 3;
        const double normalSpeed = 6;


        bool IsWithShift = false;

        public override void Remove()
        {
            throw new NotImplementedException();
        }

        int jumpcount = -1;

        public Reisen()
        {
            // The body box spans 20 left to 20 right of position and from 40 above to 5 above it,
            // so it sits above the point the sprite uses as its bottom.
            this.collision = new GameHelper.Collisions.CollisionRect(this);
            this.collision.position.X = 0;
            this.collision.position.Y = 0;
            ((GameHelper.Collisions.CollisionRect)this.collision).indexX = -20;
            ((GameHelper.Collisions.CollisionRect)this.collision).indexY = -40;
            ((GameHelper.Collisions.CollisionRect)this.collision).width = 40;
            ((GameHelper.Collisions.CollisionRect)this.collision).height = 35;

            // The second box spans from 10 left to 30 right of position and from 20 above down to
            // the position itself.
            this.collisionTewi = new GameHelper.Collisions.CollisionRect(this);
            this.collisionTewi.position.X = 0;
            this.collisionTewi.position.Y = 0;
            this.collisionTewi.indexX = -10;
            this.collisionTewi.indexY = -20;
            this.collisionTewi.width = 40;
            this.collisionTewi.height = 20;
        }

        public override void Update()
        {
            ModifierKeys modifiers = Keyboard.Modifiers;
            // This is an exact comparison, so Shift held together with another modifier counts as
            // not shifted.
            this.IsWithShift = (modifiers == ModifierKeys.Shift);

            bool isMoveVertical = true;
            bool isMoveHorizontal = true;
            // Up wins over Down, and Left wins over Right, when both keys are held.
            if (GameScreen.keyHandler.IsKeyPressed(Key.Up))
            {
                if (this.IsWithShift)
                {
                    this.velocity.Y = -slowSpeed;
                }
                else
                {
                    this.velocity.Y = -normalSpeed;
                }
            }
            else if (GameScreen.keyHandler.IsKeyPressed(Key.Down))
            {
                if (this.IsWithShift)
                {
                    this.velocity.Y = slowSpeed;
                }
                else
                {
                    this.velocity.Y = normalSpeed;
                }
            }
            else
            {
                this.velocity.Y = 0;
                isMoveVertical = false;
            }

            if (GameScreen.keyHandler.IsKeyPressed(Key.Left))
            {
                if (this.IsWithShift)
                {
                    this.velocity.X = -slowSpeed;
                }
                else
                {
                    this.velocity.X = -normalSpeed;
                }
            }
            else if (GameScreen.keyHandler.IsKeyPressed(Key.Right))
            {
                if (this.IsWithShift)
                {
                    this.velocity.X = slowSpeed;
                }
                else
                {
                    this.velocity.X = normalSpeed;
                }
            }
            else
            {
                isMoveHorizontal = false;
                this.velocity.X = 0;
            }

            if (isMoveHorizontal)
            {
                if (isMoveVertical)
                {
                    // Scales diagonal moves so the combined speed stays near the single-axis
                    // speed: 6 becomes 4.2 per axis, about 5.94 in total.
                    this.velocity.X *= 0.7;
                    this.velocity.Y *= 0.7;
                }
            }

            this.position.X += this.velocity.X;
            this.position.Y += this.velocity.Y;

            // Keeps the position at least 5 inside each edge of the game screen after the move.
            double margin = 5;
            //今いる場所を確認
            if (this.position.X < 0 + margin)
            {
                this.position.X = 0 + margin;
            }
            else if (this.position.X > GameScreen.Instance.Width - margin)
            {
                this.position.X = GameScreen.Instance.Width - margin;
            }

            if (this.position.Y < 0 + margin)
            {
                this.position.Y = 0 + margin;
            }
            else if (this.position.Y > GameScreen.Instance.Height - margin)
            {
                this.position.Y = GameScreen.Instance.Height - margin;
            }

            // The cooldown counts down once per update. A jump ends by setting it to 10, so a new
            // jump can start on the tenth following update, when it reaches 0.
            if (this.nextJump > 0)
            {
                this.nextJump--;
            }
            //ジャンプ中じゃない
            if ((!this.isJumping) && this.keyHandler.IsKeyPressed(Key.Space) && this.nextJump == 0)
            {
                GameScreen.Instance.Play(GameScreen.SETYPE.Jump);
                this.isJumping = true;

            }
            if(this.isJumping){
                // jumpcount starts at -1 and goes back to -1 at the end, so every jump reads the
                // table from index 0.
                this.jumpcount++;
                if (jumpcount == jumpPosArray.Length)
                {
                    this.isJumping = false;
                    // A jump lasts 23 updates of table values; afterwards JumpPos stays at the
                    // last entry, 0.
                    this.nextJump = 10;
                    this.jumpcount = -1;
                }
                else
                {
                    this.JumpPos = jumpPosArray[this.jumpcount];
                }
            }


            // Called last so the base update sees this frame's final position and JumpPos.
            base.Update();
        }
    }
}
