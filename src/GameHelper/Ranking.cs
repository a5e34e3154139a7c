/*
 * Talks to a ranking CGI over HTTP. PostScore and GetScore each send a form-encoded POST through
 * one shared WebClient, and a single completion handler parses the XML that comes back. A reply
 * whose only result element reads OK yields a ranked list through RankingReceive. A cancel, a
 * network error, a non-OK result or any parse failure reaches RankingError as text. Callers assign
 * the two handler fields before sending, because a null handler means that outcome is not passed
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Browser;
using System.Xml.Linq;

namespace GameHelper
{
    public class Result
    {
        public string resultcode;  // "OK": 正常終了 
    }

    public class Ranking
    {
        private bool IsPosting;

        /// <summary>
        /// Relative address of the script, used by both requests; set CgiName before calling
        /// PostScore or GetScore to send them elsewhere.
        /// </summary>
        private String cginame = "ranking.cgi";
        /// <summary>
        /// One client serves both requests, so every reply arrives in client_UploadStringCompleted
        /// and is parsed the same way.
        /// </summary>
        private WebClient client = new WebClient();

        public String CgiName
        {
            get { return cginame; }
            set { cginame = value; }
        }

        // 順位表を受け取ったときのイベントハンドル
        public delegate void RankingReceiveHandler(object sender, RankingReceiveEventArgs e);
        /// <summary>
        /// A plain delegate field rather than an event, so any code can assign or replace it;
        /// OnReceive calls it only when it is not null.
        /// </summary>
        public RankingReceiveHandler RankingReceive;

        // エラーが発生したときのイベントハンドル
        public delegate void RankingErrorHandler(object sender, RankingErrorEventArgs e);
        public RankingErrorHandler RankingError;

        /// <summary>
        /// The name is URL-encoded so characters such as &amp; or = cannot split the form fields.
        /// The score is inserted as given, so it must already be valid form text such as plain
        /// digits.
        /// </summary>
        public void PostScore(string name, string score)
        {
            string query = string.Format("name={0}&score={1}&mode=regist&hoge=RANKING_KEY_PLACEHOLDER",
                HttpUtility.UrlEncode(name), score);

            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", query);
        }

        /// <summary>
        /// Asks for the current table; the answer goes through the same completion handler as a
        /// post.
        /// </summary>
        public void GetScore()
        {
            string query = string.Format("hoge=RANKING_KEY_PLACEHOLDER");

            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", query);
        }

        /// <summary>
        /// The pending request then completes with Cancelled set, which the handler reports as the
        /// error text "canceled".
        /// </summary>
        public void Cancel()
        {
            client.CancelAsync(); // 通信をキャンセル
        }

        public Ranking()
        {
            // Hooking the handler here means each instance reports only through its own two
            // delegate fields.
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
        }

        void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            IsPosting = false;

            if (e.Cancelled) { // キャンセルされたとき
                OnError("canceled");
                return;
            }
            if (e.Error != null) { // 通信エラー
                OnError(e.Error.ToString());
                return;
            }

            try
            {
                // Malformed XML makes Parse throw, and the catch below turns that into an error
                // report.
                var doc = XDocument.Parse(e.Result);

                var results = from result_response in doc.Descendants("result")
                              select new Result()
                              {
                                  resultcode = result_response.Value,
                              };
                // Each result element becomes one Result, and their count decides the branch
                // below.
                var r = results.ToList();

                // The query captures this counter and bumps it as each ranking element is
                // projected, so ToList numbers the entries 1, 2, 3 in document order.
                int temprank = 1;
                // Success needs exactly one result element, and it must read OK.
                if (r.Count() == 1 && r[0].resultcode == "OK")
                {
                    // Each name attribute is URL-decoded. Each score is parsed as unsigned and
                    // regrouped with invariant separators, so "1234567" becomes "1,234,567". A
                    // negative, non-numeric or missing score throws and is reported through the
                    // catch.
                    var entries = from ranking_response in doc.Descendants("ranking")
                                  select new RankingData()
                                  {
                                      Rank = temprank++,
                                      date = (string)ranking_response.Attribute("date"),
                                      Name = HttpUtility.UrlDecode((string)ranking_response.Attribute("name")),
                                      Score = uint.Parse((string)ranking_response.Attribute("score")).ToString("N0", System.Globalization.CultureInfo.InvariantCulture),
                                      host = (string)ranking_response.Attribute("host")
                                  };
                    var entriesList = entries.ToList();
                
                    OnReceive(entriesList);
                }
                else if(r[0].resultcode != "OK")
                {
                    OnError(r[0].resultcode);
                }
                else
                {
                    // Reached when there are several result elements and the first reads OK;
                    // callers get an empty list.
                    OnReceive(new List<RankingData>());
                }

            }
            catch(Exception ex)
            {
                // Any failure while parsing ends up as exception text in RankingError.
                OnError(ex.ToString());
            }

        }

        /// <summary>
        /// Raises RankingError with this object as sender; with no handler assigned, the error is
        /// not passed on.
        /// </summary>
        protected void OnError(string error)
        {
            if (RankingError != null)
            {
                RankingError(this, new RankingErrorEventArgs()
                {
                    Error = error
                });
            }
        }

        /// <summary>
        /// Raises RankingReceive with this object as sender; with no handler assigned, the list is
        /// not passed on.
        /// </summary>
        protected void OnReceive(List<RankingData> rankingdata)
        {
            if (RankingReceive != null)
            {
                RankingReceive(this, new RankingReceiveEventArgs()
                {
                    data = rankingdata
                });
            }
        }
    }
}
