/*
 * Shows BricksView as the root visual at startup and handles unhandled exceptions. When no
 * debugger is attached, it marks each exception as handled and reports it to the hosting page by
 * evaluating a script that throws a JavaScript Error. The Exit handler does nothing.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Bricks.Silverlight.ViewModels;
using System.Windows.Threading;
using System.Windows.Browser;

namespace Bricks.Silverlight
{
    /* 
     **
     **   Event Handlers for the Application
     **
    */

    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }

        void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new BricksView();
        }

        void Application_Exit(object sender, EventArgs e)
        {
               
        }
        void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled so that it surfaces there.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                // The report is queued on the dispatcher, so it runs after this handler has
                // returned.
                Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // A failure while building or evaluating the script is swallowed, so reporting an
            // error never throws.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first, so the backslashes added for line breaks are not
                // doubled again. Double quotes become single quotes, and CRLF, LF or CR each
                // become a literal \n, so the text fits a one-line double-quoted script string.
                // Example: a"b CRLF c becomes a'b\nc.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }




    }
}
