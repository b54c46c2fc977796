/*
 * Builds two DataTemplate factories for a price grid: one renders entry 14 of each row's
 * GradeItems as a right-aligned icon followed by its value, and one renders a fixed bold header
 * labelled "15". Both share the class's GradeTextColor and scale font size by device idiom.
 */
using Xamarin.Forms;

namespace Lornefen {
    public partial class PriceGridPage : global::Xamarin.Forms.ContentPage {

        private static DataTemplate CreateGradeItem14CellTemplate() {
            return new DataTemplate(() => {
                var grid = new Grid {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Marking the grid and stack headless removes their native views, since they only
                // position children, cutting the view count for every cell created.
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
                // The index in the path is zero-based, so this binds the fifteenth GradeItems
                // entry of the row's binding context.
                icon.SetBinding(Image.SourceProperty, "GradeItems[14].Icon");
                stack.Children.Add(icon);

                var value = new Label {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[14].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade15HeaderTemplate() {
            return new DataTemplate(() => new Label {
                Text = "15",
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
