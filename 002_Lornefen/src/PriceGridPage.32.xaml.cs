/*
 * Builds the cell and header templates for the grid column labelled "31": each cell shows an icon
 * and a value, both taken from element 30 of the row's GradeItems and placed side by side at the
 * cell's right edge.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataAccess.Models; 
using FreshMvvm;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Newtonsoft.Json;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		private static DataTemplate CreateGrade31CellTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
				// Marking the layout headless lets Xamarin.Forms skip creating a native view for
				// it, which cuts the number of views in every cell.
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
				// Index 30 is zero-based, so this is the 31st grade item, matching the header text
				// "31"; the value label below must use the same index.
				icon.SetBinding(Image.SourceProperty, "GradeItems[30].Icon");
				stack.Children.Add(icon);

				var value = new Label
				{
					FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = Color.FromRgb(41, 28, 100)
				};
				value.SetBinding(Label.TextProperty, "GradeItems[30].Value");
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			});
		}

		/// <summary>
		/// The header text "31" must stay in step with the GradeItems[30] bindings in the cell
		/// template.
		/// </summary>
		private static DataTemplate CreateGrade31HeaderTemplate()
		{
			return new DataTemplate(() => new Label
			{
				Text = "31",
				Padding = new Thickness(14, 0, 0, 0),
				FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromRgb(41, 28, 100)
			});
		}
	}
}
