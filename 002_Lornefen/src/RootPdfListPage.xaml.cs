/*
 * Builds a XAML-compiled content page from its markup, keeps its content inside the iOS safe area,
 * and hides the navigation bar when a navigation page hosts it.
 */
using Lornefen.Converters;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;
using Lornefen.Controls;
using Lottie.Forms;
namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPdfListPage : ContentPage
    {
        
        public RootPdfListPage()
        {
            InitializeComponent();
            // This platform-specific call applies only on iOS, keeping content clear of the notch
            // and home indicator.
            On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);
        }


    }
}
