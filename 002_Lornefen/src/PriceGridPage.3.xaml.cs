/*
 * Builds, in code, the column header and cell DataTemplates for the grade columns of a price grid.
 * Header labels come from one shared factory, and cells stack a bound icon and value. Font sizes
 * are chosen by device idiom.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataAccess.Models;
using Lornefen.Converters;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using System.Windows.Input;
using Plugin.StoreReview;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage
	{
		private static void SetIdiomFontSize(Label label, double phoneSize, double tabletSize)
		{
			// Any idiom other than phone or tablet falls through both branches, so the label keeps
			// its default font size.
			if (Device.Idiom == TargetIdiom.Phone)
				label.FontSize = phoneSize;
			else if (Device.Idiom == TargetIdiom.Tablet)
				label.FontSize = tabletSize;
		}

		private static Label CreateGradeHeaderLabel(string text)
		{
			var label = new Label
			{
				Text = text,
				Padding = new Thickness(14, 0, 0, 0),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = GridTextColor
			};
			SetIdiomFontSize(label, 14, 16);
			return label;
		}

		private DataTemplate CreateGradeOneHeaderTemplate()
		{
			// The DataTemplate runs this factory each time a header is created, so every header
			// gets its own new Label.
			return new DataTemplate(() => CreateGradeHeaderLabel("1"));
		}

		private DataTemplate CreateGradeOneCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					Padding = new Thickness(0, 1, 2, 1)
				};
				// Marking the grid headless lets Xamarin.Forms skip a native view for this layout,
				// which keeps the cell's view tree flatter.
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
				// Both bindings index GradeItems at 1, so the column headed "1" shows the row's
				// second grade item.
				icon.SetBinding(Image.SourceProperty, "GradeItems[1].Icon");
				stack.Children.Add(icon);

				var value = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontAttributes = FontAttributes.None,
					TextColor = GridTextColor
				};
				value.SetBinding(Label.TextProperty, "GradeItems[1].Value");
				SetIdiomFontSize(value, 13, 15);
				stack.Children.Add(value);

				grid.Children.Add(stack);
				return grid;
			});
		}

		private DataTemplate CreateGradeTwoHeaderTemplate()
		{
			return new DataTemplate(() => CreateGradeHeaderLabel("2"));
		}
    }
}
