/*
 * Builds the cell and header templates for one grade column of a data grid, whose header reads 41.
 * The cell template shows the icon and value of the row's GradeItems entry at index 40, which is
 * the 41st item of the zero-based list. Both templates colour their text with GradeTextColor and
 * size it through SetIdiomFontSize.
 */
using DataAccess.Models;
using Lornefen.Controls;
using Plugin.StoreReview;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Point = Xamarin.Forms.Point;
using Grid = Xamarin.Forms.Grid;
using Color = Xamarin.Forms.Color;
using FreshMvvm;
using Lornefen.Converters;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage

    {
        private static DataTemplate CreateGrade41CellTemplate()
        {
            // The factory lambda runs each time the template is inflated, so every cell gets its
            // own grid, image and label rather than sharing views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are left out of the native view tree, which cuts renderers per
                // cell but means this grid cannot draw its own background or take gestures.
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
                    Margin = new Thickness(0)
                };
                // The path resolves against each row's BindingContext and relies on GradeItems
                // holding at least 41 entries.
                icon.SetBinding(Image.SourceProperty, "GradeItems[40].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[40].Value");
                SetIdiomFontSize(value, 13, 15);
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade41HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "41",
                    Padding = new Thickness(14, 0, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GradeTextColor
                };
                // The header passes sizes one point larger than the cell's 13 and 15.
                SetIdiomFontSize(header, 14, 16);
                return header;
            });
        }
    }
}
