using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lornefen.Models;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.TextInputLayout;


namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailMainPage : ContentPage
    {
        private DataTemplate CreateBluePlusTemplate()
        {
            // Same layout as the N cell but with a wider icon gap (4 versus 2).
            return CreateBlueValueTemplate("BluePIsVisible", "BlueIcon", "BlueP", 4);
        }

        private DataTemplate CreateBlueNgcHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "Blue (NGC)",
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                return header;
            });
        }

        private DataTemplate CreateBlueNTemplate()
        {
            return CreateBlueValueTemplate("BlueNIsVisible", "BlueNIcon", "BlueN", 2);
        }

        private DataTemplate CreateWhiteCellTemplate()
        {
            // A fresh Grid per cell so empty columns paint white instead of showing the grid's own
            // background.
            return new DataTemplate(() => new Grid { BackgroundColor = Color.White });
        }

        private DataTemplate CreateArrowTemplate()
        {
            // Fixed 9x10 image pushed to the right edge with 2 units of right padding, matching
            // the value cells' padding so the arrow lines up with them.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 2, 0)
                };
                layout.Children.Add(new Image
                {
                    Source = "right.png",
                    WidthRequest = 9,
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                });
                return layout;
            });
        }

        /// <summary>
        /// Builds a right-aligned cell for one marked value: an icon followed by the bound text,
        /// hidden as a whole when the visibility path is false. The three paths are resolved
        /// against each row's binding context, so they must match property names on the row item.
        /// </summary>
        private static DataTemplate CreateBlueValueTemplate(string visiblePath, string iconPath, string valuePath, double iconRightMargin)
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 2, 0),
                    WidthRequest = 125,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                // Binding visibility on the container hides both icon and text together, leaving
                // the cell blank rather than showing an icon with no value.
                layout.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, iconRightMargin, 0)
                };
                icon.SetBinding(Image.SourceProperty, iconPath);
                layout.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    VerticalOptions = LayoutOptions.Fill,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End
                };
                value.SetBinding(Label.TextProperty, valuePath);
                layout.Children.Add(value);

                return layout;
            });
        }
    }
}
