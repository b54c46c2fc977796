/*
 * Builds the cell and header templates for the grade-67 column of the price grid. The cell shows
 * an icon and a value taken from the row's GradeItems[66], right-aligned, and the header is a bold
 * "67" label. Both factories return DataTemplates whose lambdas run once for each realized item,
 * so every row and header gets its own view instances.
 */
using DataAccess.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade67CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is left out of the native view tree to cut rendering cost, so
                // this grid cannot show a background of its own.
                CompressedLayout.SetIsHeadless(grid, true);

                // EndAndExpand pushes the icon-and-value pair to the cell's right edge, with the
                // icon placed before the value.
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The grid has no row definitions, so row 0 is its single implicit row.
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Index 66 is zero-based, so it picks the 67th entry of GradeItems, which matches
                // the "67" header.
                icon.SetBinding(Image.SourceProperty, "GradeItems[66].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[66].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade67HeaderTemplate()
        {
            // The header binds nothing, so its text is the same for every column instance.
            return new DataTemplate(() => new Label
            {
                Text = "67",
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
