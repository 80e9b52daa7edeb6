// Stand-in for the Silverlight plug-in's host: mono Silverlight.exe <app assembly> <site address>
// starts the app, prints the screen, then takes lines "<combo box name> <item text>" that select
// an item, printing the screen again after each. End of input exits the app.
namespace System.Windows
{
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls.Primitives;

    public static class PluginHost
    {
        public static int Main(string[] args)
        {
            Application app = Start(Assembly.LoadFrom(args[0]), new Uri(args[1]));
            for (string line; (line = Console.ReadLine()) != null; )
            {
                Select(line);
            }
            app.OnExit();
            return 0;
        }

        public static Application Start(Assembly assembly, Uri source)
        {
            var app = (Application)Activator.CreateInstance(assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(Application))));
            app.Host.Source = source;
            Deployment.Current.Dispatcher.BeginInvoke(app.OnStartup);
            Show();
            return app;
        }

        public static void Select(string line)
        {
            // Runs as the user's input would, so a selection that fails goes to UnhandledException.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var box = (Selector)Application.Current.RootVisual.NameScope[line.Substring(0, line.IndexOf(' '))];
                box.SelectedItem = box.ItemsSource.Cast<object>().First(item => Text(box, item) == line.Substring(line.IndexOf(' ') + 1));
            });
            Show();
        }

        private static void Show()
        {
            Deployment.Current.Dispatcher.Run();
            foreach (var named in Application.Current.RootVisual.NameScope.Where(n => n.Value is Selector))
            {
                var box = (Selector)named.Value;
                var items = (box.ItemsSource ?? new object[0]).Cast<object>();
                Console.WriteLine(named.Key + ": " + string.Join(" | ", items.Select(item => item == box.SelectedItem ? "[" + Text(box, item) + "]" : Text(box, item))));
            }
        }

        private static string Text(Selector box, object item)
        {
            return Convert.ToString(box.DisplayMemberPath == null ? item : item.GetType().GetProperty(box.DisplayMemberPath).GetValue(item));
        }
    }
}
