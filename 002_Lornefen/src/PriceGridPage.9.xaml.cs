/*
 * Builds the two templates for the eighth grade column of the price grid: a header labelled "8"
 * and a cell showing an icon and a value taken from the bound row's GradeItems entry at index 7.
 * Both are static and share the class's GradeTextColor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen {
    
    
    /// <summary>
    ///PriceGridPage
    /// </summary>
    public partial class PriceGridPage : ContentPage {

        /// <summary>
        /// Each cell comes from this factory, so every row gets its own grid, stack layout, image
        /// and label.
        /// </summary>
        private static DataTemplate CreateGradeEightCellTemplate() {
            return new DataTemplate(() => {
                var grid = new Grid {
                    RowSpacing = 0D,
                    Padding = new Thickness(0D, 1D, 2D, 1D)
                };
                // Headless layouts are removed from the native view tree to make it shallower, so
                // no background or gestures may be set on them.
                CompressedLayout.SetIsHeadless(grid, true);

                // EndAndExpand pushes the icon and value to the cell's right edge, in line with
                // the label's end-aligned text.
                var stackLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stackLayout, 0);
                CompressedLayout.SetIsHeadless(stackLayout, true);

                var image = new Image {
                    WidthRequest = 14D,
                    HeightRequest = 14D,
                    Margin = new Thickness(0D, 0D, 0D, 0D)
                };
                // Index 7 is the eighth item, matching the header text "8".
                image.SetBinding(Image.SourceProperty, "GradeItems[7].Icon");
                stackLayout.Children.Add(image);

                // OnIdiom gives 13 on phones and 15 on tablets, one point below the header's
                // sizes.
                var label = new Label {
                    FontSize = new OnIdiom<double> { Phone = 13D, Tablet = 15D },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                label.SetBinding(Label.TextProperty, "GradeItems[7].Value");
                stackLayout.Children.Add(label);

                grid.Children.Add(stackLayout);
                return grid;
            });
        }

        private static DataTemplate CreateGradeEightHeaderTemplate() {
            return new DataTemplate(() => new Label {
                Text = "8",
                Padding = new Thickness(14D, 0D, 0D, 0D),
                FontSize = new OnIdiom<double> { Phone = 14D, Tablet = 16D },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }
    }
}
