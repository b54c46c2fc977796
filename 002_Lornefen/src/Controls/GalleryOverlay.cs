/*
 * Builds the picture gallery overlay in code: a near-black grid spanning two rows of its parent,
 * with a close button row above a horizontal list of images. Visibility, closing and the images
 * all come from bindings resolved against the inherited BindingContext, so the page's view model
 * must expose GallaryIsVisible, OnCloseGallary and the property named by imagesPath.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Lornefen.Controls
{
    /// <summary>
    /// The full-page picture gallery of the entry pages: a dark overlay shown while GallaryIsVisible,
    /// a close button bound to OnCloseGallary, and the horizontal gallery list over the images.
    /// </summary>
    static class GalleryOverlay
    {
        /// <summary>
        /// Configures the passed-in list in place and returns the grid; the caller adds that grid
        /// to its own layout.
        /// </summary>
        public static Grid Build(SfListView gallery, DataTemplate itemTemplate, string imagesPath)
        {
            var galleryGrid = new Grid { BackgroundColor = Color.FromRgba(0d, 0d, 0d, 0.9d) };
            Grid.SetRowSpan(galleryGrid, 2);
            galleryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            galleryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            galleryGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("GallaryIsVisible"));
            var closeImage = new Image { Source = "close.png", WidthRequest = 32, HeightRequest = 32, Margin = new Thickness(16), HorizontalOptions = LayoutOptions.EndAndExpand };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnCloseGallary"));
            closeImage.GestureRecognizers.Add(closeTap);
            galleryGrid.Children.Add(closeImage);
            gallery.Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal;
            // With horizontal orientation, ItemSize sets each picture's width, 350 units.
            gallery.ItemSize = 350;
            gallery.IsScrollBarVisible = false;
            gallery.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            gallery.ItemTemplate = itemTemplate;
            gallery.SetBinding(SfListView.ItemsSourceProperty, new Binding(imagesPath));
            Grid.SetRow(gallery, 1);
            galleryGrid.Children.Add(gallery);
            return galleryGrid;
        }
    }
}
