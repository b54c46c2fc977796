/*
 * Builds a login page that hides the navigation bar and keeps iOS content inside the safe area,
 * then tells the bound page model the view appeared whenever the scroll view resizes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace Lornefen
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // On iOS this keeps content clear of the status bar and other screen insets.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(
                  this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        /// <summary>
        /// Runs on every size change, so OnViewAppeared can be called more than once.
        /// </summary>
        void ScrollView_SizeChanged(object sender, EventArgs e)
        {
            // Skips the call until a binding context has been set.
            if (BindingContext != null)
            {
                (this.BindingContext as LoginPageModel).OnViewAppeared();
            }
        }
    }
}
