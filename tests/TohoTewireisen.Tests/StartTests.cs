/*
 * Checks the title's high score with nothing stored and after a new one, when the timer starts,
 * and the stored score being read under another culture, restoring the culture and deleting the
 * score in finally.
 */
using System.Globalization;
using Silverlight;
using Xunit;

namespace TohoTewireisen.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleShowsTheStoredHighScoreAndStartBeginsPlay()
        {
            Game.ForgetHighScore();
            PluginHost plugin = Game.Start();
            Assert.Contains("TextBlockHighScore \"60\"", plugin.Show());

            Assert.True(plugin.Click("StartButton"));
            // After 59 frames the timer still reads 2:00.00 while Reisen is already on the canvas;
            // two frames more and it is counting down.
            plugin.Frames(59);
            Assert.Equal("2:00.00", ((System.Windows.Controls.TextBlock)plugin.Find("TimeText")).Text);
            Assert.Contains("CharactersCanvas\n        Reisen", plugin.Show().Replace("\r", ""));
            plugin.Frames(2);
            Assert.Equal("1:59.99", ((System.Windows.Controls.TextBlock)plugin.Find("TimeText")).Text);
            Assert.Null(plugin.Stopped);
        }

        [Fact]
        public void ANewHighScoreIsSavedShownForPostingAndOnTheNextTitle()
        {
            Game.ForgetHighScore();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                PluginHost plugin = Game.StartPlaying();
                Game.EndGame(plugin);
                // The game-over screen shows 1010 without a separator, the next title 1,010 with
                // one.
                Assert.Contains("TextBlockScore \"1010\"", plugin.Show());

                plugin = Game.Start();
                Assert.Contains("TextBlockHighScore \"1,010\"", plugin.Show());

                // A culture whose group separator is not a comma still reads the stored "1,010".
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Game.EndGame(Game.StartPlaying());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Game.ForgetHighScore();
            }
        }
    }
}
