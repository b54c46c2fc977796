/*
 * Builds two Xamarin.Forms data templates for the price grid page. One shows an icon and a value
 * read from index 29 of the bound item's GradeItems. The other is a bold label with fixed text.
 * Both factories only return DataTemplate objects. The views inside are created later, whenever
 * the control using the template asks for a new item, and they take that item as their binding
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataTemplate = Xamarin.Forms.DataTemplate;

namespace Lornefen
{
    #region
    #endregion
    public partial class PriceGridPage : ContentPage
    {
        #region header loader
        /// <summary>
        /// Returns a template for one price cell. The cell is a grid holding a horizontal row with
        /// a 14x14 icon followed by the price text.
        /// </summary>
        private DataTemplate LoadGrade29DataTemplate()
        {
            // The lambda runs once per instantiation, so every cell gets its own Grid,
            // StackLayout, Image and Label, and no view is shared between cells.
            return new DataTemplate(() =>
                                    {
                                        // The Thickness values are left 0, top 1, right 2, bottom
                                        // 1, which keeps the content 2 units away from the right
                                        // edge. Row spacing is zeroed.
                                        Grid grid = new Grid
                                                    {
                                                        RowSpacing = 0,
                                                        Padding = new Thickness(0,
                                                                                1,
                                                                                2,
                                                                                1)
                                                    };
                                        // A headless layout is left out of the native view
                                        // hierarchy, so it adds no extra native container of its
                                        // own.
                                        CompressedLayout.SetIsHeadless(grid, true);
                                        // EndAndExpand pushes the icon-and-price row to the right
                                        // end of the cell instead of stretching it across the
                                        // width.
                                        StackLayout priceGrid = new StackLayout
                                                                {
                                                                    Orientation = StackOrientation.Horizontal,
                                                                    HorizontalOptions = LayoutOptions.EndAndExpand
                                                                };
                                        // No RowDefinitions are declared on the grid, so row 0 is
                                        // its only row.
                                        Grid.SetRow(priceGrid, 0);
                                        CompressedLayout.SetIsHeadless(priceGrid, true);
                                        Image img = new Image
                                                    {
                                                        WidthRequest = 14,
                                                        HeightRequest = 14,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                        // Both bindings in this template use the same
                                        // GradeItems[29] element. They are resolved against
                                        // whatever binding context the instantiated cell receives,
                                        // not at construction.
                                        img.SetBinding(Image.SourceProperty, "GradeItems[29].Icon");
                                        // Phones get 13-point text and other idioms 15. The colour
                                        // has alpha 255, so it is fully opaque.
                                        Label lblPrice = new Label
                                                         {
                                                             FontSize = Device.Idiom == TargetIdiom.Phone ? 13 : 15,
                                                             HorizontalTextAlignment = TextAlignment.End,
                                                             VerticalTextAlignment = TextAlignment.Center,
                                                             FontAttributes = FontAttributes.None,
                                                             TextColor = Color.FromRgba(41,
                                                                                        28,
                                                                                        100,
                                                                                        255)
                                                         };
                                        lblPrice.SetBinding(Label.TextProperty, "GradeItems[29].Value");
                                        // Adding the image before the label puts the icon to the
                                        // left of the price in the horizontal stack.
                                        priceGrid.Children.Add(img);
                                        priceGrid.Children.Add(lblPrice);
                                        grid.Children.Add(priceGrid);
                                        return grid;
                                    });
        }
        /// <summary>
        /// Returns a template with no bindings, so every instantiated item shows the same text
        /// "30".
        /// </summary>
        private DataTemplate LoadDataTemplateMiddle()
        {
            return new DataTemplate(() =>
                                    {
                                        // The 14-unit left padding shifts the centred text to the
                                        // right. The font is one point larger than the price
                                        // label's on each idiom (14 vs 13, 16 vs 15), and it is
                                        // bold on a white background.
                                        Label seriesLabel = new Label
                                                            {
                                                                Text = "30",
                                                                Padding = new Thickness(14,
                                                                                        0,
                                                                                        0,
                                                                                        0),
                                                                BackgroundColor = Color.White,
                                                                FontSize = Device.Idiom == TargetIdiom.Phone ? 14 : 16,
                                                                HorizontalTextAlignment = TextAlignment.Center,
                                                                VerticalTextAlignment = TextAlignment.Center,
                                                                FontAttributes = FontAttributes.Bold,
                                                                TextColor = Color.FromRgba(41,
                                                                                           28,
                                                                                           100,
                                                                                           255)
                                                            };
                                        return seriesLabel;
                                    });
        }
        #endregion
    }
}
