/*
 * Builds two static Xamarin.Forms data templates for the price grid: one for a data cell that
 * binds an icon and a value to the row's grade entry at index 32, and one for a bold header label.
 * The factory in each template runs on every inflation, so each cell gets its own views.
 */
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
// Easy explainer comment:
// Xaml code is called PriceGridPage.xaml
// This part here is the c# part of the code

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        // Cell of the grade column at index 32: status icon followed by the price.
        private static DataTemplate CreateGradeCell32Template()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is left out of the native view tree, which saves a renderer
                // for each cell.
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
                // The path is built with nameof, so renaming PriceForSeries.GradeItems or
                // GradeItem.Icon keeps it in step; only the index 32 is a fixed literal that must
                // be changed by hand.
                icon.SetBinding(Image.SourceProperty, nameof(PriceForSeries.GradeItems) + "[32]." + nameof(GradeItem.Icon));
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                // This uses the same indexed path as the icon, so both views always read the same
                // GradeItem.
                value.SetBinding(Label.TextProperty, nameof(PriceForSeries.GradeItems) + "[32]." + nameof(GradeItem.Value));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Header cell showing "33".
        private static DataTemplate CreateGradeHeader3Template()
        {
            // The left padding of 14 equals the 14-unit icon width used in the data cell.
            return new DataTemplate(() => new Label
            {
                Text = "33",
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
