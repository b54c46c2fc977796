/*
 * Sets up a page without a navigation bar and with iOS safe-area insets, then gives its web view
 * to each non-null binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewItemPage : ContentPage
	{
		public NewItemPage()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();


			if(this.BindingContext != null)
			{
				// A non-null context of any type other than NewItemPageModel makes this cast
				// throw.
				var model = (NewItemPageModel)this.BindingContext;
				model.WebView = MyWebView;
			}

		}
	}
}
