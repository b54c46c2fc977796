/*
 * Shows a page with no navigation bar that keeps to the iOS safe area and hands its web view to
 * the bound page model.
 */
namespace Lornefen {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DealersDetailPage : Xamarin.Forms.ContentPage {
        
        public DealersDetailPage() {
            this.InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
        
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // A null context is skipped. Any other non-DealersDetailPageModel context makes the
            // cast throw.
            if ((this.BindingContext != null)) {
                ((DealersDetailPageModel)this.BindingContext).WebView = this.MyWebView;
            }
        }
        
        /// <summary>
        /// Only forwards to the base layout pass.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
        }
    }
}
