/*
 * Builds the cell and header templates for the price-grid column headed "22". Each cell shows an
 * icon and a right-aligned value side by side, both bound to the row's GradeItems entry at index
 * 21. The header is a bold label on white. Font sizes come from IdiomFontSize and the text colour
 * from GradeTextColor.
 */
namespace Lornefen
{
    using Xamarin.Forms;

    public partial class PriceGridPage : ContentPage
    {
        private DataTemplate CreateGrade22CellTemplate()
        {
            // The factory lambda runs once for each cell created, so every cell gets its own
            // controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Marking the grid and stack headless lets Xamarin.Forms omit their native views,
                // which thins each cell's visual tree.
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
                // The index is zero-based, so entry 21 is the twenty-second grade, matching the
                // "22" header.
                icon.SetBinding(Image.SourceProperty, "GradeItems[21].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[21].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGrade22HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "22",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = IdiomFontSize(14, 16),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GradeTextColor
                };
                return header;
            });
        }
    }
}
