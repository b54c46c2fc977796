/*
 * Builds the templates for the grid column headed "34": a header label, and a cell that shows an
 * icon and a value taken from each row's GradeItems entry.
 */
using Xamarin.Forms;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		static DataTemplate CreateGrade34CellTemplate()
		{
			// The factory runs for each cell created, so every cell gets its own grid, stack and
			// bindings resolved against that row's binding context.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
				// Headless layouts are not rendered as native views, which cuts the view count;
				// this holds only while the grid has no background or gestures.
				CompressedLayout.SetIsHeadless(grid, true);

				// EndAndExpand pushes the icon and value to the cell's right edge.
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				Grid.SetRow(stackLayout, 0);
				CompressedLayout.SetIsHeadless(stackLayout, true);

				var icon = new Image
				{
					WidthRequest = 14,
					HeightRequest = 14,
					Margin = new Thickness(0, 0, 0, 0)
				};
				// Index 33 pairs with the header text "34", so this cell reads the row's 34th
				// GradeItems entry.
				icon.SetBinding(Image.SourceProperty, "GradeItems[33].Icon");
				stackLayout.Children.Add(icon);

				var valueLabel = new Label
				{
					FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = GradeTextColor
				};
				valueLabel.SetBinding(Label.TextProperty, "GradeItems[33].Value");
				stackLayout.Children.Add(valueLabel);

				grid.Children.Add(stackLayout);
				return grid;
			});
		}

		static DataTemplate CreateGrade34HeaderTemplate()
		{
			return new DataTemplate(() => new Label
			{
				Text = "34",
				Padding = new Thickness(14, 0, 0, 0),
				FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = GradeTextColor
			});
		}
	}
}
