/*
 * Builds the two templates for one column of the price grid: a cell showing an icon and a value,
 * and a bold header reading "52". The cell's bindings read item 51 of each row's GradeItems, so
 * the header text and that index must be changed together.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade52CellTemplate()
        {
            // The factory runs once for each cell the grid creates, so every row gets its own
            // views, bound to that row's binding context.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout gets no native view of its own, so it cannot carry a
                // background colour or gestures.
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
                icon.SetBinding(Image.SourceProperty, "GradeItems[51].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[51].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade52HeaderTemplate()
        {
            // The text is fixed rather than bound, so it does not follow the indexer used in the
            // cell template.
            return new DataTemplate(() => new Label
            {
                Text = "52",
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
