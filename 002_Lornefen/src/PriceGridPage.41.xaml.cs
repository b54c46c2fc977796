/*
 * Builds two Xamarin.Forms data templates in code for a price grid page. The cell template shows
 * an icon and a right-aligned value read from element 39 of a GradeItems collection on the binding
 * context. The header template shows a fixed bold label. Each template creates new views every
 * time the framework instantiates it.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            var dataTemplate = new Xamarin.Forms.DataTemplate(() =>
            {
                var grid = new Grid()
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1),
                };
                // Headless compression lets the grid skip its own native view, since it sets no
                // background or gestures that would need one.
                CompressedLayout.SetIsHeadless(grid, true);

                var image = new Image()
                {
                    WidthRequest =  14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0),
                };
                // Icon and Value are resolved through the indexer path, so each instance follows
                // whatever item sits at index 39 of its context's GradeItems.
                image.SetBinding(Image.SourceProperty, "GradeItems[39].Icon");

                var label = new Label()
                {
                    FontSize = Device.Idiom == TargetIdiom.Phone ? 13 : 15,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100),
                };
                label.SetBinding(Label.TextProperty, "GradeItems[39].Value");

                var stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Children =
                    {
                        image,
                        label,
                    },
                };
                Grid.SetRow(stackLayout, 0);
                CompressedLayout.SetIsHeadless(stackLayout, true);
                
                grid.Children.Add(stackLayout);

                return grid;
            });
            return dataTemplate;
        }
        
        
        /// <summary>
        /// The header label's text is a literal, with a white background and 14 units of left
        /// padding, and it binds to no data.
        /// </summary>
        private DataTemplate LoadRodComHeaderTemplate()
        {
            var dataTemplate = new Xamarin.Forms.DataTemplate(() =>
            {
                var label = new Label()
                {
                    Text = "40",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = Device.Idiom == TargetIdiom.Phone ? 14 : 16,
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100),
                };
                return label;
            });
            return dataTemplate;
        }
    }
}
