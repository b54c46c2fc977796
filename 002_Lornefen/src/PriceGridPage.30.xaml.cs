/*
 * Builds the cell and header templates for the grade 29 column of the price grid. Each cell shows
 * an icon and a price label side by side, right-aligned, and both are bound to the same entry of
 * the row's GradeItems.
 */
using AutoMapper;
using DataAccess.Models;
using FreshMvvm;
using Plugin.StoreReview;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        // Cell of the grade 29 column: change icon followed by the price.
        private static DataTemplate CreateGrade29CellTemplate()
        {
            // The factory runs each time a view is needed, so every cell gets its own grid, stack,
            // icon and label rather than sharing instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts get no native view of their own, which lightens every cell;
                // this holds only while the layout sets no background or other visual property.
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
                // Index 28 is zero-based, so this reads the 29th GradeItems entry of the row's
                // binding context.
                icon.SetBinding(Image.SourceProperty, "GradeItems[28].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                // Uses the same index as the icon binding; changing one without the other would
                // pair an icon with another grade's price.
                value.SetBinding(Label.TextProperty, "GradeItems[28].Value");
                ApplyIdiomFontSize(value, 13, 15);
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Header of the grade 29 column.
        private static DataTemplate CreateGrade29HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The literal "29" must stay in step with index 28 in the cell template.
                var header = new Label
                {
                    Text = "29",
                    Padding = new Thickness(14, 0, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GradeTextColor
                };
                ApplyIdiomFontSize(header, 14, 16);
                return header;
            });
        }
    }
}
