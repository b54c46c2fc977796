/*
 * Builds in code the view trees for one grade column of a price grid: a header label and a cell
 * whose icon and value bind to GradeItems[54] of the row's binding context. Each LoadDataTemplate
 * call returns a new tree, with font size chosen by device idiom.
 */
using Xamarin.Forms;

namespace Lornefen
{
	public partial class PriceGridPage : Xamarin.Forms.ContentPage
	{
		#region Nested type: Grade55CellTemplate
		private sealed partial class Grade55CellTemplate
		{
			internal object LoadDataTemplate()
			{
				// Padding of 1 above and below and 2 on the right keeps the end-aligned value off
				// the cell edge.
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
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
				// Index 54 is zero-based, so this cell shows the 55th grade item of the row.
				icon.SetBinding(Image.SourceProperty, "GradeItems[54].Icon");
				stack.Children.Add(icon);

				var value = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = new Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1)
				};
				value.SetBinding(Label.TextProperty, "GradeItems[54].Value");
				// Only phone and tablet set a size; other idioms keep the Label default.
				if (Device.Idiom == TargetIdiom.Phone)
					value.FontSize = 13;
				else if (Device.Idiom == TargetIdiom.Tablet)
					value.FontSize = 15;
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			}
		}
		#endregion

		#region Nested type: Grade55HeaderTemplate
		private sealed class Grade55HeaderTemplate
		{
			internal object[] parentValues;
			internal PriceGridPage root;

			internal object LoadDataTemplate()
			{
				// The text names grade 55, matching the zero-based index 54 in the cell bindings.
				var header = new Label
				{
					Text = "55",
					Padding = new Thickness(14, 0, 0, 0),
					BackgroundColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.Bold,
					TextColor = new Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1)
				};
				if (Device.Idiom == TargetIdiom.Phone)
					header.FontSize = 14;
				else if (Device.Idiom == TargetIdiom.Tablet)
					header.FontSize = 16;
				return header;
			}
		}
		#endregion

		#region Nested type: Grade56Template
		private sealed partial class Grade56Template
		{
			internal object[] parentValues;
			internal PriceGridPage root;
		}
		#endregion
	}
}
