/*
 * Shows a PDF in a viewer control, keeps the user's chosen page view mode across visits and
 * records the current page. The constructor hides the navigation bar, keeps content inside the iOS
 * safe area and trims the toolbar down to bookmark plus the control's other default items. Each
 * mode change is written to preferences, and OnAppearing reads it back. Page changes update
 * PageNumber, which is stored when the page disappears.
 */
namespace Lornefen {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Essentials;
    using Syncfusion.SfPdfViewer.XForms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PdfViewPage : global::Xamarin.Forms.ContentPage {

        int pageNumber;

        public int PageNumber
        { 
            get
            {
                return this.pageNumber;
            }

            private set
            {
                // Returning early when the page is unchanged avoids a redundant property-changed
                // notification.
                if (pageNumber == value)
                    return;

                pageNumber = value;
                OnPropertyChanged();
            }
        }

        public PdfViewPage() {
            InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<global::Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("bookmark", true);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("more-options", false);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("annotation-back", false);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("annotation", false);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("save", false);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("print", false);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // 1000 marks "nothing saved yet". If a mode was saved, it wins over the device
            // default. Otherwise only non-phone devices switch to page-by-page, and phones keep
            // the control's own mode.
            int savedMode = Preferences.Get("PdfViewMode", 1000);
            if (savedMode != 1000) {
                pdfViewerControl.PageViewMode = (PageViewMode)savedMode;
                return;
            }
            if (Device.Idiom != TargetIdiom.Phone) {
                pdfViewerControl.PageViewMode = PageViewMode.PageByPage;
            }
        }

        private void pdfViewerControl_PageViewModeChanged(object sender, PageViewModeChangedEventArgs e) {
            // Saved on every change, so the next OnAppearing restores the last mode chosen.
            Preferences.Set("PdfViewMode", (int)e.CurrentPageViewMode);
        }

        private void pdfViewerControl_PageChanged(object sender, PageChangedEventArgs args) {
            PageNumber = args.NewPageNumber;
        }

        protected override void OnDisappearing() {
            // Stores the last page reached at the moment the page leaves the screen.
            Preferences.Set("PdfPage", PageNumber);
        }
    }
}
