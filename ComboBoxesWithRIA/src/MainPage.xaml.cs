/*
 * Hosts the main page, whose LoadedData handler shows any load error in a message box and then
 * marks it handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ComboBoxesWithRIA.Web;
using System.ServiceModel.DomainServices.Client;

namespace ComboBoxesWithRIA
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        private void categoryDomainDataSource_LoadedData(object sender, LoadedDataEventArgs e)
        {
            if (e.HasError)
            {
                MessageBox.Show(e.Error.ToString(), "Load Error", MessageBoxButton.OK);
                e.MarkErrorAsHandled();
            }
        }
    }
}
