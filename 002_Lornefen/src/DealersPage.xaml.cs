/*
 * Hides the navigation bar, keeps iOS content inside the safe area, and passes list view size
 * changes to the page's DealersPageModel binding context.
 */
using System;
using Lornefen.Converters;
using Lottie.Forms;
using Syncfusion.ListView.XForms;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;


namespace Lornefen
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DealersPage : ContentPage
	{
		public DealersPage ()
		{
			InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
		}

        private void onListViewSizeChanged(object sender, System.EventArgs e)
        {
            // The cast gives null when the binding context is unset or of another type, and the
            // size change is then ignored.
            var vm = BindingContext as DealersPageModel;
            if (vm != null)
            {
                vm.OnSizeChanged();
            }
        }
    }
}
