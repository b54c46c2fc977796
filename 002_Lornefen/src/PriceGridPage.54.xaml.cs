/*
 * Builds the cell and header templates for one grade column of the price grid, kept as static
 * factories on a partial page class. The cell template lays out an icon followed by a value label,
 * both bound to element 52 of the row's GradeItems. The header template is a bold label with the
 * fixed text "53". Font size and text color come from the page's IdiomFontSize and GradeTextColor
 * members.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using DataAccess.Models;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;
using System.ComponentModel;
using Xamarin.Forms.Shapes;
using Syncfusion.Licensing;
using Lornefen.Models;
using Plugin.StoreReview;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade53CellTemplate()
        {
            // The lambda runs each time the grid creates a cell, so every cell gets its own views
            // and its own bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts get no native renderer, which flattens the view tree; they then
                // cannot show a background or take gestures.
                CompressedLayout.SetIsHeadless(grid, true);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The grid has no row definitions, so row 0 is its only row.
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The path is resolved against the row object that the data grid sets as the
                // cell's BindingContext.
                icon.SetBinding(Image.SourceProperty, "GradeItems[52].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[52].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade53HeaderTemplate()
        {
            // A fresh header label is created each time the template is used.
            return new DataTemplate(() => new Label
            {
                Text = "53",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }
    }
}
