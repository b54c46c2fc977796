/*
 * Builds Xamarin.Forms data templates for one grade column of the price grid: a data cell and a
 * header cell. The data cell shows an icon and a value side by side. Both take their data from the
 * bound item's GradeItems entry at index 37, so every row reads the same slot. The header is a
 * fixed bold label that needs no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        // Icon and value cell for grade column 37
        private static DataTemplate CreateGradeIconValueCellTemplate()
        {
            // The factory lambda runs for each cell the grid creates, so every cell gets its own
            // grid, stack, image and label rather than sharing views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts get no native view of their own, which lightens rendering; this
                // holds only while the grid and stack set no background or gestures.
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
                icon.SetBinding(Image.SourceProperty, "GradeItems[37].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                // Resolved against the row's binding context, so it updates when that item's
                // GradeItems[37].Value raises a change.
                value.SetBinding(Label.TextProperty, "GradeItems[37].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Header cell for grade column 38
        private static DataTemplate CreateGrade38HeaderTemplate()
        {
            // The 14-unit left padding shifts the centred "38" right of the cell's true centre.
            return new DataTemplate(() => new Label
            {
                Text = "38",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#291C64")
            });
        }
    }
}
