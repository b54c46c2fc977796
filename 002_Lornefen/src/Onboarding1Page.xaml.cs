/*
 * Shows an onboarding page without a navigation bar, inside the iOS safe area, and passes the
 * page's web view to its page model once a binding context is set.
 */
using Lornefen.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Onboarding1Page : ContentPage
    {
        public Onboarding1Page()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context is skipped; any other type of context makes the cast below throw.
            if (BindingContext != null)
            {
                ((Onboarding1PageModel)BindingContext).WebView = MyWebView;
            }
        }
    }
}
