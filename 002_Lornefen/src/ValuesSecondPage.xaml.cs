/*
 * Code-behind for a page with two lists that hides the navigation bar, keeps iOS content within
 * the safe area and lets callers scroll an item to the center of either list.
 */
using System;
using Lornefen.Controls;
using Lornefen.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Syncfusion.SfDataGrid.XForms;
using FreshMvvm;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValuesSecondPage : ContentPage
	{

        public ValuesSecondPage ()
		{
			// Builds the XAML-named lists that the scroll methods use, so it runs first.
			InitializeComponent ();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        public void ScrollGroupItemToCenter(Object item)
        {
            // The final true animates the scroll.
            secondList.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, true);
        }

        public void ScrollCatalogItemToCenter(Object item)
        {
            toplist.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, true);
        }
    }
}
