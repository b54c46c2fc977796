/*
 * Builds the cell and header templates for a data grid column that shows grade 47 of each row. The
 * cell template lays an icon and a right-aligned value side by side, both bound to the same grade
 * entry of the row's GradeItems list. The header template is a bold label reading "47".
 */
using DataAccess.Models;
using Lornefen.Converters;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        #region CTOR
        #endregion

        #region Helpers
        /// <summary>
        /// Each time the grid realizes a cell, the factory builds a new view tree, and its bindings
        /// resolve against that row's data object.
        /// </summary>
        private static DataTemplate CreateGrade47CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout gets no native renderer of its own, so any visual property set
                // on this grid or the stack would not be drawn.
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
                // The index is zero-based, so 46 selects the 47th entry, matching the header text.
                icon.SetBinding(Image.SourceProperty, "GradeItems[46].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                value.SetBinding(Label.TextProperty, "GradeItems[46].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade47HeaderTemplate()
        {
            // The header template takes no data and always shows the same fixed label.
            return new DataTemplate(() => new Label
            {
                Text = "47",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#291C64")
            });
        }
        #endregion
    }
}
