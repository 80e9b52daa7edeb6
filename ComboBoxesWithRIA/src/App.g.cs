// What the Silverlight build generates from App.xaml.
namespace ComboBoxesWithRIA
{
    using System;
    using System.Windows;

    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ComboBoxesWithRIA;component/App.xaml", UriKind.Relative));
        }
    }
}
