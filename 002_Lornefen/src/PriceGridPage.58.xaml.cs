/*
 * Supplies the cell and header templates for one grade column of the price grid. The cell template
 * binds an icon and a value label to entry 56 of the row item's GradeItems. The two are laid out
 * side by side and right-aligned. The header template is a bold, centred label reading "57".
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        static DataTemplate GradeColumn57CellTemplate()
        {
            // The factory runs once for each realised cell, so every row gets its own grid, icon
            // and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is left out of the native view tree, flattening each cell.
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
                // GradeItems is indexed from zero, so position 56 sits under the header text "57".
                icon.SetBinding(Image.SourceProperty, "GradeItems[56].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                value.SetBinding(Label.TextProperty, "GradeItems[56].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        static DataTemplate GradeColumn57HeaderTemplate()
        {
            // No binding is set, so every row shows the same fixed header.
            return new DataTemplate(() => new Label
            {
                Text = "57",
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
