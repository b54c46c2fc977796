/*
 * Builds, in code, the views for price grid cells: a cell pairs an icon and a value taken from one
 * entry of the bound item's GradeItems collection, and a header shows a fixed bold label in the
 * same text colour. Each LoadDataTemplate call builds a new view tree and returns it as object, so
 * no two cells share view instances.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private sealed partial class GradePriceCellTemplate
        {
            internal object LoadDataTemplate()
            {
                // Zero row spacing and one-unit vertical padding keep rows compact, and the
                // two-unit right padding stops the right-aligned price from touching the cell
                // edge.
                Grid dataTemplateGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is left out of the native view hierarchy, so fewer renderers
                // are created, but it cannot show its own background or take gestures.
                CompressedLayout.SetIsHeadless(dataTemplateGrid, true);

                // EndAndExpand pushes the icon and price pair to the right side of the cell.
                StackLayout priceEdit = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(priceEdit, 0);
                CompressedLayout.SetIsHeadless(priceEdit, true);

                // Grade icon
                Image logo = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The path is resolved against the cell's BindingContext, so the icon and the
                // price below both read the same GradeItems entry.
                logo.SetBinding(Image.SourceProperty, new Binding("GradeItems[63].Icon"));
                priceEdit.Children.Add(logo);

                // Price
                Label bidPrice = new Label();
                bidPrice.SetBinding(Label.TextProperty, new Binding("GradeItems[63].Value"));
                // OnIdiom gives 13 on phones and 15 on tablets.
                bidPrice.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 };
                bidPrice.HorizontalTextAlignment = TextAlignment.End;
                bidPrice.VerticalTextAlignment = TextAlignment.Center;
                bidPrice.FontAttributes = FontAttributes.None;
                bidPrice.TextColor = Color.FromRgb(41, 28, 100);
                priceEdit.Children.Add(bidPrice);

                dataTemplateGrid.Children.Add(priceEdit);

                return dataTemplateGrid;
            }
        }

        private sealed class GradeHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                // The left padding of 14 moves the centred text slightly right.
                Label header = new Label
                {
                    Text = "64",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };

                return header;
            }
        }

        private sealed partial class AdditionalTemplate
        {
            internal object[] parentValues;
            internal PriceGridPage root;
        }
    }
}
