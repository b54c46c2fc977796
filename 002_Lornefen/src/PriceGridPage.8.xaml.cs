/*
 * Builds the display for a price-grid column labelled "7": one template lays out each data cell
 * and another lays out the column header. The cell shows an icon and a value read from each row's
 * seventh grade item. Both templates take their text color from one shared field, so header and
 * cells match.
 */
using DataAccess.Models;
using Plugin.StoreReview;
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// One color shared by header and cell text, so changing it here recolors both.
        /// </summary>
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        private DataTemplate CreateGradeSevenCellTemplate()
        {
            // The factory runs once for each cell the grid creates, so every cell gets its own
            // grid, stack, icon and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are flattened out of the native view tree to cut view count.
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
                // Index 6 is zero-based, so this reads the seventh grade item, which matches the
                // "7" header; the value label below binds to the same item.
                icon.SetBinding(Image.SourceProperty, "GradeItems[6].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[6].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGradeSevenHeaderTemplate()
        {
            // The 14-unit left padding shifts the centered header text to the right of the
            // column's middle.
            return new DataTemplate(() => new Label
            {
                Text = "7",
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
