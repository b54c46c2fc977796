/*
 * Builds the data template for dealer cards on the dashboard in code, using the Community Toolkit
 * markup Bind helpers. Each card is a clipped, fixed-height frame around a three-row grid. The
 * grid holds an avatar image, a rotated "FEATURED" label, and the company name with a short
 * address. Most bindings resolve against the dealer item. The tap command and the label's offsets
 * are instead read from the BindingContext of ThisPage, so every card shares those values.
 */
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        private DataTemplate LoadDealerTemplate()
        {
            // The factory lambda runs once per realised item, so each card gets its own recognizer
            // and views.
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The path starts at the page's BindingContext because an item's own context is
                // the dealer, which does not carry the command.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnDealerItemTapped", source: ThisPage));
                // The "." path passes the whole bound item to the command as its parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Within the frame's 250-unit height request, the first row is fixed at 40. The
                // bottom row sizes to its text, and the star row takes whatever height is left.
                var mainGrid = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(40) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    GestureRecognizers =
                    {
                        tapGestureRecognizer
                    }
                };

                var avatarImageFrame = new Frame
                {
                    CornerRadius = 17,
                    Style = (Style)Application.Current.Resources["DashboardImageFrameStyle"],
                    Content = new Image
                    {
                        BackgroundColor = Color.White,
                        Aspect = Aspect.AspectFit,
                    }.Bind(Image.SourceProperty, "AvatarUrl")
                };
                // The arguments are left 0, right 1, top 0, bottom 2, with right and bottom
                // exclusive. The avatar therefore fills column 0 across rows 0 and 1.
                mainGrid.Children.Add(avatarImageFrame, 0, 1, 0, 2);

                // With the anchor at the top-left corner, the 45-degree rotation pivots the label
                // around that corner rather than its centre.
                var labelFeatured = new Label
                {
                    Rotation = 45,
                    AnchorX = 0,
                    AnchorY = 0,
                    Text = "FEATURED",
                    Style = (Style)Application.Current.Resources["FeaturedMark"],
                }.Bind(VisualElement.IsVisibleProperty, "IsFeaturedDealer")
                .Bind(TranslationYProperty, "BindingContext.FeaturedTranslationY", source: ThisPage)
                .Bind(TranslationXProperty, "BindingContext.FeaturedTranslationX", source: ThisPage);
                // Added with no position, the label lands in row 0, column 0. Because it is added
                // after the avatar, it draws on top of it.
                mainGrid.Children.Add(labelFeatured);

                var labelStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(10, 0, 0, 0),
                    Children =
                        {
                            //Label CompanyName
                            new Label
                            {
                                Style = (Style)Application.Current.Resources["DashboardLabelBoldStyle"],
                                MaxLines=3
                            }.Bind(Label.TextProperty, "Company")
                        }
                };

                //Stack Side Panel
                var sidePanelStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand
                }.Bind(VisualElement.IsVisibleProperty, "DisplayAddress", converter: (IValueConverter)Application.Current.Resources["StringToBoolConverter"]);

                // The negative top margin pulls the address up against the company name.
                sidePanelStack.Children.Add(new Label
                {
                    Margin=new Thickness(0,-6,0,0),
                    Style = (Style)Application.Current.Resources["DashboardLabelStyle"]
                }.Bind(Label.TextProperty, "DisplayAddressShort"));
                labelStack.Children.Add(sidePanelStack);
                // The text stack goes into column 0, row 2, the auto-sized row.
                mainGrid.Children.Add(labelStack, 0, 2);

                // Clipping to bounds with zero padding trims anything drawn past the card's edges,
                // such as the rotated label.
                var mainFrame = new Frame
                {
                    CornerRadius = 0,
                    IsClippedToBounds = true,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    HeightRequest = 250,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(4, 4),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                mainFrame.Content = mainGrid;
                return mainFrame;
            });
        }

    }
}
