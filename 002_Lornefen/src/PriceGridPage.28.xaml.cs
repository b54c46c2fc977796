/*
 * Builds the cell and header templates for grade column 27 of the price grid. The cell template
 * shows an icon and a value taken from the row's GradeItems at index 26. The header template shows
 * the label "27". Both templates share the GradeTextColor text color.
 */
using DataAccess;
using DataAccess.Models;
using Lornefen.Models;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade27CellTemplate()
        {
            // The factory runs for each realized cell, so every cell gets its own Grid,
            // StackLayout, Image and Label, all bound to that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts add no native view of their own, which cuts view depth per
                // cell, but they can't show backgrounds or take gestures.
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
                // GradeItems is indexed from zero, so grade 27 reads entry 26. The Value binding
                // below must use the same index.
                icon.SetBinding(Image.SourceProperty, "GradeItems[26].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[26].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade27HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "27",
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
