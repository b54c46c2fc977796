/*
 * Code-behind for a XAML-compiled page that loads its markup, hides the navigation bar and, on
 * iOS, keeps content inside the safe area.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // With no navigation bar above it, the safe area keeps content clear of the iOS status
            // bar and notch.
            On<iOS>().SetUseSafeArea(true);
        }

        private void SfSwitch_SizeChanged(object sender, EventArgs e)
        {

        }

    }
}
