/*
 * Builds the visual tree for one publication card in code and returns its root frame. A card has a
 * cover row above a caption row. The cover row holds two frames that show the same cover image and
 * sit in the same grid cell. The item's MustSubscribe flag sets the visibility of both: the locked
 * frame binds it directly, and the plain frame binds it through the ReverseBoolConverter resource.
 * A tap anywhere on the card runs a command taken from the enclosing DashboardPage's binding
 * context, and the tapped item is passed as the parameter.
 */
namespace Lornefen
{
    public partial class DashboardPage : Xamarin.Forms.ContentPage
    {
        private sealed partial class PublicationTemplate
        {
            /// <summary>
            /// Every call creates new controls, gesture recognizer and bindings, so cards share no
            /// instances. The styles and the converter are read from Application.Current.Resources
            /// while the tree is built. The casts throw if a key holds a value of another type.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var tapGesture = new Xamarin.Forms.TapGestureRecognizer();
                // The relative source finds the DashboardPage by walking up the visual tree, so
                // the path begins with BindingContext. The command therefore comes from the page's
                // context, not from the item. The binding resolves only once the card sits inside
                // that page.
                tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty,
                    new Xamarin.Forms.Binding("BindingContext.OnPublicationTapped",
                        source: new Xamarin.Forms.RelativeBindingSource(Xamarin.Forms.RelativeBindingSourceMode.FindAncestor, typeof(DashboardPage))));
                // The path "." binds to the card's own binding context, so the command receives
                // the whole publication item.
                tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new Xamarin.Forms.Binding("."));

                var coverImage = new Xamarin.Forms.Image
                {
                    HeightRequest = 200,
                    Aspect = Xamarin.Forms.Aspect.AspectFill
                };
                coverImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding("IssueCoverUrl"));
                Xamarin.Forms.Grid.SetRow(coverImage, 0);

                var coverFrame = new Xamarin.Forms.Frame
                {
                    Style = (Xamarin.Forms.Style)(Xamarin.Forms.Application.Current.Resources["DashboardImageFrameStyle"]),
                    CornerRadius = 17,
                    Content = coverImage
                };
                coverFrame.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty,
                    new Xamarin.Forms.Binding("MustSubscribe", Xamarin.Forms.BindingMode.Default,
                        (Xamarin.Forms.IValueConverter)(Xamarin.Forms.Application.Current.Resources["ReverseBoolConverter"])));

                // This image binds the same cover URL as coverImage, but at half opacity, so the
                // cover shows dimmed behind the Subscribe badge.
                var lockedImage = new Xamarin.Forms.Image
                {
                    HeightRequest = 200,
                    Aspect = Xamarin.Forms.Aspect.AspectFill,
                    Opacity = 0.5
                };
                lockedImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding("IssueCoverUrl"));
                // Neither lockedImage nor subscribeFrame sets a different row, so both fall in row
                // 0 of the inner grid. The badge is drawn after the image and is centred over it.
                Xamarin.Forms.Grid.SetRow(lockedImage, 0);

                var subscribeFrame = new Xamarin.Forms.Frame
                {
                    Padding = 6,
                    BackgroundColor = Xamarin.Forms.Color.White,
                    HasShadow = false,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    CornerRadius = 12,
                    Content = new Xamarin.Forms.Label
                    {
                        Text = "Subscribe",
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                        FontSize = 14,
                        TextColor = Xamarin.Forms.Color.Black
                    }
                };

                // This frame uses the same style and corner radius as coverFrame. Both frames
                // default to row 0 of cardGrid, so they overlap in one cell and only visibility
                // decides what shows there.
                var lockedFrame = new Xamarin.Forms.Frame
                {
                    Style = (Xamarin.Forms.Style)(Xamarin.Forms.Application.Current.Resources["DashboardImageFrameStyle"]),
                    CornerRadius = 17,
                    Content = new Xamarin.Forms.Grid
                    {
                        RowSpacing = 0,
                        Children =
                        {
                            lockedImage,
                            subscribeFrame
                        }
                    }
                };
                lockedFrame.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("MustSubscribe"));

                var nameLabel = new Xamarin.Forms.Label
                {
                    Margin = new Xamarin.Forms.Thickness(10, 0, 10, 0),
                    Style = (Xamarin.Forms.Style)(Xamarin.Forms.Application.Current.Resources["DashboardLabelBoldStyle"])
                };
                Xamarin.Forms.Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("IssueNameWithoutDate"));

                // The negative top margin of -6 pulls the date up toward the name label above it.
                var dateLabel = new Xamarin.Forms.Label
                {
                    Margin = new Xamarin.Forms.Thickness(10, -6, 0, 0),
                    Style = ((Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["DashboardLabelStyle"])
                };
                Xamarin.Forms.Grid.SetRow(dateLabel, 1);
                dateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("IssueDate"));

                var captionGrid = new Xamarin.Forms.Grid
                {
                    Padding = new Xamarin.Forms.Thickness(0),
                    RowDefinitions =
                    {
                        new Xamarin.Forms.RowDefinition { Height = (Xamarin.Forms.GridLength)new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                        new Xamarin.Forms.RowDefinition { Height = (Xamarin.Forms.GridLength)new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") }
                    },
                    Children =
                    {
                        nameLabel,
                        dateLabel
                    }
                };
                Xamarin.Forms.Grid.SetRow(captionGrid, 1);

                // Row 0 holds both cover frames and row 1 holds the captions. Both rows are Auto,
                // so the card's height follows the 200-unit images plus the label heights.
                var cardGrid = new Xamarin.Forms.Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    RowDefinitions =
                    {
                        new Xamarin.Forms.RowDefinition { Height = (Xamarin.Forms.GridLength)new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                        new Xamarin.Forms.RowDefinition { Height = (Xamarin.Forms.GridLength)new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") }
                    },
                    Children =
                    {
                        coverFrame,
                        lockedFrame,
                        captionGrid
                    }
                };

                // The outer frame fixes the card width at 195 and clips to its bounds. The tap
                // recognizer is attached to the inner grid, which fills the frame, so a tap
                // anywhere on the card triggers it.
                return new Xamarin.Forms.Frame
                {
                    IsClippedToBounds = true,
                    HasShadow = false,
                    Padding = new Xamarin.Forms.Thickness(0),
                    WidthRequest = 195,
                    BackgroundColor = Xamarin.Forms.Color.Transparent,
                    Margin = new Xamarin.Forms.Thickness(4),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                    CornerRadius = 0,
                    Content = new Xamarin.Forms.Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        Padding = new Xamarin.Forms.Thickness(0),
                        GestureRecognizers =
                        {
                            tapGesture
                        },
                        Children =
                        {
                            cardGrid
                        }
                    }
                };
            }
        }
    }
}
