/*
 * Loads the compiled XAML, hides the navigation-page bar, applies the iOS safe area, and hands the
 * named web view to the page model each time the binding context changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Onboarding2Page : ContentPage
    {
        public Onboarding2Page()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Only a context of the expected page-model type receives the view; a null context or one
        /// of any other type is ignored.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The page model writes the slide's body into this web view.
            if (BindingContext is Onboarding2PageModel model)
                model.WebView = MyWebView;
        }
    }
}
