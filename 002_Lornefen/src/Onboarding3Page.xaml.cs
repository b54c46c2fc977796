/*
 * Builds a page from its compiled XAML, hides the navigation bar and keeps content inside the iOS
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
	public partial class Onboarding3Page : ContentPage
	{
		public Onboarding3Page()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Applies only when running on iOS.
			On<iOS>().SetUseSafeArea(true);
		}
	}
}
