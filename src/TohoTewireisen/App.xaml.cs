/*
 * Application entry point. The constructor hooks the lifetime events, loads the stored high score
 * and caps the frame rate before the XAML loads, and startup installs a PageSwitcher as the root
 * visual. Unhandled exceptions outside a debugger are marked handled and reported to the hosting
 * page as a script error.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Threading;
using GameHelper.Model;
using TohoTewireisen.Model;


namespace TohoTewireisen {
    /// <summary>
    /// Entry point class for the TohoTewireisen application
    /// </summary>
    public partial class App : Application {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            HighScore.ReadHighScore();
            Host.Settings.MaxFrameRate = 60;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new PageSwitcher();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first so that escapes added afterwards stay single.
                // Double quotes become single quotes, and CRLF is replaced before lone LF or CR so
                // it yields one \n. The text then fits inside the double-quoted script string.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
