using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    /// <summary>
    /// Page showing the four spot metal prices with their changes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpotPricesPage : ContentPage
    {
        public SpotPricesPage()
        {
            InitializeComponent();

            // The page draws its own back-icon header.
            NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
