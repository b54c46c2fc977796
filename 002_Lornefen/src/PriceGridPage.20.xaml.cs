/*
 * Builds the cell and header views for grade column 19 of the price grid in code. The cell shows a
 * small icon and a right-aligned value, both bound to the 19th entry of GradeItems. The header is
 * a bold "19" label. Both views use the shared GradeTextColor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static object CreateGrade19CellTemplate()
        {
            var cellGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0, 1, 2, 1)
            };
            // A headless layout has no native view of its own, which flattens the rendered
            // hierarchy. This relies on the grid having no background, gestures or other visual
            // properties.
            CompressedLayout.SetIsHeadless(cellGrid, true);

            var valueStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(valueStack, 0);
            CompressedLayout.SetIsHeadless(valueStack, true);

            var gradeIcon = new Image
            {
                WidthRequest = 14,
                HeightRequest = 14,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The zero-based index 18 selects the 19th grade item, matching the header text "19".
            gradeIcon.SetBinding(Image.SourceProperty, "GradeItems[18].Icon");
            valueStack.Children.Add(gradeIcon);

            var gradeValue = new Label
            {
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.None,
                TextColor = GradeTextColor
            };
            gradeValue.SetBinding(Label.TextProperty, "GradeItems[18].Value");
            valueStack.Children.Add(gradeValue);

            cellGrid.Children.Add(valueStack);
            return cellGrid;
        }

        private static object CreateGrade19HeaderTemplate()
        {
            // The left padding of 14 shifts the centred header text to the right.
            return new Label
            {
                Text = "19",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            };
        }
    }
}
