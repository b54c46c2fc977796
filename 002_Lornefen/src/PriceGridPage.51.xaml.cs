/*
 * Supplies the two templates for the grade-50 column of the page's price grid: a header reading
 * "50" and a cell that shows an icon and a value side by side. The cell template binds to the
 * row's GradeItems list at index 49, which is the 50th grade and matches the header text. Both use
 * the shared GradeTextColor.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade50CellTemplate()
        {
            // The factory lambda runs once for each cell created, so every cell gets its own view
            // tree and bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout adds no native view of its own, which flattens the view
                // hierarchy in repeated cells.
                CompressedLayout.SetIsHeadless(grid, true);

                // EndAndExpand pushes the icon and value to the right edge of the cell.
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
                // Index 49 is zero-based, so it is the 50th item of GradeItems.
                icon.SetBinding(Image.SourceProperty, "GradeItems[49].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[49].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade50HeaderTemplate()
        {
            // Unlike the cell, the header has fixed text and no binding.
            return new DataTemplate(() => new Label
            {
                Text = "50",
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
