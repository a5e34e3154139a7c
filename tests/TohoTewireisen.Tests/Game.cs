using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Silverlight;
using TohoTewireisen;
using TohoTewireisen.Model.Characters;
using Xunit;

// The game keeps static state (the running screen, the high score), so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TohoTewireisen.Tests
{
    /// <summary>
    /// Starts the game's App under the plug-in's part, as the start does.
    /// </summary>
    public static class Game
    {
        public static PluginHost Start(string source = "http://127.0.0.1:9/TohoTewireisen.xap")
        {
            PluginHost plugin = new PluginHost(new App(), new Uri(source));
            Assert.Null(plugin.Stopped);
            return plugin;
        }

        public static PluginHost StartPlaying(string source = "http://127.0.0.1:9/TohoTewireisen.xap")
        {
            PluginHost plugin = Start(source);
            Assert.True(plugin.Click("StartButton"));
            plugin.Frames(61);
            return plugin;
        }

        /// <summary>
        /// Puts a still UFO where Reisen is; it meets her in the next frame.
        /// </summary>
        public static ufo MeetUfo()
        {
            ufo met = new ufo() { position = GameScreen.Instance.Reisen.position };
            GameScreen.Instance.InstancesUfo.Add(met);
            return met;
        }

        /// <summary>
        /// Ends the game with a UFO met on the ground and waits for the game-over screen.
        /// </summary>
        public static void EndGame(PluginHost plugin)
        {
            MeetUfo();
            plugin.Frames(61);
            Assert.IsType<GameOver>(((PageSwitcher)Application.Current.RootVisual).Content);
        }

        public static void ForgetHighScore()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(HighScore._fileName))
                {
                    store.DeleteFile(HighScore._fileName);
                }
            }
        }
    }
}
