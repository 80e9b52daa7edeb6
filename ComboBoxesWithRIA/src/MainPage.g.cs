// What the Silverlight build generates from MainPage.xaml.
namespace ComboBoxesWithRIA
{
    using System;
    using System.Windows;

    public partial class MainPage
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ComboBoxesWithRIA;component/MainPage.xaml", UriKind.Relative));
        }
    }
}
