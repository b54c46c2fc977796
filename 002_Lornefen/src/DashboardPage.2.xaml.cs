/*
 * Builds, in code, the item template for the dashboard's recent items. Each item becomes a
 * tappable frame with a fixed 195-unit image row on top and a text row below. The text row holds a
 * title, a catalog name and "Type" and "Set" tags whose visibility follows the item's flags. The
 * template's lambda runs once for each item view it is asked for, so every control and binding is
 * created fresh for each item. Value bindings read the item itself, while the tap command is
 * reached through the page's binding context. Styles are looked up by key with FindStyle.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Only wraps the builder lambda in a DataTemplate; no controls exist until the template's
        /// consumer invokes it to create an item view.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            DataTemplate data;
            data = new DataTemplate(() =>
            {
                Frame NativeFrame = new Frame()
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(4)
                };

                TapGestureRecognizer tg = new TapGestureRecognizer();
                // With the page as source, the path BindingContext.OnRecentItemTapped resolves on
                // the page's binding context, not on the item, so one command shared by all items
                // handles every tap.
                tg.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnRecentItemTapped", source: this));
                // The "." path passes the whole bound item as the command parameter, so the shared
                // command learns which item was tapped.
                tg.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                NativeFrame.GestureRecognizers.Add(tg);

                Grid NativeGrid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // The first row's fixed 195 matches the image frame's 195-unit height; the second
                // row is Auto, so it grows with however many text lines and tags are visible.
                NativeGrid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("195") });
                NativeGrid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                // Image Container.
                Grid NativeImageGrid = new Grid()
                {
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(NativeImageGrid, 0);

                Frame NativeImageFrame = new Frame()
                {
                    WidthRequest = 195,
                    HeightRequest = 195,
                    Style = FindStyle("DashboardImageFrameStyle"),
                    CornerRadius = 17
                };

                // Scale 1.5 renders the 195-unit image at about 292.5 units, and AspectFill keeps
                // its proportions while filling the requested size.
                Image NativeImage = new Image()
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 195,
                    WidthRequest = 195,
                    Scale = 1.5,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // ImageUrl is bound straight to Source, so the item's value is turned into an
                // image source by the binding's conversion.
                NativeImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));

                NativeImageFrame.Content = NativeImage;
                NativeImageGrid.Children.Add(NativeImageFrame);
                NativeGrid.Children.Add(NativeImageGrid);

                StackLayout NativeStackLayout = new StackLayout()
                {
                    Padding = new Thickness(0)
                };
                // The whole text stack sits in the grid's Auto row below the image.
                Grid.SetRow(NativeStackLayout, 1);

                // Title Label.
                Label NativeLabel = new Label()
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("DashboardLabelBoldStyle")
                };
                Grid.SetRow(NativeLabel, 0);
                NativeLabel.SetBinding(Label.TextProperty, new Binding("DisplayTitle"));
                NativeStackLayout.Children.Add(NativeLabel);

                // A top margin of -6 pulls the catalog name up under the title, and each tag frame
                // below uses the same offset.
                Label NativeLabel1 = new Label()
                {
                    Margin = new Thickness(10, -6, 10, 0),
                    Style = FindStyle("DashboardLabelStyle")
                };
                Grid.SetRow(NativeLabel1, 1);
                NativeLabel1.SetBinding(Label.TextProperty, new Binding("CatalogName"));
                NativeStackLayout.Children.Add(NativeLabel1);

                // Type Container.
                Frame NativeFrame1 = new Frame()
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(10, -6, 10, 0),
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(NativeFrame1, 1);
                // When IsType is false the frame is hidden and the StackLayout gives it no space,
                // so the "Set" tag moves up in its place.
                NativeFrame1.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsType"));
                NativeFrame1.Content = new Label()
                {
                    Text = "Type ",
                    Style = FindStyle("DashboardLabelStyle")
                };
                NativeStackLayout.Children.Add(NativeFrame1);

                // Set Container.
                Frame NativeFrame2 = new Frame()
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(10, -6, 10, 0),
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(NativeFrame2, 1);
                // Both tags can be visible at once; they then stack vertically in the order they
                // were added.
                NativeFrame2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSet"));
                NativeFrame2.Content = new Label()
                {
                    Text = "Set",
                    Style = FindStyle("DashboardLabelStyle")
                };
                NativeStackLayout.Children.Add(NativeFrame2);

                NativeGrid.Children.Add(NativeStackLayout);
                NativeFrame.Content = NativeGrid;
                // The outer frame is the root of each item view and carries the tap recognizer.
                return NativeFrame;
            });
            return data;
        }

        /// <summary>
        /// Checks the page's own resources first and falls back to the application resources. A key
        /// found in neither makes the application indexer throw, and a value that is not a Style
        /// fails the cast.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
