/*
 * Tests the ranking form and list against a RankingServer.Server or a one-reply HttpListener on a
 * free local port, with the game started from that address. The constructor sends console output
 * to a StringWriter, where MessageBox texts are read; xUnit builds a new instance for each test,
 * and Dispose restores the console and deletes the stored high score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GameHelper;
using Silverlight;
using Xunit;

namespace TohoTewireisen.Tests
{
    public class RankingTests : IDisposable
    {
        private TextWriter console = Console.Out;
        private StringWriter output = new StringWriter();

        public RankingTests()
        {
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Game.ForgetHighScore();
        }

        private static string FreeAddress()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // address can be handed to a server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// A listener that answers one request with the reply given.
        /// </summary>
        private static string Reply(string reply)
        {
            string address = FreeAddress();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            // Answers the first request only and then closes, so a later request finds no
            // listener.
            Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                listener.Close();
            });
            return address;
        }

        [Fact]
        public void PostingFormPostsTheScoreAndTheTitleFetchesTheList()
        {
            string address = FreeAddress();
            RankingServer.Server server = new RankingServer.Server(address);
            Task.Run(server.Run);
            try
            {
                PluginHost plugin = Game.StartPlaying(address + "TohoTewireisen.xap");
                Game.EndGame(plugin);
                Assert.True(plugin.Click("BtnSubmit"));
                Assert.Contains("MessageBox: Input your name.", output.ToString());

                // The ampersand must come back unchanged in the list, through both the posting and
                // the reading back.
                Assert.True(plugin.Type("TextName", "Alice & Bob"));
                Assert.True(plugin.Click("BtnSubmit"));
                // Submit is refused while the post is under way; one frame later the reply is in,
                // the form has closed and the list shows the posted row.
                Assert.False(plugin.Click("BtnSubmit"));
                plugin.Frames(1);
                Assert.Contains("row: Rank=1 Score=1,010 Name=Alice & Bob", plugin.Show());
                Assert.Null(plugin.Find("PostingCanvas"));
                Assert.True(plugin.Click("ButtonClose"));
                Assert.Null(plugin.Find("HighScoreControl"));

                Assert.True(plugin.Click("BtnToTitle"));
                // From the title the list is fetched again from the same server and still holds
                // the posted row.
                Assert.True(plugin.Click("HighScoreButton"));
                plugin.Frames(1);
                Assert.Contains("row: Rank=1 Score=1,010 Name=Alice & Bob", plugin.Show());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void PostingFormShowsAnErrorOrACancelAndSubmitWorksAgain()
        {
            // Nothing listens at this address, so the post fails and its HttpRequestException
            // appears in a message box one frame later.
            PluginHost plugin = Game.StartPlaying(FreeAddress() + "TohoTewireisen.xap");
            Game.EndGame(plugin);
            plugin.Type("TextName", "Alice");
            Assert.True(plugin.Click("BtnSubmit"));
            plugin.Frames(1);
            Assert.Contains("MessageBox: System.Net.Http.HttpRequestException", output.ToString());

            // Submit works again after the error; cancelling closes the control and reports
            // canceled on the next frame.
            Assert.True(plugin.Click("BtnSubmit"));
            Assert.True(plugin.Click("BtnCancel"));
            Assert.Null(plugin.Find("HighScoreControl"));
            plugin.Frames(1);
            Assert.Contains("MessageBox: canceled", output.ToString());
            Assert.Null(plugin.Stopped);
        }

        [Theory]
        [InlineData("<rankings><result>NG</result></rankings>", "NG")]
        [InlineData("not xml", "System.Xml.XmlException")]
        public void RankingReportsARefusedOrUnreadableReplyAsAnError(string reply, string error)
        {
            PluginHost plugin = Game.Start(Reply(reply) + "TohoTewireisen.xap");
            Ranking ranking = new Ranking();
            List<string> errors = new List<string>();
            ranking.RankingError += (sender, e) => errors.Add(e.Error);
            ranking.RankingReceive += (sender, e) => errors.Add("received");
            // Either reply must raise exactly one RankingError, starting with NG or the exception
            // name, and no RankingReceive.
            ranking.GetScore();
            plugin.Frames(1);
            Assert.Single(errors);
            Assert.StartsWith(error, errors[0]);
        }
    }
}
