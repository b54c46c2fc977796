/*
 * Builds the price grid's cell view for grade entry 70 in code. It makes a one-row grid holding a
 * right-aligned horizontal stack with a 14-unit icon and a value label, both bound to that entry.
 */
namespace Lornefen
{
	using Xamarin.Forms;

	/// <summary>
	///     PriceGrid Xamarin Form Page.
	/// </summary>
	public partial class PriceGridPage : ContentPage
	{
		private sealed partial class GradeItem70Template
		{
			/// <summary>
			/// Each call creates a new set of controls, so no two cells share a view.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1),
				};
				// Marks the layout as headless, so it is left out of the native view tree and the
				// nesting is flatter.
				CompressedLayout.SetIsHeadless(grid, true);

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
				};
				Grid.SetRow(stack, 0);
				CompressedLayout.SetIsHeadless(stack, true);

				var icon = new Image
				{
					WidthRequest = 14,
					HeightRequest = 14,
					Margin = new Thickness(0, 0, 0, 0),
				};
				// Both bindings index GradeItems at 70 on the cell's binding context.
				icon.SetBinding(Image.SourceProperty, "GradeItems[70].Icon");
				stack.Children.Add(icon);

				var value = new Label
				{
					FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = Color.FromHex("#291C64"),
				};
				value.SetBinding(Label.TextProperty, "GradeItems[70].Value");
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			}
		}
	}
}
