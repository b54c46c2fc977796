/*
 * Builds an item template showing a red delete area. Tapping it runs the page view model's delete
 * command, with the tapped item as the parameter.
 */
using DataAccess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class DashboardPage : ContentPage
    {
        internal DataTemplate CreateDeleteFavoriteSwipeTemplate()
        {
            // The factory runs for each realized item, so every item gets its own gesture
            // recognizer and views.
            return new DataTemplate(() =>
            {
                var deleteTap = new TapGestureRecognizer();
                // source: this resolves the path on the page, so the command comes from the page's
                // BindingContext rather than from the item's.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnDeleteFavoritesItemTapped", source: this));
                // The "." path binds the item itself as the command parameter, which tells the
                // command which favorite to delete.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var deleteLabel = new Label
                {
                    Text = "Delete",
                    TextColor = Color.White,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(deleteLabel, 0);

                var deleteButton = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(6)
                };
                // Only this centered, padded grid carries the tap, so taps on the surrounding red
                // area do nothing.
                deleteButton.GestureRecognizers.Add(deleteTap);
                deleteButton.Children.Add(deleteLabel);

                var deleteBackground = new Grid
                {
                    BackgroundColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(deleteBackground, 0);
                deleteBackground.Children.Add(deleteButton);

                var root = new Grid();
                root.Children.Add(deleteBackground);
                return root;
            });
        }
    }
}
