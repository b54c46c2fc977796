/*
 * Builds the tile layout for the recently viewed list in code. InitializeDataTemplate stores a
 * factory in the DataTemplate field, and the factory creates a fresh set of controls for each
 * tile. Each tile shows an image over a stack of text, binds its labels to properties of the item
 * it shows, and routes a tap to a command on the page's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class MyCalrebexPage : ContentPage
    {
        /// <summary>The recently viewed list's tile, made by InitializeDataTemplate.</summary>
        private DataTemplate DataTemplate;

        /// <summary>
        /// Assigns the DataTemplate field, so it must run before anything reads that field. The
        /// lambda runs each time a tile is created, so each tile gets its own controls and no
        /// control is shared between tiles.
        /// </summary>
        private void InitializeDataTemplate()
        {
            DataTemplate = new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // A tile's own BindingContext is its item, so the command is read from the page's
                // BindingContext instead, by using ThisPage as the binding source.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnRecentItemTapped", source: ThisPage));
                // The "." path passes the tapped item itself to the command as its parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Scale 1.5 draws the 195 by 195 image at about 292.5 units without changing its
                // layout size. The outer frame's IsClippedToBounds keeps the enlarged drawing
                // inside the tile.
                var image = new Image
                {
                    Scale = 1.5,
                    BackgroundColor = Color.White,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 195,
                    HeightRequest = 195
                };
                // Item's ImageUrl goes through the app-level ImageUrlConverter before it becomes
                // the image source.
                image.SetBinding(Image.SourceProperty,
                    new Binding("ImageUrl", converter: (IValueConverter) Application.Current.Resources["ImageUrlConverter"]));

                // With two lines and tail truncation, a long title stops after its second line.
                var titleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style) Application.Current.Resources["DashboardLabelBoldStyle"]
                };
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("DisplayTitle"));

                // The -6 top margin pulls this label up toward the title above it.
                var catalogLabel = new Label
                {
                    Margin = new Thickness(10, -6, 10, 0),
                    Style = (Style) Application.Current.Resources["DashboardLabelStyle"]
                };
                Grid.SetRow(catalogLabel, 1);
                catalogLabel.SetBinding(Label.TextProperty, new Binding("CatalogName"));

                var typeFrame = new Frame
                {
                    HasShadow = false,
                    Padding = 0,
                    Margin = new Thickness(10, -6, 10, 0),
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Content = new Label
                    {
                        Text = "Type ",
                        Style = (Style) Application.Current.Resources["DashboardLabelStyle"]
                    }
                };
                Grid.SetRow(typeFrame, 1);
                // Shown only when the item's IsType is true.
                typeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsType"));

                var setFrame = new Frame
                {
                    HasShadow = false,
                    Padding = 0,
                    Margin = new Thickness(10, -6, 10, 0),
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Content = new Label
                    {
                        Text = "Set",
                        Style = (Style) Application.Current.Resources["DashboardLabelStyle"]
                    }
                };
                Grid.SetRow(setFrame, 1);
                // Shown only when the item's IsSet is true. Type and Set are independent, so
                // neither, either or both can show.
                setFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSet"));

                var textStack = new StackLayout
                {
                    Padding = 0,
                    Children =
                    {
                        titleLabel,
                        catalogLabel,
                        typeFrame,
                        setFrame
                    }
                };
                Grid.SetRow(textStack, 1);

                // The grid rows are sized in three ways. Row 0 fits the image frame, row 1 takes
                // the remaining height for the text, and row 2 always reserves 20 units at the
                // bottom.
                var thisPage = new Frame
                {
                    IsClippedToBounds = true,
                    Padding = 0,
                    HasShadow = false,
                    BackgroundColor = Color.Transparent,
                    Margin = 4,
                    CornerRadius = 0,
                    Content = new Grid
                    {
                        Padding = 0,
                        RowSpacing = 0,
                        BackgroundColor = Color.Transparent,
                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                            new RowDefinition {Height = new GridLength(20)},
                        },
                        GestureRecognizers =
                        {
                            tapGesture
                        },
                        Children =
                        {
                            new Frame
                            {
                                // This image frame has no Grid.SetRow call, so it uses the default
                                // row 0. Its 17 corner radius overrides any radius set by the
                                // style.
                                Style = (Style) Application.Current.Resources["DashboardImageFrameStyle"],
                                CornerRadius = 17,
                                Content = image
                            },
                            textStack
                        }
                    }
                };

                // Returned as the root view of one tile.
                return thisPage;
            });
        }
    }
}
