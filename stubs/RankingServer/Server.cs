// Stand-in for the game's server ranking.cgi, which can't be had: an HttpListener on the address it is
// given. A POST with mode=regist stores the name and score in memory; every POST to ranking.cgi is
// answered with <result>OK</result> and the entries, best score first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace RankingServer
{
    public class Server
    {
        private class Entry
        {
            public string Name;
            public ulong Score;
            public string Date;
            public string Host;
        }

        private HttpListener listener = new HttpListener();
        private List<Entry> entries = new List<Entry>();

        public Server(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: RankingServer PREFIX  (e.g. http://127.0.0.1:8080/)");
                return;
            }
            Server server = new Server(args[0]);
            Console.WriteLine("ranking.cgi stand-in listening on " + args[0]);
            server.Run();
        }

        /// <summary>
        /// Answers requests one at a time until Stop.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    HttpListenerRequest request = context.Request;
                    if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/ranking.cgi"))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] reply = Encoding.UTF8.GetBytes(Answer(body, request.RemoteEndPoint.Address.ToString()));
                    response.ContentType = "text/xml; charset=utf-8";
                    response.OutputStream.Write(reply, 0, reply.Length);
                }
            }
        }

        public void Stop()
        {
            listener.Close();
        }

        private string Answer(string body, string host)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    form[pair.Substring(0, equals)] = WebUtility.UrlDecode(pair.Substring(equals + 1));
                }
            }
            string result = "OK";
            string mode;
            if (form.TryGetValue("mode", out mode) && mode == "regist")
            {
                string name;
                string score;
                ulong value;
                form.TryGetValue("name", out name);
                form.TryGetValue("score", out score);
                if (score == null || !score.All(char.IsAsciiDigit) || !ulong.TryParse(score, out value))
                {
                    result = "NG: the score must be digits";
                }
                else
                {
                    entries.Add(new Entry() { Name = name ?? "", Score = value, Date = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), Host = host });
                }
            }
            XElement root = new XElement("rankings", new XElement("result", result));
            foreach (Entry entry in entries.OrderByDescending(e => e.Score))
            {
                root.Add(new XElement("ranking",
                    new XAttribute("date", entry.Date),
                    new XAttribute("name", WebUtility.UrlEncode(entry.Name)),
                    new XAttribute("score", entry.Score),
                    new XAttribute("host", entry.Host)));
            }
            return root.ToString();
        }
    }
}
