// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: elements by type,
// attributes onto properties, events onto the component's handler methods, property elements,
// x:Name into a name scope and {Binding ElementName=..., Path=...}.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Data;
    using System.Xml.Linq;

    internal class XamlLoader
    {
        private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        // Layout and paint, which nothing renders here.
        private static readonly string[] Unrendered = { "Background", "Width", "Margin", "Orientation", "HorizontalAlignment", "VerticalAlignment" };

        private readonly object component;

        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        private readonly List<Action> bindings = new List<Action>();

        public XamlLoader(object component)
        {
            this.component = component;
        }

        /// <summary>
        /// Loads "/Assembly;component/File.xaml", shipped as the resource File.xaml of the
        /// component's assembly, onto the component.
        /// </summary>
        public void Load(Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            using (Stream stream = this.component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf("component/") + 10)))
            {
                this.Fill(this.component, XElement.Load(stream));
            }
            if (this.component is FrameworkElement element)
            {
                element.NameScope = this.names;
            }
            // Bindings are joined once every element is named, as ElementName may name a later one.
            this.bindings.ForEach(bind => bind());
        }

        private void Fill(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == XName.Get("Name", Xaml))
                {
                    this.names[attribute.Value] = target;
                }
                else if (!attribute.IsNamespaceDeclaration && attribute.Name.NamespaceName == "" && !Unrendered.Contains(name))
                {
                    // Attributes outside the default namespace, x:Name aside, are skipped, and
                    // values go through the property type's TypeConverter, so markup extensions
                    // other than {Binding ...}, such as StaticResource, are not understood as
                    // Silverlight understands them.
                    this.Set(target, name, attribute.Value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    foreach (XElement value in child.Elements())
                    {
                        // Each child sets the property in turn, so only the last survives;
                        // Silverlight adds the children of a collection property to it instead.
                        target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1)).SetValue(target, this.Create(value));
                    }
                }
                else if (target.GetType().GetProperty("Children") != null)
                {
                    ((IList)target.GetType().GetProperty("Children").GetValue(target)).Add(this.Create(child));
                }
                else
                {
                    target.GetType().GetProperty("Content").SetValue(target, this.Create(child));
                }
            }
        }

        private void Set(object target, string name, string value)
        {
            EventInfo handler = target.GetType().GetEvent(name);
            PropertyInfo property = target.GetType().GetProperty(name);
            if (handler != null)
            {
                MethodInfo method = this.component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, this.component, method));
            }
            else if (value.StartsWith("{Binding "))
            {
                var binding = new Binding();
                foreach (string[] pair in value.Substring(9).TrimEnd('}').Split(',').Select(p => p.Split('=')))
                {
                    typeof(Binding).GetProperty(pair[0].Trim()).SetValue(binding, pair[1].Trim());
                }
                // Reads only ElementName and Path and binds one way; without ElementName the
                // lookup fails, where Silverlight would bind to the DataContext.
                this.bindings.Add(() => binding.Bind(target, property, this.names[binding.ElementName]));
            }
            else
            {
                property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
            }
        }

        private object Create(XElement element)
        {
            Match clr = Regex.Match(element.Name.NamespaceName, "^clr-namespace:([^;]+)(;assembly=(.+))?$");
            Type type = clr.Success
                ? (clr.Groups[3].Success ? Assembly.Load(clr.Groups[3].Value) : this.component.GetType().Assembly).GetType(clr.Groups[1].Value + "." + element.Name.LocalName, true)
                : typeof(XamlLoader).Assembly.GetTypes().Single(t => t.IsPublic && t.Name == element.Name.LocalName);
            object created = Activator.CreateInstance(type);
            this.Fill(created, element);
            return created;
        }
    }
}
