// Stand-in for the Silverlight runtime (System.Windows and its Threading and Browser parts), which
// no registry serves: a plain stand-in with no rendering, holding what the client calls.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Threading;

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public FrameworkElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public SilverlightHost Host { get; } = new SilverlightHost();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            new XamlLoader(component).Load(resourceLocator);
        }

        internal void OnStartup()
        {
            this.Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            this.Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception exception)
        {
            var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            this.UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }

        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        /// <summary>
        /// The address the application was loaded from, which relative service addresses use.
        /// </summary>
        public Uri Source { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum MessageBoxButton
    {
        OK
    }

    public enum MessageBoxResult
    {
        OK
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints what the user would read, and answers as if OK were pressed.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("MessageBox [" + caption + "]: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Generic;

    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            this.queue.Enqueue(action);
        }

        /// <summary>
        /// Runs the queued work until none is left. An exception goes to the application's
        /// UnhandledException, and one that it leaves unhandled ends the run.
        /// </summary>
        public void Run()
        {
            while (this.queue.Count > 0)
            {
                try
                {
                    this.queue.Dequeue()();
                }
                catch (Exception ex) when (Application.Current != null && Application.Current.OnUnhandledException(ex))
                {
                }
            }
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        /// <summary>
        /// Prints the script that the hosting page would run.
        /// </summary>
        public object Eval(string code)
        {
            Console.WriteLine("Script: " + code);
            return null;
        }
    }
}
