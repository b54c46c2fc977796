using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            // Builds the XAML tree; myDataGrid and FavoriteView stay null until then.
            InitializeComponent();
        }
    }
}
