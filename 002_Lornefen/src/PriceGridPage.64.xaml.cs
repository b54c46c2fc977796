/*
 * Builds two Xamarin.Forms data templates for one grade column of the price grid: a cell that
 * shows an icon and a value bound to the row's GradeItems[62], and a bold white header labelled
 * "63". Both templates share the same text colour and give tablets a font size two points larger.
 */
using DataAccess.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade63CellTemplate()
        {
            // The factory lambda runs once for each view the template creates, so every cell gets
            // its own grid, stack, image and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are flattened out of the native view tree, which works here
                // because the grid and stack only position their children and draw nothing
                // themselves.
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
                // GradeItems is indexed from zero, so index 62 is the 63rd entry, the one the
                // header labels "63".
                icon.SetBinding(Image.SourceProperty, "GradeItems[62].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 15 : 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[62].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade63HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "63",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = Device.Idiom == TargetIdiom.Tablet ? 16 : 14,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromRgb(41, 28, 100)
            });
        }
    }
}
