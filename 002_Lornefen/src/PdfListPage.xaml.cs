/*
 * Builds the page from its compiled XAML, hides the navigation bar when shown inside a
 * NavigationPage, and keeps content within the iOS safe area.
 */
namespace Lornefen
{
    using Syncfusion.ListView.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using NavigationPage = Xamarin.Forms.NavigationPage;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfListPage : ContentPage
    {
        public PdfListPage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // With the navigation bar hidden, this inset keeps content out from under the iOS
            // status bar.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
