/*
 * Builds the two view templates for the ninth grade column of the price grid: a cell that binds
 * the icon and value of one grade item, and a bold header labelled "9". Both size their text by
 * device idiom through IdiomFontSize and take their colour from the shared GradeTextColor member.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DataAccess.Models;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// Picks the phone size on phones and the tablet size on tablets. Any other idiom falls
        /// back to Label's default font size, so IdiomFontSize(13, 15) gives 13 on a phone and 15
        /// on a tablet.
        /// </summary>
        static double IdiomFontSize(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    // DefaultValue is typed as object, so it needs the cast to double.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

        // Cell showing the icon and value of the ninth grade item of a PriceForSeries.
        static DataTemplate CreateGradeNineCellTemplate()
        {
            // The factory runs once for each cell created, so every cell gets its own grid, stack,
            // image and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1),
                };
                // A headless layout arranges its children without adding a native view of its own,
                // which flattens the view tree.
                CompressedLayout.SetIsHeadless(grid, true);

                // EndAndExpand pushes the icon and value to the right edge of the cell.
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0),
                };
                // Index 8 is the ninth item because the list is zero-based. The path is resolved
                // against each cell's binding context.
                icon.SetBinding(Image.SourceProperty, "GradeItems[8].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor,
                };
                // This uses the same index as the icon, so the text and the icon always come from
                // the same grade item.
                value.SetBinding(Label.TextProperty, "GradeItems[8].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Column header for the ninth grade.
        static DataTemplate CreateGradeNineHeaderTemplate()
        {
            // The header text is one point larger than the cell text on both phone and tablet.
            return new DataTemplate(() => new Label
            {
                Text = "9",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor,
            });
        }
    }
}
