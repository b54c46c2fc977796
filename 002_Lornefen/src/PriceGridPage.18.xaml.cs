/*
 * Builds the cell and header templates for a grid column that shows entry 16 of each row's
 * GradeItems collection. The cell template lays out an icon and a value label side by side, and
 * both bind to that entry's Icon and Value. The header template is a fixed bold label reading
 * "17", which is the 1-based position of the zero-based index 16.
 */
using AutoMapper;
using DataAccess;
using DataAccess.Models;
using Lornefen.Controls;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private DataTemplate CreateGradeItem16CellTemplate()
        {
            // The factory delegate runs once per realised cell, so each cell gets its own view
            // tree, and its bindings resolve against that row's data object.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are flattened out of the native view hierarchy, which cuts the
                // number of views per cell, so this grid must not rely on visual properties of its
                // own.
                CompressedLayout.SetIsHeadless(grid, true);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The grid declares no row definitions, so row 0 is its single implicit row.
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                icon.SetBinding(Image.SourceProperty, "GradeItems[16].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                value.SetBinding(Label.TextProperty, "GradeItems[16].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGradeItem16HeaderTemplate()
        {
            // Unlike the cell template, this has no bindings, so the header text stays "17"
            // whatever the row data holds.
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "17",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#291C64")
                };
                return header;
            });
        }
    }
}
