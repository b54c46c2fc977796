/*
 * Builds, in code, two views for the price grid: a right-aligned grade 68 cell showing an icon and
 * a value bound to GradeItems[68], and a bold white header label reading "69".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		private static View CreateGrade68CellContent()
		{
			var grid = new Grid
			{
				RowSpacing = 0,
				Padding = new Thickness(0, 1, 2, 1)
			};
			// Marking the grid headless lets the layout still arrange its children without
			// creating its own native view.
			CompressedLayout.SetIsHeadless(grid, true);

			var stack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(stack, 0);
			CompressedLayout.SetIsHeadless(stack, true);

			var icon = new Image
			{
				WidthRequest = 14,
				HeightRequest = 14,
				Margin = new Thickness(0, 0, 0, 0)
			};
			// The indexed path resolves against whatever BindingContext this view inherits where
			// it is placed.
			icon.SetBinding(Image.SourceProperty, "GradeItems[68].Icon");
			stack.Children.Add(icon);

			var value = new Label
			{
				FontSize = Device.Idiom == TargetIdiom.Phone ? 13
					: Device.Idiom == TargetIdiom.Tablet ? 15
					: (double)Label.FontSizeProperty.DefaultValue,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.None,
				TextColor = Color.FromHex("#291C64")
			};
			value.SetBinding(Label.TextProperty, "GradeItems[68].Value");
			stack.Children.Add(value);

			grid.Children.Add(stack);
			return grid;
		}

		private static View CreateGrade69HeaderContent()
		{
			return new Label
			{
				Text = "69",
				Padding = new Thickness(14, 0, 0, 0),
				FontSize = Device.Idiom == TargetIdiom.Phone ? 14
					: Device.Idiom == TargetIdiom.Tablet ? 16
					: (double)Label.FontSizeProperty.DefaultValue,
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromHex("#291C64")
			};
		}
	}
}
