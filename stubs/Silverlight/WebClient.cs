// Stand-in for the Silverlight 2 runtime's WebClient: relative addresses resolve against the address
// the application was served from; the request goes through HttpClient and its completion comes
// later, on the UI thread, through the dispatcher.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace System.Net
{
    public class UploadStringCompletedEventArgs : EventArgs
    {
        internal UploadStringCompletedEventArgs(string result, Exception error, bool cancelled)
        {
            Result = result;
            Error = error;
            Cancelled = cancelled;
        }

        /// <summary>
        /// Here Result is just null after an error or a cancel, unlike the library's
        /// UploadStringCompletedEventArgs, where reading Result then throws.
        /// </summary>
        public string Result { get; private set; }
        public Exception Error { get; private set; }
        public bool Cancelled { get; private set; }
    }

    public delegate void UploadStringCompletedEventHandler(object sender, UploadStringCompletedEventArgs e);

    public class WebClient
    {
        private static HttpClient http = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
        private static List<Task> inFlight = new List<Task>();
        private CancellationTokenSource cancel;

        public event UploadStringCompletedEventHandler UploadStringCompleted;

        public void UploadStringAsync(Uri address, string method, string data)
        {
            if (cancel != null)
            {
                throw new NotSupportedException("WebClient does not support concurrent I/O operations.");
            }
            cancel = new CancellationTokenSource();
            Uri target = address.IsAbsoluteUri ? address : new Uri(Application.Current.Host.Source, address);
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), target);
            request.Content = new StringContent(data, Encoding.UTF8, "application/x-www-form-urlencoded");
            Task<string> send = Send(request, cancel.Token);
            Task done = send.ContinueWith(t => Deployment.Current.Dispatcher.BeginInvoke(() => Complete(t)));
            lock (inFlight)
            {
                inFlight.Add(done);
            }
        }

        public void CancelAsync()
        {
            if (cancel != null)
            {
                cancel.Cancel();
            }
        }

        private static async Task<string> Send(HttpRequestMessage request, CancellationToken token)
        {
            using (HttpResponseMessage response = await http.SendAsync(request, token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new WebException("The remote server returned an error: " + response.StatusCode + ".");
                }
                return await response.Content.ReadAsStringAsync(token);
            }
        }

        private void Complete(Task<string> sent)
        {
            bool cancelled = cancel.IsCancellationRequested;
            cancel = null;
            string result = null;
            Exception error = null;
            try
            {
                result = sent.GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                error = cancelled ? null : ex;
            }
            if (UploadStringCompleted != null)
            {
                UploadStringCompleted(this, new UploadStringCompletedEventArgs(cancelled ? null : result, error, cancelled));
            }
        }

        // Each frame of the plug-in first waits here, so a reply is handed on in the next frame.
        internal static void WaitInFlight()
        {
            Task[] tasks;
            lock (inFlight)
            {
                tasks = inFlight.ToArray();
                inFlight.Clear();
            }
            // Blocks the frame until every request started before it has answered, failed or run
            // past the ten-second timeout, since each finished task has already queued its
            // completion by then. Silverlight never holds a frame for a request, so there a reply
            // may come several frames later.
            Task.WaitAll(tasks);
        }
    }
}
