using Xamarin.Forms;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory runs once per realized cell, so every item gets its own frame, gesture
            // and bindings.
            return new DataTemplate(() =>
            {
                var itemFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(4)
                };

                var tapGesture = new TapGestureRecognizer();
                // The item's BindingContext is the category, so the command is looked up through
                // the page's BindingContext; ThisPage is the binding source.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnCatItemTapped", source: ThisPage));
                // "." passes the tapped category itself as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemFrame.GestureRecognizers.Add(tapGesture);

                var layoutGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                // Fixed 195 row matches the image frame size; the name row takes the remaining
                // height.
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195) });
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var imageFrame = new Frame
                {
                    WidthRequest = 195,
                    HeightRequest = 195,
                    Style = (Style)FindResource("DashboardImageFrameStyle"),
                    CornerRadius = 17
                };

                var categoryImage = new Image
                {
                    HeightRequest = 195,
                    WidthRequest = 195,
                    Scale = 1.5,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                categoryImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl", converter: (IValueConverter)FindResource("ImageUrlConverter")));

                imageFrame.Content = categoryImage;
                layoutGrid.Children.Add(imageFrame);

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                nameLabel.Style = (Style)FindResource("DashboardLabelBoldStyle");
                layoutGrid.Children.Add(nameLabel);

                itemFrame.Content = layoutGrid;
                return itemFrame;
            });
        }

        /// <summary>
        /// Page resources win over application resources; returns null when the key is absent from
        /// both, so the casts then yield null styles or converters.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
