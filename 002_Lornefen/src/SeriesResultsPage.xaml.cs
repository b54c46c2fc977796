using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace Lornefen
{
    public partial class SeriesResultsPage : ContentPage
    {
        public SeriesResultsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Keeps content out of areas covered by iOS system bars.
            On<iOS>().SetUseSafeArea(true);
        }

        private void listView_SizeChanged(object sender, EventArgs e)
        {
            // Size changes are ignored until a SeriesResultsPageModel is the binding context.
            if (base.BindingContext is SeriesResultsPageModel viewModel)
            {
                viewModel.OnSizeChanged();
            }
        }
    }
}
