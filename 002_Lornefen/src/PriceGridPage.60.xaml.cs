/*
 * Builds two data templates in code for one grade column of a price grid. The cell template lays
 * an icon and a value label side by side and binds both to the 59th entry of each row's
 * GradeItems. The header template shows the column title. Each is a static factory, so every
 * DataTemplate it returns creates new views per cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade59CellTemplate()
        {
            // The lambda runs once for each cell that is created, so every row gets its own grid,
            // stack, image and label instead of sharing instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    Padding = new Thickness(0d, 1d, 2d, 1d)
                };
                // Headless layouts are left out of the native view tree, so the grid and stack
                // must not depend on their own background or gesture handling.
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
                    WidthRequest = 14d,
                    HeightRequest = 14d,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                // The index is zero-based, so 58 reads the 59th GradeItems entry of the row's
                // binding context.
                icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[58].Icon"));
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13d, Tablet = 15d },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                // This uses the same index as the icon binding, so the icon and the value always
                // come from the same entry.
                value.SetBinding(Label.TextProperty, new Binding("GradeItems[58].Value"));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade59HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                return new Label
                {
                    Text = "59",
                    Padding = new Thickness(14d, 0d, 0d, 0d),
                    FontSize = new OnIdiom<double> { Phone = 14d, Tablet = 16d },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
            });
        }
    }
}
