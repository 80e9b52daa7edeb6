// Stand-in for Silverlight's elements (System.Windows.Controls, .Primitives and .Data), which no
// registry serves: the elements that the client's XAML uses, with nothing drawn.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.ComponentModel;

    public class FrameworkElement : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The elements that x:Name named in the XAML this element was loaded from.
        /// </summary>
        internal Dictionary<string, object> NameScope { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace System.Windows.Controls
{
    using System.Collections;
    using System.Collections.Generic;

    public class UserControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public IList Children { get; } = new List<object>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ItemsControl : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }

        public string DisplayMemberPath { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        private object selectedItem;

        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                this.selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }
    }
}

namespace System.Windows.Data
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;

    public class Binding
    {
        public string ElementName { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// Sets the target property to the value at the end of the path, and sets it again
        /// whenever an object along the path raises PropertyChanged, listening then to the
        /// objects that the path now passes.
        /// </summary>
        internal void Bind(object target, PropertyInfo property, object source)
        {
            var listened = new List<INotifyPropertyChanged>();
            PropertyChangedEventHandler changed = null;
            changed = (sender, e) =>
            {
                listened.ForEach(n => n.PropertyChanged -= changed);
                listened.Clear();
                object value = source;
                foreach (string name in this.Path.Split('.'))
                {
                    if (value is INotifyPropertyChanged notifier)
                    {
                        notifier.PropertyChanged += changed;
                        listened.Add(notifier);
                    }
                    value = value == null ? null : value.GetType().GetProperty(name).GetValue(value);
                }
                property.SetValue(target, value);
            };
            changed(null, null);
        }
    }
}
