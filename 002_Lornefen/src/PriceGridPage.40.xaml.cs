/*
 * Builds the templates for one grade column of the price grid: a cell showing an icon and a value
 * bound to the 39th entry of each row's GradeItems, and a bold header labelled "39". Each
 * template's lambda builds a new view tree every time the template is instantiated.
 */
using System.Windows.Input;
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade39CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The index is zero-based, so 38 selects the 39th grade item, which matches the
                // header text "39"; the path resolves against the cell's BindingContext.
                icon.SetBinding(Image.SourceProperty, "GradeItems[38].Icon");

                var value = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[38].Value");
                ApplyIdiomFontSize(value, 13, 15);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                // Headless layouts skip their own native view; neither this stack nor the grid
                // sets a background or gesture that would need one.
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

        private static DataTemplate CreateGrade39HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "39",
                    Padding = new Thickness(14, 0, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GradeTextColor
                };
                ApplyIdiomFontSize(header, 14, 16);
                return header;
            });
        }
    }
}
