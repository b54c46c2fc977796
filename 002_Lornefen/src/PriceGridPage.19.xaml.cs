/*
 * Builds the cell and header templates for the grid column headed "18". The cell template shows an
 * icon and a value bound to element 17 of the row item's GradeItems list, which is its 18th entry,
 * in a right-aligned horizontal row. The header template is a fixed bold label with the same text
 * colour as the cell values.
 */
using DataAccess.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade18CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts get no native view of their own, which keeps the view tree
                // smaller across many grid cells.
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
                // The path is resolved against each cell's binding context; a list with fewer than
                // 18 entries leaves the image empty rather than throwing.
                icon.SetBinding(Image.SourceProperty, "GradeItems[17].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                value.SetBinding(Label.TextProperty, "GradeItems[17].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade18HeaderTemplate()
        {
            // The 14-unit left padding shifts the centred header text to the right.
            return new DataTemplate(() => new Label
            {
                Text = "18",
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
