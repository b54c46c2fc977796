/*
 * Loads the compiled XAML layout, then hides the navigation-page bar and pads the page to the iOS
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    /// <summary>
    /// Page listing upcoming events, with sponsor rows among them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPage
    {
        public EventsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // This is a platform-specific setting, so only iOS applies it and other platforms
            // leave the layout unchanged.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
