// Stand-in for the Silverlight 2 runtime: the page's script bridge prints each script it is given,
// and HttpUtility hands on to System.Net.WebUtility.
using System.Net;

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.WriteLine("HtmlPage.Window.Eval: " + code);
            return null;
        }
    }

    public static class HtmlPage
    {
        private static HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public static class HttpUtility
    {
        public static string UrlEncode(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UrlDecode(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }
}
