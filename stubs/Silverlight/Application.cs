// Stand-in for Silverlight 4's Application, Deployment and the plug-in's host object (System.Windows,
// System.Windows.Interop), written from this project's callers. The plug-in's part is done by whoever
// holds the app (stubs/SilverlightHost, or a test) through SilverlightHost.
using System;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// The application that the plug-in starts: its events, root visual and resources.
    /// </summary>
    public class Application
    {
        private static Application current;
        private FrameworkElement rootVisual;
        private ResourceDictionary resources = new ResourceDictionary();
        private SilverlightHost host;

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            current = this;
            host = new SilverlightHost(this);
        }

        public static Application Current
        {
            get { return current; }
        }

        public FrameworkElement RootVisual
        {
            get { return rootVisual; }
            set { rootVisual = value; }
        }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public SilverlightHost Host
        {
            get { return host; }
        }

        /// <summary>
        /// Builds the tree of the embedded XAML named by the URI under the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void RaiseStartup()
        {
            if (Startup != null)
            {
                Startup(this, new StartupEventArgs());
            }
        }

        internal void RaiseExit()
        {
            if (Exit != null)
            {
                Exit(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Offers an exception that escaped a handler to UnhandledException; true when handled.
        /// </summary>
        internal bool RaiseUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }
    }

    /// <summary>
    /// Arguments of Application.Startup.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Arguments of Application.UnhandledException.
    /// </summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        private Exception exceptionObject;
        private bool handled;

        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            this.exceptionObject = exceptionObject;
        }

        public Exception ExceptionObject
        {
            get { return exceptionObject; }
        }

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }

    /// <summary>
    /// The running application's deployment, which holds the one UI dispatcher.
    /// </summary>
    public class Deployment
    {
        private static Deployment current = new Deployment();
        private Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
    }
}

namespace System.Windows.Interop
{
    /// <summary>
    /// The plug-in's side of the application. Start, Stop and Show are the stand-in's own: they do
    /// what the plug-in does when it starts the app, closes it and shows a tree.
    /// </summary>
    public class SilverlightHost
    {
        private Application application;

        internal SilverlightHost(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Where the application was loaded from.
        /// </summary>
        public Uri Source
        {
            get { return new Uri(AppDomain.CurrentDomain.BaseDirectory); }
        }

        /// <summary>
        /// Raises Startup, then shows the root visual that it set.
        /// </summary>
        public void Start()
        {
            application.RaiseStartup();
            Show(application.RootVisual);
        }

        public void Stop()
        {
            application.RaiseExit();
        }

        /// <summary>
        /// Shows a tree: its elements are loaded.
        /// </summary>
        public static void Show(FrameworkElement root)
        {
            root.SetLoaded(true);
        }
    }
}

namespace System.Windows.Browser
{
    /// <summary>
    /// The hosting page. There is no browser page here.
    /// </summary>
    public static class HtmlPage
    {
        private static HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    /// <summary>
    /// The page's window. Eval writes the script to standard error, where the page would run it.
    /// </summary>
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.ComponentModel
{
    /// <summary>
    /// Design-time checks. There is no designer here, so nothing is in design mode.
    /// </summary>
    public static class DesignerProperties
    {
        public static bool GetIsInDesignMode(System.Windows.DependencyObject element)
        {
            return false;
        }
    }
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
    /// <summary>
    /// Stand-in for WCF RIA Services' client context: the last context made is the current one.
    /// </summary>
    public abstract class WebContextBase
    {
        private static WebContextBase current;

        protected WebContextBase()
        {
            current = this;
        }

        public static WebContextBase Current
        {
            get
            {
                if (current == null)
                {
                    throw new InvalidOperationException("No WebContext has been created.");
                }
                return current;
            }
        }
    }
}
