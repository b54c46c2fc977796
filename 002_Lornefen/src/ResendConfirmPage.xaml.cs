/*
 * Builds a XAML-defined page that hides the navigation bar and keeps its content within the iOS
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResendConfirmPage : ContentPage
    {
        public ResendConfirmPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // This platform-specific setting takes effect only on iOS.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
