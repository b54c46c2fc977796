/*
 * Builds two data templates for price grid cells in code: one shows an icon and a right-aligned
 * value bound to one grade entry of the cell's data item, and the other shows a fixed bold label
 * with no bindings.
 */
using Xamarin.Forms;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		/// <summary>
		/// The binding context is the cell's data item, which must expose a GradeItems collection
		/// indexable at 53 for both bindings to resolve.
		/// </summary>
		private readonly DataTemplate template2 = new DataTemplate(() =>
		{
			var icon = new Image { WidthRequest = 14, HeightRequest = 14, Margin = new Thickness(0, 0, 0, 0) };
			icon.SetBinding(Image.SourceProperty, "GradeItems[53].Icon");

			var value = new Label { HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, FontSize = Device.Idiom == TargetIdiom.Phone ? 13 : 15, FontAttributes = FontAttributes.None, TextColor = Color.FromHex("#291C64") };
			value.SetBinding(Label.TextProperty, "GradeItems[53].Value");

			var row = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Children =
				{
					icon,
					value
				}
			};
			Grid.SetRow(row, 0);
			// Headless layouts get no native view of their own, which cuts renderer cost, but they
			// cannot show a background or take gestures; neither wrapper here sets either.
			CompressedLayout.SetIsHeadless(row, true);

			var stack = new Grid
			{
				RowSpacing = 0,
				Padding = new Thickness(0, 1, 2, 1),
				Children =
				{
					row
				}
			};
			CompressedLayout.SetIsHeadless(stack, true);

			return stack;
		});

		/// <summary>
		/// Returns a new label for each cell with its text fixed to "54", so every cell built from
		/// it looks the same whatever its data.
		/// </summary>
		private readonly DataTemplate template3 = new DataTemplate(() =>
		{
			var label = new Label
			{
				Text = "54",
				Padding = new Thickness(14, 0, 0, 0),
				FontSize = Device.Idiom == TargetIdiom.Phone ? 14 : 16,
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromHex("#291C64")
			};
			return label;
		});
	}
}
