/*
 * Builds the view trees for grid column templates. GradeCellTemplate20 makes a cell that shows an
 * icon and a price, both read from entry 20 of the bound item's GradeItems. GradeHeaderTemplate21
 * makes a fixed header label reading "21". GradeCellTemplate21 declares only its fields here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace Lornefen {
	public partial class PriceGridPage : global::Xamarin.Forms.ContentPage {
		private sealed partial class GradeCellTemplate20 {
			internal object LoadDataTemplate() {
				// Thickness takes left, top, right, bottom, so the cell gets 1 unit above and
				// below and 2 on the right.
				global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid { RowSpacing = 0d, Padding = new global::Xamarin.Forms.Thickness(0d, 1d, 2d, 1d) };
				// A fresh name scope per generated cell keeps the names inside each copy apart
				// from the page and from each other.
				NameScope.SetNameScope(grid, new NameScope());
				// A headless layout has no native view of its own, which flattens the tree that
				// gets rendered.
				CompressedLayout.SetIsHeadless(grid, true);
				// EndAndExpand pushes the icon and price pair to the right edge of the cell.
				global::Xamarin.Forms.StackLayout stack = new global::Xamarin.Forms.StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
				global::Xamarin.Forms.Grid.SetRow(stack, 0);
				CompressedLayout.SetIsHeadless(stack, true);
				global::Xamarin.Forms.Image icon = new global::Xamarin.Forms.Image { WidthRequest = 14d, HeightRequest = 14d, Margin = new global::Xamarin.Forms.Thickness(0d, 0d, 0d, 0d) };
				// The path indexes the cell's binding context, so this column always reads
				// GradeItems entry 20.
				icon.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "GradeItems[20].Icon");
				((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)stack.Children).Add(icon);
				// OnIdiom picks the font size by device type: 13 on phones and 15 on tablets.
				global::Xamarin.Forms.Label priceLabel = new global::Xamarin.Forms.Label { FontSize = new OnIdiom<double> { Phone = 13d, Tablet = 15d }, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.None, TextColor = Color.FromHex("#291C64") };
				priceLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "GradeItems[20].Value");
				((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)stack.Children).Add(priceLabel);
				((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)grid.Children).Add(stack);
				return grid;
			}
		}
		private sealed class GradeHeaderTemplate21 {
			internal object[] parentValues;
			internal PriceGridPage root;
			public GradeHeaderTemplate21() {
			}
			internal object LoadDataTemplate() {
				// The header text is a literal, not a binding. The 14-unit left padding shifts the
				// centered text to the right.
				global::Xamarin.Forms.Label title = new global::Xamarin.Forms.Label { Text = "21", Padding = new global::Xamarin.Forms.Thickness(14d, 0d, 0d, 0d), FontSize = new OnIdiom<double> { Phone = 14d, Tablet = 16d }, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#291C64") };
				NameScope.SetNameScope(title, new NameScope());
				return title;
			}
		}
		private sealed partial class GradeCellTemplate21 {
			internal object[] parentValues;
			internal PriceGridPage root;
			public GradeCellTemplate21() {
			}
		}
	}
}
