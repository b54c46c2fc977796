/*
 * Builds the cell and header templates for one SfDataGrid column that shows the grade item at
 * index 43 of each row's GradeItems collection. The cell template lays out an icon and a
 * right-aligned value side by side, both bound to that one item. The header template shows a bold
 * "44" label. Both take their text colour from the page's GridTextColor.
 */
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using System.Windows.Input;
using Newtonsoft.Json;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Helpers;
using Syncfusion.SfChart.XForms;
using Newtonsoft.Json.Linq;
using AutoMapper;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private DataTemplate CreateGrade44CellTemplate()
        {
            // The factory runs once for each cell the grid creates, so each cell gets its own
            // views and binds against its own row object.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Layout compression leaves this grid out of the native view tree, so each cell
                // has one fewer native view.
                CompressedLayout.SetIsHeadless(grid, true);

                // EndAndExpand pushes the icon and value together to the right edge of the cell.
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
                // The index is zero-based, so 43 reads the 44th grade item, which matches the
                // header text "44".
                icon.SetBinding(Image.SourceProperty, "GradeItems[43].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                // This uses the same item index as the icon binding, so the value and icon always
                // come from the same grade entry.
                value.SetBinding(Label.TextProperty, "GradeItems[43].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGrade44HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                return new Label
                {
                    Text = "44",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GridTextColor
                };
            });
        }
    }
}
