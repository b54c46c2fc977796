using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	public partial class DetailMainPage : ContentPage
	{
		/// <summary>
		/// Shared by both header labels so the green and blue headers keep the same text colour.
		/// </summary>
		private static readonly Color HeaderTextColor = Color.FromHex("#291C64");

		private static Label CreateGreenHeaderTemplate()
		{
			Label label = new Label
			{
				Text = new OnIdiom<string> { Phone = "Green", Tablet = "Greensheet" },
				FontSize = new OnIdiom<double> { Phone = 14.0, Tablet = 16.0 },
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = HeaderTextColor
			};
			return label;
		}

		private static StackLayout CreateGreenValueTemplate()
		{
			StackLayout stackLayout = new StackLayout
			{
				Padding = new Thickness(0.0, 0.0, 2.0, 0.0),
				WidthRequest = 125.0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0.0
			};
			// Visibility of the whole cell, icon and text together, comes from the bound item's
			// GreenIsVisible; the data decides whether the green price shows at all.
			stackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GreenIsVisible"));

			Image image = new Image
			{
				WidthRequest = 14.0,
				HeightRequest = 15.0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0.0, 0.0, 4.0, 0.0)
			};
			image.SetBinding(Image.SourceProperty, new Binding("GreenIcon"));
			stackLayout.Children.Add(image);

			// The value text gets no TextColor, so it uses the platform default colour, unlike the
			// headers.
			Label label = new Label
			{
				FontSize = new OnIdiom<double> { Phone = 13.0, Tablet = 15.0 },
				VerticalOptions = LayoutOptions.Fill,
				FontAttributes = FontAttributes.Bold,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.End
			};
			label.SetBinding(Label.TextProperty, new Binding("Green"));
			stackLayout.Children.Add(label);
			return stackLayout;
		}

		private static Label CreateBlueHeaderTemplate()
		{
			Label label = new Label
			{
				Text = "Blue (PCGS)",
				FontSize = new OnIdiom<double> { Phone = 14.0, Tablet = 16.0 },
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = HeaderTextColor
			};
			return label;
		}
	}
}
