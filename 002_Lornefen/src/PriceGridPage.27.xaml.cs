/*
 * Builds the cell and header templates for one grid column that shows the 26th grade entry of each
 * row. The cell template lays out an icon and a right-aligned value, both bound to the row's
 * GradeItems element at index 25, and the header template is a bold label reading "26". Both use
 * the page's shared IdiomFontSize helper and GridTextColor.
 */
using DataAccess.Models;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private DataTemplate CreateGrade26CellTemplate()
        {
            // The factory runs once for each cell the grid creates, so every cell gets its own
            // controls, and the bindings resolve against that row's data.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout gets no native view of its own, so properties like a
                // background color on this grid would not render.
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
                // Index 25 is zero-based, so this is the 26th item, which matches the "26" header
                // text.
                icon.SetBinding(Image.SourceProperty, "GradeItems[25].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[25].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGrade26HeaderTemplate()
        {
            // Keep this header text in step with the GradeItems index in the cell template.
            return new DataTemplate(() => new Label
            {
                Text = "26",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GridTextColor
            });
        }
    }
}
