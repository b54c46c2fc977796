using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;
using AutoMapper;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPriceDataPage : ContentPage
    {
        public EntryPriceDataPage()
        {
            InitializeComponent();

            // On iOS each overlay panel is drawn 15% larger, and its grid's requested size grows
            // by the same factor. A 400x300 request becomes 460x345, so scaled content is not
            // clipped.
            if (Device.RuntimePlatform == Device.iOS)
            {
                masterPage.Scale = 1.15f;
                // WidthRequest defaults to -1 (unset); multiplying an unset value gives -1.15,
                // which still means no request.
                masterPageGrid.WidthRequest *= 1.15f;
                masterPageGrid.HeightRequest *= 1.15f;

                beforeMasterPage.Scale = 1.15f;
                beforeMasterPageGrid.WidthRequest *= 1.15f;
                beforeMasterPageGrid.HeightRequest *= 1.15f;

                displayPage.Scale = 1.15f;
                displayPageGrid.WidthRequest *= 1.15f;
                displayPageGrid.HeightRequest *= 1.15f;

                priceDataPage.Scale = 1.15f;
                priceDataPageGrid.WidthRequest *= 1.15f;
                priceDataPageGrid.HeightRequest *= 1.15f;

                priceDataPage2.Scale = 1.15f;
                priceDataPage2Grid.WidthRequest *= 1.15f;
                priceDataPage2Grid.HeightRequest *= 1.15f;

                priceDataPage3.Scale = 1.15f;
                priceDataPage3Grid.WidthRequest *= 1.15f;
                priceDataPage3Grid.HeightRequest *= 1.15f;

                confirmationEntryPage.Scale = 1.15f;
                confirmationEntryPageGrid.WidthRequest *= 1.15f;
                confirmationEntryPageGrid.HeightRequest *= 1.15f;

                savedEntryPage.Scale = 1.15f;
                savedEntryPageGrid.WidthRequest *= 1.15f;
                savedEntryPageGrid.HeightRequest *= 1.15f;
                // Called after the saved-entry grid is resized, so it sees the scaled size and not
                // the original one.
                UpdateModalHeight();

                // Only Scale is set here; this panel's grid keeps its requested size.
                allEntryPage.Scale = 1.15f;
            }
        }

        // iPhone Landscape Mode Bool
        public bool iPhoneLandscapeMode = false;

        // Gallery item: picture above a centred white description
        private static DataTemplate CreateGalleryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(25, 0, 25, 0)
                };
                // The picture row takes the remaining height while the caption row sizes to its
                // text, so a long caption shrinks the picture rather than being cut off.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 300
                };
                // Binding paths are strings, so renaming ImageUrl or GalItemDescription on the
                // item type breaks the binding with no compile error.
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                grid.Children.Add(image);

                var descriptionStack = new StackLayout
                {
                    Margin = new Thickness(0, 18, 0, 0)
                };
                // Row 1 places the caption below the picture, which stays in the default row 0.
                Grid.SetRow(descriptionStack, 1);

                var descriptionLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                descriptionLabel.SetBinding(Label.TextProperty, "GalItemDescription");
                descriptionStack.Children.Add(descriptionLabel);

                grid.Children.Add(descriptionStack);
                return grid;
            });
        }
    }
}
