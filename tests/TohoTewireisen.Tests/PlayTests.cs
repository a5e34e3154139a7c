/*
 * Plays the game frame by frame through PluginHost to check Reisen's movement and bounds, jump
 * heights and sound, scoring and ending by UFO, UFO sprites leaving the field and the game-over
 * screen. Dispose puts the console back and deletes the stored high score.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using Silverlight;
using TohoTewireisen.Model.Characters;
using Xunit;

namespace TohoTewireisen.Tests
{
    public class PlayTests : IDisposable
    {
        /// <summary>
        /// Expected JumpPos for each frame of one jump: 23 frames, rising to 70 at the twelfth and
        /// back to 0.
        /// </summary>
        private static readonly double[] JumpTable = { 0, 10, 20, 30, 40, 45, 50, 55, 60, 65, 67, 70, 67, 65, 60, 55, 50, 45, 40, 30, 20, 10, 0 };

        private static Model.Characters.Reisen Reisen
        {
            get { return GameScreen.Instance.Reisen; }
        }

        private TextWriter console = Console.Out;

        public void Dispose()
        {
            Console.SetOut(console);
            Game.ForgetHighScore();
        }

        [Fact]
        public void KeysMoveReisenSlowerWithShiftAndKeepHerInsideTheField()
        {
            PluginHost plugin = Game.StartPlaying();
            plugin.Key(Key.Left, true);
            plugin.Frames(1);
            Assert.Equal(614, Reisen.position.X);
            // With Shift held the next frame moves her 2.1 on each axis, from 614 to 611.9 and
            // from 240 to 237.9.
            plugin.Key(Key.Shift, true);
            plugin.Key(Key.Up, true);
            plugin.Frames(1);
            Assert.Equal(611.9, Reisen.position.X, 6);
            Assert.Equal(237.9, Reisen.position.Y, 6);

            plugin.Key(Key.Shift, false);
            plugin.Key(Key.Up, false);
            plugin.Key(Key.Left, false);
            plugin.Key(Key.Right, true);
            plugin.Key(Key.Down, true);
            // After 60 frames right and down she stops at (635, 475), and her sprite is drawn 20
            // left of and 40 above that position, at (615, 435).
            plugin.Frames(60);
            Assert.Equal(635, Reisen.position.X);
            Assert.Equal(475, Reisen.position.Y);
            Assert.Contains("Reisen at (615, 435)", plugin.Show());
        }

        [Fact]
        public void EveryJumpRunsTheWholeTableWithItsSound()
        {
            PluginHost plugin = Game.StartPlaying();
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            plugin.Key(Key.Space, true);
            for (int jump = 0; jump < 2; jump++)
            {
                for (int i = 0; i < JumpTable.Length; i++)
                {
                    plugin.Frames(1);
                    Assert.Equal(JumpTable[i], Reisen.JumpPos);
                    // The sound element is on screen only in the first frame of each jump.
                    Assert.Equal(i == 0, plugin.Show().Contains("MediaElement"));
                }
                // The jump ends, then 10 frames pass before the next.
                plugin.Frames(10);
            }
            // Each jump plays the whole sound, the second one too.
            Assert.Equal(3, output.ToString().Split("MediaElement.Play: 627 bytes").Length);
        }

        [Fact]
        public void UfoMetInAJumpScoresOnceWithAHitAndOneMetOnTheGroundEndsTheGame()
        {
            PluginHost plugin = Game.StartPlaying();
            GameScreen screen = GameScreen.Instance;
            plugin.Key(Key.Space, true);
            // Five frames into the jump JumpPos is 40, so the UFO is met in the air.
            plugin.Frames(5);
            plugin.Key(Key.Space, false);
            int score = screen.score;
            ufo met = Game.MeetUfo();
            plugin.Frames(1);
            Assert.Equal(score + 1010, screen.score);
            string shown = plugin.Show();
            Assert.Contains("EffectCanvas\n        Hit at (600, 220)", shown.Replace("\r", ""));
            Assert.Equal(3, shown.Split("MediaElement").Length);
            // One frame on, the total is up by 1020, only 10 more than after the first frame,
            // although the UFO has not moved off Reisen.
            plugin.Frames(1);
            Assert.Equal(score + 1020, screen.score);

            screen.InstancesUfo.Remove(met);
            // With the UFO removed, 45 frames later the hit effect is gone and the jump has ended,
            // so the next UFO is met on the ground.
            plugin.Frames(45);
            Assert.DoesNotContain("Hit", plugin.Show());
            Assert.Equal(0, Reisen.JumpPos);
            Game.EndGame(plugin);
            Assert.Contains("GameOver01Image", plugin.Show());
        }

        [Fact]
        public void UfoSpritesPastTheRightEdgeLeaveTheField()
        {
            PluginHost plugin = Game.StartPlaying();
            GameScreen screen = GameScreen.Instance;
            // At X 638 the sprite shows at (613, 60); one frame at speed 5 takes it to 618, where
            // it is no longer shown, while the model UFO stays in InstancesUfo.
            ufo leaving = new ufo() { position = new System.Windows.Point(638, 100), speed = 5 };
            screen.InstancesUfo.Add(leaving);
            screen.AddCharacter(new Sprite.Characters.ufo(leaving));
            Assert.Contains("ufo at (613, 60)", plugin.Show());
            plugin.Frames(1);
            Assert.DoesNotContain("ufo at (618, 60)", plugin.Show());
            Assert.Contains(leaving, screen.InstancesUfo);
        }

        [Fact]
        public void GameOverShowsTheScoreAllClearFromSixtyThousandAndGoesBackToTheTitle()
        {
            PluginHost plugin = Game.StartPlaying();
            // EndGame raises 58,990 to 59,990, just under 60,000, so the game-over image shows and
            // BtnToTitle returns to the title.
            GameScreen.Instance.score = 58990;
            Game.EndGame(plugin);
            Assert.Contains("ScoreText \"59,990\"", plugin.Show());
            Assert.NotNull(plugin.Find("GameOver01Image"));
            Assert.True(plugin.Click("BtnToTitle"));
            Assert.NotNull(plugin.Find("StartButton"));

            Assert.True(plugin.Click("StartButton"));
            plugin.Frames(61);
            // Reaching 60,000 shows no game-over image, and a mouse press at (320, 240) leads back
            // to the title instead.
            GameScreen.Instance.score = 59000;
            Game.EndGame(plugin);
            Assert.Contains("ScoreText \"60,000\"", plugin.Show());
            Assert.Null(plugin.Find("GameOver01Image"));
            plugin.Mouse(320, 240);
            Assert.NotNull(plugin.Find("StartButton"));
        }
    }
}
