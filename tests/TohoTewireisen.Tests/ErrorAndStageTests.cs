/*
 * Covers how an unreadable stored high score is reported while the game keeps running, and how
 * StageData reads its stages from Def/StageData.xml under the current directory. Dispose puts the
 * console back, deletes the high score file and clears the cached stage list, so no test sees
 * another's state.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Silverlight;
using TohoTewireisen.Def;
using Xunit;

namespace TohoTewireisen.Tests
{
    public class ErrorAndStageTests : IDisposable
    {
        private TextWriter console = Console.Out;

        public void Dispose()
        {
            Console.SetOut(console);
            Game.ForgetHighScore();
            StageData.stagedatas = null;
        }

        [Fact]
        public void AnErrorLeftOutOfTheGameIsReportedToThePage()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (StreamWriter writer = new StreamWriter(store.CreateFile(HighScore._fileName)))
                {
                    writer.WriteLine("not a number");
                }
            }
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // The stored score is no number; 62 frames is one more than EndGame waits after a UFO
            // is met, and the failed read is expected in the error script sent to the page, with
            // the plug-in not stopped.
            PluginHost plugin = Game.StartPlaying();
            Game.MeetUfo();
            plugin.Frames(62);
            Assert.Contains("HtmlPage.Window.Eval: throw new Error(\"Unhandled Error in Silverlight 2 Application The input string 'not a number'", output.ToString());
            Assert.Null(plugin.Stopped);
        }

        [Fact]
        public void StageDataIsReadFromTheGamesFile()
        {
            Game.Start();
            // Cleared after Game.Start so Stagedatas reads the file again rather than returning a
            // list already held.
            StageData.stagedatas = null;
            Assert.Equal(new[] { 2, 3 }, StageData.Stagedatas.Select(stage => stage.data.Count));
            Data last = StageData.Stagedatas[1].data[2];
            Assert.Equal(YukkuriType.matsuba, last.type);
            Assert.Equal(500, last.x);
            Assert.Equal(120, last.y);
        }

        [Fact]
        public void StagesKeepTheirOrderAndTypesIgnoreCase()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "Def"));
            File.WriteAllText(Path.Combine(folder, "Def", "StageData.xml"),
                "<s><stage><yu type='DosMarisa' x='1' y='2'/></stage><stage><yu type='REIMU' x='3' y='4'/><yu type='Marisa' x='5' y='6'/></stage></s>");
            string current = Environment.CurrentDirectory;
            // Stagedatas reads its path relative to the current directory, so the test points that
            // at a temporary folder and restores it in finally; the expected strings show type
            // names lower-cased whatever their case in the file.
            Environment.CurrentDirectory = folder;
            try
            {
                StageData.stagedatas = null;
                var types = StageData.Stagedatas.Select(stage => string.Join(",", stage.data.Select(data => data.type + "@" + data.x + ":" + data.y)));
                Assert.Equal(new[] { "dosmarisa@1:2", "reimu@3:4,marisa@5:6" }, types);
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
