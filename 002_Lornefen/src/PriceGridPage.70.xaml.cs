/*
 * Builds two Xamarin.Forms DataTemplates for the price grid: a cell that shows the icon and value
 * of entry 69 in the bound item's GradeItems, and a bold header label reading "70". Both share
 * GradeTextColor from the rest of the partial class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade69CellTemplate()
        {
            // Each time the template is instantiated, this factory builds a fresh grid, stack,
            // icon and label, so no view is shared between cells.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    Padding = new Thickness(0d, 1d, 2d, 1d)
                };
                // Headless layouts are flattened out of the native view tree, which means the grid
                // and stack cannot draw their own backgrounds.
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
                // The path resolves against the cell's BindingContext, using the indexer with key
                // 69.
                icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[69].Icon"));
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13d, Tablet = 15d },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, new Binding("GradeItems[69].Value"));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade70HeaderTemplate()
        {
            // The header is a static label with no bindings, and its 14-unit left padding offsets
            // the text.
            return new DataTemplate(() => new Label
            {
                Text = "70",
                Padding = new Thickness(14d, 0d, 0d, 0d),
                FontSize = new OnIdiom<double> { Phone = 14d, Tablet = 16d },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }
    }
}
