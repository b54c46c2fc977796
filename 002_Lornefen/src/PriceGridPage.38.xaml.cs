/*
 * Builds two column views in code rather than XAML: a data cell whose icon and text bind to
 * GradeItems[36], and a bold header label reading "37". Both are static factories sharing the
 * page's GradeTextColor.
 */
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen {
	public partial class PriceGridPage: ContentPage {
		private static View LoadGrade36CellTemplate() {
			var grid = new Grid {
				RowSpacing = 0,
				Padding = new Thickness(0, 1, 2, 1)
			};
			// Headless layouts are flattened by compressed layout, so only the icon and label
			// produce native views.
			CompressedLayout.SetIsHeadless(grid, true);

			var stack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(stack, 0);
			CompressedLayout.SetIsHeadless(stack, true);

			var icon = new Image {
				WidthRequest = 14,
				HeightRequest = 14,
				Margin = new Thickness(0, 0, 0, 0)
			};
			// The index 36 is fixed in the path and resolves against whatever BindingContext the
			// cell receives.
			icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[36].Icon"));
			stack.Children.Add(icon);

			var value = new Label {
				FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.None,
				TextColor = GradeTextColor
			};
			value.SetBinding(Label.TextProperty, new Binding("GradeItems[36].Value"));
			stack.Children.Add(value);

			grid.Children.Add(stack);
			return grid;
		}

		private static View LoadGrade37HeaderTemplate() {
			return new Label {
				Text = "37",
				Padding = new Thickness(14, 0, 0, 0),
				FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = GradeTextColor
			};
		}
	}
}
