/*
 * Builds, in code, the cell and header views for one grade column of a price grid. The cell puts a
 * 14-unit icon and a right-aligned value label side by side, both bound to the 66th entry of the
 * row's GradeItems. The header shows the column title. Both use GradeTextColor and take their font
 * size from SetGradeFontSize.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage
    {
        private static object LoadGrade66CellTemplate()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0, 1, 2, 1)
            };
            // Headless layouts are flattened out of the native view tree, so this grid cannot
            // carry its own background or gestures.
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
            // Index 65 is the 66th entry of a zero-based list, which matches the header text "66".
            icon.SetBinding(Image.SourceProperty, "GradeItems[65].Icon");
            stack.Children.Add(icon);

            var value = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.None,
                TextColor = GradeTextColor
            };
            value.SetBinding(Label.TextProperty, "GradeItems[65].Value");
            SetGradeFontSize(value, 13, 15);
            stack.Children.Add(value);

            grid.Children.Add(stack);
            return grid;
        }

        private static object LoadGrade66HeaderTemplate()
        {
            var header = new Label
            {
                Text = "66",
                Padding = new Thickness(14, 0, 0, 0),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            };
            SetGradeFontSize(header, 14, 16);
            return header;
        }

        private static void SetGradeFontSize(Label label, double phone, double tablet)
        {
            // Only Phone and Tablet set a size. On other idioms, such as desktop or TV, the label
            // keeps the FontSize it already has.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                label.FontSize = phone;
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                label.FontSize = tablet;
            }
        }
    }
}
