/*
 * Builds the two column templates for grade 60 of the price grid: a cell that shows the row's 60th
 * grade entry as an icon followed by a right-aligned value, and a bold "60" header.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade60CellTemplate()
        {
            // The factory lambda runs once for each view the template creates, so every cell gets
            // its own icon, label, stack and grid.
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Index 59 is zero-based, so it is the 60th item and matches the "60" header; the
                // path is resolved against each row's BindingContext.
                icon.SetBinding(Image.SourceProperty, "GradeItems[59].Icon");

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                value.SetBinding(Label.TextProperty, "GradeItems[59].Value");

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                // Headless layouts only position their children and get no native view, so
                // properties such as a background colour set on them would not show.
                CompressedLayout.SetIsHeadless(stack, true);
                stack.Children.Add(icon);
                stack.Children.Add(value);

                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);
                grid.Children.Add(stack);

                return grid;
            });
        }

        private static DataTemplate CreateGrade60HeaderTemplate()
        {
            // The header carries no binding, so its text stays fixed at "60".
            return new DataTemplate(() => new Label
            {
                Text = "60",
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
