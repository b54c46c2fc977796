/*
 * Code-behind for a XAML resource dictionary, loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace DataGrid_Demos
{
    public partial class ElementsDataTemplate : ResourceDictionary
    {
        public ElementsDataTemplate()
        {
            InitializeComponent();
        }
    }
}
