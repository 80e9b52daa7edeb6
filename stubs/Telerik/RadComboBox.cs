// Stand-in for Telerik's RadComboBox, which no registry serves: a plain Selector.
namespace Telerik.Windows.Controls
{
    public class RadComboBox : System.Windows.Controls.Primitives.Selector
    {
    }
}
