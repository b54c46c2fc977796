/*
 * Sets up a Xamarin.Forms page from its XAML layout, hides the navigation bar and keeps content
 * within the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace Lornefen
{
    public partial class ValuesFilterPage : ContentPage
    {
        public ValuesFilterPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Platform-specific setting; it applies only when running on iOS.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }
    }
}
