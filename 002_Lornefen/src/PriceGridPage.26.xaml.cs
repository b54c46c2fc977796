/*
 * Builds the cell and header templates for the "25" grade column of a Syncfusion data grid, and
 * sizes label fonts by device type. Each factory returns a DataTemplate whose lambda builds a
 * fresh view for every cell or header.
 */
using DataAccess.Models;
using Lornefen.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		private static void ApplyIdiomFontSize(Label label, double phoneSize, double tabletSize)
		{
			// On any idiom other than phone or tablet, the label keeps whatever font size it
			// already had.
			if (Device.Idiom == TargetIdiom.Phone)
				label.FontSize = phoneSize;
			else if (Device.Idiom == TargetIdiom.Tablet)
				label.FontSize = tabletSize;
		}

		private static DataTemplate CreateGrade25CellTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
				// A headless layout is left out of the native view tree, which makes a grid with
				// many cells lighter to draw.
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
				// Index 24 is zero-based, so this binds the row's 25th grade item, matching the
				// "25" header.
				icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[24].Icon"));
				stack.Children.Add(icon);

				var value = new Label();
				value.SetBinding(Label.TextProperty, new Binding("GradeItems[24].Value"));
				// For example, a label on a phone gets 13 and a label on a tablet gets 15.
				ApplyIdiomFontSize(value, 13, 15);
				value.HorizontalTextAlignment = TextAlignment.End;
				value.VerticalTextAlignment = TextAlignment.Center;
				value.FontAttributes = FontAttributes.None;
				value.TextColor = GradeTextColor;
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			});
		}

		private static DataTemplate CreateGrade25HeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var header = new Label
				{
					Text = "25",
					Padding = new Thickness(14, 0, 0, 0)
				};
				ApplyIdiomFontSize(header, 14, 16);
				header.BackgroundColor = Color.White;
				header.HorizontalTextAlignment = TextAlignment.Center;
				header.VerticalTextAlignment = TextAlignment.Center;
				header.FontAttributes = FontAttributes.Bold;
				header.TextColor = GradeTextColor;
				return header;
			});
		}
	}
}
