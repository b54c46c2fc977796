/*
 * Builds price-grid cell and header views in code rather than XAML, sizing fonts by device idiom
 * through one shared helper. The grade-ten cell right-aligns an icon and a value, both bound to
 * the eleventh entry of GradeItems on its binding context. The grade-eleven header is a fixed bold
 * "11" label on a white background.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// Picks a font size by device type. For example, FontSizeForIdiom(13d, 15d) yields 13 on a
        /// phone and 15 on a tablet.
        /// </summary>
        private static double FontSizeForIdiom(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    // Every other idiom, such as desktop or TV, falls back to the Label font-size
                    // property's default value, which is stored as object and so needs the cast.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

        private sealed partial class GradeTenCellTemplate
        {
            /// <summary>
            /// Each call builds a new view tree. The bindings resolve against whatever binding
            /// context the cell receives, so that context must expose an indexable GradeItems.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    Padding = new Thickness(0d, 1d, 2d, 1d)
                };
                // A headless layout only arranges its children and creates no native view of its
                // own.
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
                    WidthRequest = 14d,
                    HeightRequest = 14d,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[10].Icon"));
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = FontSizeForIdiom(13d, 15d),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                value.SetBinding(Label.TextProperty, new Binding("GradeItems[10].Value"));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            }
        }

        private sealed class GradeElevenHeaderTemplate
        {
            internal object[] parentValues;
            internal PriceGridPage root;
            public GradeElevenHeaderTemplate()
            {}
            /// <summary>
            /// The header text is a literal rather than a binding, so it stays the same whatever
            /// the data.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var header = new Label
                {
                    Text = "11",
                    Padding = new Thickness(14d, 0d, 0d, 0d),
                    FontSize = FontSizeForIdiom(14d, 16d),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GridTextColor
                };
                return header;
            }
        }

        private sealed partial class GradeColumnTemplate
        {
            internal object[] parentValues;
            internal PriceGridPage root;
            public GradeColumnTemplate()
            {}
        }
    }
}
