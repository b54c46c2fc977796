/*
 * Builds the camera page's controls in code and binds each one to a property or command of the
 * binding context, so bound flags switch between the photo preview, the search results, the busy
 * spinner and the offline notice. The photo button captures an image and hands its bytes to the
 * model.
 */
using System;
using System.IO;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FreshMvvm;
using Lornefen.Controls;
using Lornefen.Converters;
using Lottie.Forms;

namespace Lornefen
{
    public partial class CameraPage : ContentPage
    {
        private CameraPage ThisPage;
        private Button doCameraThings;
        private SfListView listView;
        private AnimationView animationView;

        private void InitializeComponent()
        {
            var stringToBoolConverter = new StringToBoolConverter();
            Resources.Add("StringToMovementArrowConverter", new StringToMovementArrowConverter());
            Resources.Add("CatalogDisplayNameConverter", new CatalogDisplayNameConverter());
            Resources.Add("ImageUrlConverter", new ImageUrlConverter());
            Resources.Add("ItemTypeToColorConverter", new ItemTypeToColorConverter());
            Resources.Add("StringToBoolConverter", stringToBoolConverter);
            Resources.Add("StringToFormattedPrice", new StringToFormattedPrice());

            ThisPage = this;

            // Header with back button and photo button
            var backImage = new Image
            {
                Source = "backIcon.png",
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnBackButtonTapped");
            backImage.GestureRecognizers.Add(backTap);

            doCameraThings = new Button();
            doCameraThings.SetBinding(Button.TextProperty, "TakePhotoText");
            doCameraThings.Clicked += OnTakePhotoClicked;

            var header = new Grid
            {
                BackgroundColor = Color.FromHex("#F6F7FB"),
                Padding = new Thickness(16, 16),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            header.Children.Add(backImage, 0, 0);
            header.Children.Add(doCameraThings, 1, 0);

            // Results area
            var resultsCountLabel = new Label
            {
                Margin = new Thickness(16, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            resultsCountLabel.SetBinding(Label.TextProperty, "ResultsCount");

            var filterListView = new SfListView
            {
                HeightRequest = 80,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsScrollBarVisible = false,
                ItemSpacing = new Thickness(14),
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                AutoFitMode = AutoFitMode.Height,
                ItemTemplate = CreateFilterCategoryTemplate()
            };
            filterListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ResultsCount", converter: stringToBoolConverter));
            filterListView.SetBinding(SfListView.ItemsSourceProperty, "FilterCategories");

            listView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                LayoutManager = new GridLayout { SpanCount = new OnIdiom<int> { Phone = 1, Tablet = 2 } },
                ItemTemplate = new DataTemplate(CreateEntryItemView)
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "ImageSearchResults");

            var noResultsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Children =
                {
                    new Image { Source = "noResults.png", HeightRequest = 190 },
                    new Label
                    {
                        Text = "No results to show",
                        Style = (Style)Application.Current.Resources["MainSubTitleStyle"],
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center
                    },
                    new Label
                    {
                        Text = "Please try\ndifferent images",
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            };
            var noResultsGrid = new Grid { VerticalOptions = LayoutOptions.StartAndExpand };
            noResultsGrid.SetBinding(VisualElement.IsVisibleProperty, "HasNoResults");
            noResultsGrid.Children.Add(noResultsLayout);

            // The photo taken, shown until it is accepted
            var photoPreview = new Image { Aspect = Aspect.AspectFit, Margin = new Thickness(16) };
            photoPreview.SetBinding(Image.SourceProperty, "ImageSource");
            photoPreview.SetBinding(VisualElement.IsVisibleProperty, "ShowCameraView");

            // Coin or note search, accept or cancel the photo
            var coinChoice = new RadioButton { Content = "Coin" };
            coinChoice.SetBinding(RadioButton.IsCheckedProperty, "IsCoinSearch");
            var noteChoice = new RadioButton { Content = "Note" };
            noteChoice.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsCoinSearch", converter: new ReverseBoolConverter()));
            var acceptButton = new Button { Text = "ACCEPT" };
            acceptButton.SetBinding(Button.CommandProperty, "OnAcceptClicked");
            var cancelButton = new Button { Text = "CANCEL" };
            cancelButton.SetBinding(Button.CommandProperty, "OnCancelClicked");
            var photoActions = new StackLayout
            {
                Padding = new Thickness(16),
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { coinChoice, noteChoice } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancelButton, acceptButton } }
                }
            };
            photoActions.SetBinding(VisualElement.IsVisibleProperty, "ShowTakePhoto");

            var resultsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            resultsGrid.Children.Add(resultsCountLabel, 0, 0);
            resultsGrid.Children.Add(filterListView, 0, 1);
            resultsGrid.Children.Add(listView, 0, 2);
            resultsGrid.Children.Add(noResultsGrid, 0, 0);
            Grid.SetRowSpan(noResultsGrid, 3);
            resultsGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowImageSearchResults");

            // Busy overlay
            animationView = new AnimationView
            {
                Animation = "spinner.json",
                RepeatMode = RepeatMode.Infinite,
                AutoPlay = true,
                WidthRequest = 250,
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var busyGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 100),
                BackgroundColor = Color.FromHex("#99FFFFFF")
            };
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy", BindingMode.OneWay);
            busyGrid.Children.Add(animationView, 0, 1);

            // Offline notice
            var noInternetGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, new ReverseBoolConverter()));
            noInternetGrid.Children.Add(new NoInternet());

            var layoutRoot = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            layoutRoot.Children.Add(header, 0, 0);
            layoutRoot.Children.Add(photoPreview, 0, 1);
            layoutRoot.Children.Add(resultsGrid, 0, 1);
            layoutRoot.Children.Add(photoActions, 0, 2);
            layoutRoot.Children.Add(busyGrid, 0, 0);
            Grid.SetRowSpan(busyGrid, 3);
            layoutRoot.Children.Add(noInternetGrid, 0, 0);
            Grid.SetRowSpan(noInternetGrid, 3);

            Content = new Grid { Children = { layoutRoot } };
        }

        /// <summary>
        /// Takes a photo (a new photo first clears the last results) and shows it with the coin/note
        /// choice and accept/cancel; a cancelled capture changes nothing.
        /// </summary>
        private async void OnTakePhotoClicked(object sender, EventArgs e)
        {
            // The cast throws if the binding context is not a CameraPageModel.
            var model = (CameraPageModel)BindingContext;
            if (model.IsNewPhoto)
                model.ResetTakePhoto();

            await CrossMedia.Current.Initialize();
            using var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());
            if (photo == null)
                return;

            using var stream = photo.GetStream();
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            var imageData = memory.ToArray();
            model.ImageData = imageData;
            // The photo and its stream are disposed when the method returns, so the source opens a
            // fresh stream over the copied bytes each time it is read.
            model.ImageSource = ImageSource.FromStream(() => new MemoryStream(imageData));
            model.ShowTakePhoto = true;
        }
    }
}
