/*
 * Builds in code the view for each event item on the dashboard: a card with an image on top and
 * the event name and date below. The template property gives the factory method to a DataTemplate,
 * which calls it to create each item's view. The factory gets styles and the image converter
 * through the resource helper. It binds the image, name and date to the item and sends taps to a
 * command on the page's own binding context.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using DataAccess;
using Lornefen.Converters;
using Lornefen.Controls;
using Syncfusion.ListView.XForms;
using System.Net.Http;
using Xamarin.Essentials;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// A new DataTemplate is created on each read. It holds only the factory delegate, so the
        /// views are built later, when the template's content is created.
        /// </summary>
        private DataTemplate EventItemTemplate => new DataTemplate(CreateEventItemView);

        private View CreateEventItemView()
        {
            var eventFrame = new Frame
            {
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(4),
                CornerRadius = 0
            };

            var tapGesture = new TapGestureRecognizer();
            // Setting the source to this page reaches the command on the page's binding context.
            // Without it, the path would resolve against the event item, which is the frame's own
            // binding context.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnEventItemTapped", source: this));
            // The path "." passes the whole bound item as the command parameter, so the handler
            // receives the event that was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            eventFrame.GestureRecognizers.Add(tapGesture);

            var cardGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // Row 0 is fixed at 200 units, matching the image's height request. Row 1 takes the
            // remaining height for the text.
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var imageFrame = new Frame
            {
                Style = (Style)FindStaticResource("DashboardImageFrameStyle"),
                CornerRadius = 17
            };

            var eventImage = new Image
            {
                WidthRequest = 390,
                HeightRequest = 200,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(eventImage, 0);
            Grid.SetRowSpan(eventImage, 3);
            eventImage.SetBinding(Image.SourceProperty, new Binding("EventImageUrl", converter: (IValueConverter)FindStaticResource("ImageUrlConverter")));
            imageFrame.Content = eventImage;
            // The image frame gets no row setting, so it takes the default row 0.
            cardGrid.Children.Add(imageFrame);

            var textGrid = new Grid
            {
                Padding = new Thickness(0)
            };
            Grid.SetRow(textGrid, 1);
            textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                Style = (Style)FindStaticResource("DashboardLabelBoldStyle")
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("EventName"));
            textGrid.Children.Add(nameLabel);

            // The top margin of -6 pulls the date up toward the name label.
            var dateLabel = new Label
            {
                Margin = new Thickness(10, -6, 0, 0),
                Style = (Style)FindStaticResource("DashboardLabelStyle")
            };
            Grid.SetRow(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, new Binding("EventDateDisplay"));
            textGrid.Children.Add(dateLabel);

            cardGrid.Children.Add(textGrid);
            eventFrame.Content = cardGrid;
            return eventFrame;
        }

        /// <summary>
        /// Searches the page's resources first and then the application's, so a page entry
        /// overrides an app-wide one with the same key. Returns null if neither has the key, and
        /// the casts at the call sites then yield null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
