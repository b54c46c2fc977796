/*
 * Supplies the cell and header templates for one price-grid column, the one showing grade 28. The
 * cell template binds an icon and a value from the row's GradeItems entry at index 27. The header
 * template shows the label "28" above that column.
 */
using System;
using Xamarin.Forms;
using FreshMvvm;
using DataAccess.Models;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Exception = System.Exception;
using DataAccess;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// Each call of the factory builds a new cell view tree, so every realised row gets its own
        /// grid, icon and label. Both bindings resolve against that row's data item.
        /// </summary>
        private DataTemplate CreateGrade28CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cellGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is left out of the native view tree, which cuts the view count
                // per cell. The price is that it can't carry its own background or gestures.
                CompressedLayout.SetIsHeadless(cellGrid, true);

                var cellStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(cellStack, 0);
                CompressedLayout.SetIsHeadless(cellStack, true);

                var gradeIcon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // GradeItems is indexed from zero, so index 27 is the 28th entry. This matches the
                // header text "28".
                gradeIcon.SetBinding(Image.SourceProperty, "GradeItems[27].Icon");
                cellStack.Children.Add(gradeIcon);

                var gradeValue = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#291C64")
                };
                // The value is bound from the same entry as the icon, so the two always describe
                // one grade.
                gradeValue.SetBinding(Label.TextProperty, "GradeItems[27].Value");
                cellStack.Children.Add(gradeValue);

                cellGrid.Children.Add(cellStack);
                return cellGrid;
            });
        }

        private DataTemplate CreateGrade28HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The left padding of 14 equals the width of the cell's icon. The header font is
                // one point larger than the cell font on both phone and tablet.
                return new Label
                {
                    Text = "28",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#291C64")
                };
            });
        }
    }
}
