using Xamarin.Forms;
using DataAccess.Models;
using Newtonsoft.Json;
using FreshMvvm;
using Xamarin.CommunityToolkit.Extensions;
using Syncfusion.Pdf;
using System.Text.Json;
using Syncfusion.Pdf.Grid;
using Xamarin.Forms.PlatformConfiguration;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.SfDataGrid.XForms;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage, IPANavigationBarUser
	{
		#region Service Methods
        #endregion

		private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

		/// <summary>
		/// Builds a fresh grid per cell through the DataTemplate factory, with the icon to the left
		/// of its value and the pair pushed to the right edge.
		/// </summary>
		private DataTemplate CreateGrade45CellTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
				// Headless layouts add no native view of their own, which keeps per-cell view
				// count down while the grid scrolls.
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
				// Column 45 binds to index 44, so GradeItems is zero-based with grade n at index n
				// - 1. Reordering or shortening the list shifts or empties this cell.
				icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[44].Icon"));
				stack.Children.Add(icon);

				var value = new Label
				{
					FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = GradeTextColor
				};
				value.SetBinding(Label.TextProperty, new Binding("GradeItems[44].Value"));
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			});
		}

		private DataTemplate CreateGrade45HeaderTemplate()
		{
			return new DataTemplate(() => new Label
			{
				Text = "45",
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
