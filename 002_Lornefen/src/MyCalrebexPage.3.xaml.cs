/*
 * Builds a data template for swipe content: a red area that fills the space, with a centered
 * "Delete" label whose tap runs the delete command from the page's BindingContext, passing the
 * swiped item.
 */
using AutoMapper;
using Lornefen.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class MyCalrebexPage
    {
        #region Templates

        private DataTemplate CreateDeleteEntrySwipeTemplate()
        {
            // The factory runs once for each created view, so each row gets its own gesture and
            // controls.
            return new DataTemplate(() =>
            {
                var deleteTapGesture = new TapGestureRecognizer();
                // The source is the page, so the command comes from its BindingContext and not
                // from the row's item.
                deleteTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnDeleteEntryItemTapped", source: this));
                // "." passes the row's own item as the command parameter.
                deleteTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var deleteLabel = new Label
                {
                    Text = "Delete",
                    TextColor = Color.White,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(deleteLabel, 0);

                var deleteButtonGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(6)
                };
                // Only the label and its 6-unit padding take taps, not the whole red background.
                deleteButtonGrid.GestureRecognizers.Add(deleteTapGesture);
                deleteButtonGrid.Children.Add(deleteLabel);

                var deleteBackgroundGrid = new Grid
                {
                    BackgroundColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(deleteBackgroundGrid, 0);
                deleteBackgroundGrid.Children.Add(deleteButtonGrid);

                var swipeGrid = new Grid();
                swipeGrid.Children.Add(deleteBackgroundGrid);
                return swipeGrid;
            });
        }

        #endregion
    }
}
