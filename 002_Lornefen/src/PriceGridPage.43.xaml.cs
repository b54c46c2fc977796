/*
 * Builds the two templates for one grade column of a price grid: each row cell shows an icon and a
 * right-aligned value taken from that row's GradeItems, and the header cell shows a bold, centered
 * "42". Both use the class's SetIdiomFontSize and GridTextColor, so the column shares the grid's
 * font sizing and text color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		static DataTemplate CreateGrade42CellTemplate ()
		{
			return new DataTemplate (() => {
				var grid = new Grid {
					RowSpacing = 0,
					Padding = new Thickness (0, 1, 2, 1)
				};
				// Marks the grid as headless so Xamarin.Forms can drop its native view and keep
				// only its children.
				CompressedLayout.SetIsHeadless (grid, true);

				var stack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				Grid.SetRow (stack, 0);
				CompressedLayout.SetIsHeadless (stack, true);

				var icon = new Image {
					WidthRequest = 14,
					HeightRequest = 14,
					Margin = new Thickness (0, 0, 0, 0)
				};
				// The path is resolved against each row's BindingContext, and the zero-based index
				// 41 is the 42nd item, which matches the header text "42".
				icon.SetBinding (Image.SourceProperty, "GradeItems[41].Icon");
				stack.Children.Add (icon);

				var value = new Label ();
				value.SetBinding (Label.TextProperty, "GradeItems[41].Value");
				SetIdiomFontSize (value, 13, 15);
				value.HorizontalTextAlignment = TextAlignment.End;
				value.VerticalTextAlignment = TextAlignment.Center;
				value.FontAttributes = FontAttributes.None;
				value.TextColor = GridTextColor;
				stack.Children.Add (value);

				grid.Children.Add (stack);
				return grid;
			});
		}

		static DataTemplate CreateGrade42HeaderTemplate ()
		{
			return new DataTemplate (() => {
				var header = new Label {
					Text = "42",
					Padding = new Thickness (14, 0, 0, 0)
				};
				SetIdiomFontSize (header, 14, 16);
				header.BackgroundColor = Color.White;
				header.HorizontalTextAlignment = TextAlignment.Center;
				header.VerticalTextAlignment = TextAlignment.Center;
				header.FontAttributes = FontAttributes.Bold;
				header.TextColor = GridTextColor;
				return header;
			});
		}
	}
}
