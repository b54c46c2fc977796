using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    /// <summary>
    /// Page showing one event: contact rows and its body in a web view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailPage : ContentPage
    {
        public EventDetailPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Hands the page model the XAML-named web view that ViewIsAppearing fills.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is EventDetailPageModel model)
            {
                model.WebView = MyWebView;
            }
        }
    }
}
