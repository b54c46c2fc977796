/*
 * Builds the two templates for the grade-58 column of the price grid: a bold header label reading
 * 58, and a cell showing an icon beside a right-aligned value. Both cell views bind to the row
 * item's GradeItems entry at index 57. Each template's factory lambda creates new views every time
 * it runs.
 */
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        static DataTemplate CreateGrade58CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are dropped from the native view tree, which cuts nesting per
                // cell, but a headless view cannot carry its own background or gestures.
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
                // The index is zero-based, so column 58 reads the 58th grade item; with fewer
                // entries, the binding finds no value.
                icon.SetBinding(Image.SourceProperty, "GradeItems[57].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[57].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        static DataTemplate CreateGrade58HeaderTemplate()
        {
            // The left padding of 14 equals the width of the cell icon.
            return new DataTemplate(() => new Label
            {
                Text = "58",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GridTextColor
            });
        }
    }
}
