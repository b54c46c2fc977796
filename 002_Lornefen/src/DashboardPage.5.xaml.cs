/*
 * Builds in code the DataTemplate for one dashboard news card: an outer frame around a two-row
 * grid, with the post image on top and the title, date and comment count below. Every shown value
 * binds to a property of the news item: PostMainImageUrl (through ImageUrlConverter), PostTitle,
 * PostDateDisplay and NumberOfComments. A tap anywhere on the card grid runs the page view model's
 * OnNewsItemTapped command, passing the tapped item. Styles and the converter are fetched with
 * FindResource while each card is built, so their keys must resolve at that time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        private DataTemplate CreateNewsItemTemplate()
        {
            // The factory lambda runs once for each card the template creates, so each card gets
            // its own controls and its own gesture recognizer.
            return new DataTemplate(() =>
            {
                // Zero padding and clipping keep the inner grid flush with the frame edges, and
                // the 4-unit margin spaces neighbouring cards apart.
                var cardFrame = new Frame
                {
                    IsClippedToBounds = true,
                    Padding = new Thickness(0),
                    HasShadow = false,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(4),
                    CornerRadius = 0f
                };

                var cardGrid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    BackgroundColor = Color.Transparent
                };
                // The Auto row sizes to the image frame and the Star row gives the rest of the
                // card to the details.
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var tapGesture = new TapGestureRecognizer();
                // Inside a card the BindingContext is the news item, so the source is set to the
                // page. The path then reaches the command on the page's BindingContext rather than
                // a member of the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnNewsItemTapped", source: this));
                // The "." path binds to the item itself, so the command receives the whole news
                // item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                cardGrid.GestureRecognizers.Add(tapGesture);

                // A card created before this resource key can be found will fail at this cast.
                var imageFrame = new Frame
                {
                    Style = (Style)FindResource("DashboardImageFrameStyle"),
                    CornerRadius = 17f
                };

                // With AspectFill, an image whose shape differs from the 390 by 200 request is
                // cropped to fill the area rather than letterboxed.
                var postImage = new Image
                {
                    BackgroundColor = Color.White,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 390,
                    HeightRequest = 200
                };
                Grid.SetRow(postImage, 0);
                postImage.SetBinding(Image.SourceProperty, new Binding("PostMainImageUrl", converter: (IValueConverter)FindResource("ImageUrlConverter")));
                imageFrame.Content = postImage;
                cardGrid.Children.Add(imageFrame);

                var detailsGrid = new Grid { Padding = new Thickness(0) };
                Grid.SetRow(detailsGrid, 1);
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var headerGrid = new Grid { Padding = new Thickness(0) };
                Grid.SetRow(headerGrid, 0);
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var titleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    Style = (Style)FindResource("DashboardLabelBoldStyle")
                };
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("PostTitle"));
                headerGrid.Children.Add(titleLabel);

                // The -6 top margin pulls the date up under the title.
                var dateLabel = new Label
                {
                    Margin = new Thickness(10, -6, 0, 0),
                    Style = (Style)FindResource("DashboardLabelStyle")
                };
                Grid.SetRow(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, new Binding("PostDateDisplay"));
                headerGrid.Children.Add(dateLabel);

                detailsGrid.Children.Add(headerGrid);

                // The -30 top margin lifts the comment count upward, overlapping the header grid
                // in the same details row.
                var commentsGrid = new Grid { Margin = new Thickness(10, -30, 0, 0) };
                Grid.SetRow(commentsGrid, 1);

                var commentsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(commentsStack, 1);

                var commentsIcon = new Image
                {
                    Source = "chatIcon.png",
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                commentsStack.Children.Add(commentsIcon);

                var commentsLabel = new Label
                {
                    Style = (Style)FindResource("DashboardLabelStyle")
                };
                commentsLabel.SetBinding(Label.TextProperty, new Binding("NumberOfComments"));
                commentsStack.Children.Add(commentsLabel);

                commentsGrid.Children.Add(commentsStack);
                detailsGrid.Children.Add(commentsGrid);
                cardGrid.Children.Add(detailsGrid);

                // The grid becomes the frame's only content, and the frame is the root view the
                // template returns.
                cardFrame.Content = cardGrid;
                return cardFrame;
            });
        }
    }
}
