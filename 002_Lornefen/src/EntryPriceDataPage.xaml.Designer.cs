using Lornefen.Controls;
using Lornefen.Converters;
using Lottie.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen
{
    /// <summary>
    /// The page has no XAML: its views are built here.
    /// </summary>
    public partial class EntryPriceDataPage
    {
        ContentPage ThisPage;
        SfListView modalGallery;
        ContentView Popover;

        /// <summary>
        /// Builds one auction row; parentValues are the views searched for "ThisPage".
        /// </summary>
        private sealed partial class jc
        {
            internal object[] parentValues;
        }

        void InitializeComponent()
        {
            var reverseBoolConverter = new ReverseBoolConverter();

            ThisPage = this;
            modalGallery = new SfListView();
            Popover = new ContentView { IsVisible = false };
            var auctionList = new SfListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);
            nameScope.RegisterName("modalGallery", modalGallery);
            nameScope.RegisterName("Popover", Popover);
            nameScope.RegisterName("auctionList", auctionList);

            BackgroundColor = Color.FromHex("#F6F7FB");

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header: back button, logo, search and camera icons, the bookmark heart, and the breadcrumb chips below
            var headerGrid = new Grid { BackgroundColor = Color.White, Padding = new Thickness(16, 16) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            var backImage = new Image { Source = "backIcon.png", WidthRequest = 32, HeightRequest = 32, HorizontalOptions = LayoutOptions.StartAndExpand };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnBackButtonTapped"));
            backImage.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backImage);
            var logo = new Image { Source = "mainLogo.png", HeightRequest = 45, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetColumn(logo, 1);
            headerGrid.Children.Add(logo);
            var heartImage = new Image { WidthRequest = 28, HeightRequest = 28, HorizontalOptions = LayoutOptions.EndAndExpand };
            Grid.SetColumn(heartImage, 3);
            heartImage.SetBinding(Image.SourceProperty, new Binding("HeartIcon"));
            heartImage.SetBinding(VisualElement.OpacityProperty, new Binding("HeartOpacity"));
            heartImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoggedIn"));
            var heartTap = new TapGestureRecognizer();
            heartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnBookmarkTapped"));
            heartImage.GestureRecognizers.Add(heartTap);
            headerGrid.Children.Add(heartImage);
            var iconStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 12 };
            Grid.SetColumn(iconStack, 2);
            foreach (var (icon, command) in new[] { ("search.png", "OnSearchTapped"), ("camera.png", "OnCameraTapped") })
            {
                var iconImage = new Image { Source = icon, WidthRequest = 32, HeightRequest = 32 };
                var iconTap = new TapGestureRecognizer();
                iconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(command));
                iconImage.GestureRecognizers.Add(iconTap);
                iconStack.Children.Add(iconImage);
            }
            headerGrid.Children.Add(iconStack);
            var breadCrumbs = new SfChipGroup
            {
                ChipPadding = new Thickness(8, 8, 0, 0),
                Margin = new Thickness(2, 4, 2, 0),
                ChipTextSize = 13d,
                ChipBackgroundColor = Color.FromRgb(236, 236, 245),
                ChipTextColor = Color.FromRgb(100, 92, 135),
                Type = SfChipsType.Action,
                DisplayMemberPath = "Name",
                ChipLayout = new FlexLayout { Direction = FlexDirection.Row, Wrap = FlexWrap.Wrap, JustifyContent = FlexJustify.Start }
            };
            Grid.SetRow(breadCrumbs, 1);
            Grid.SetColumnSpan(breadCrumbs, 4);
            breadCrumbs.SetBinding(SfChipGroup.CommandProperty, new Binding("OnBreadCrumbItemTapped"));
            breadCrumbs.SetBinding(SfChipGroup.ItemsSourceProperty, new Binding("TopTabs"));
            headerGrid.Children.Add(breadCrumbs);
            rootGrid.Children.Add(headerGrid);

            var content = new StackLayout { Spacing = 12, Padding = new Thickness(0, 0, 0, 18) };

            var titleLabel = new Label { Style = (Style)Application.Current.Resources["MainTitleStyle"], Margin = new Thickness(18, 18, 18, 0) };
            titleLabel.SetBinding(Label.TextProperty, new Binding("PageTitle"));
            content.Children.Add(titleLabel);
            var gradeLabel = new Label { Style = (Style)Application.Current.Resources["MainSubTitleStyle"], Margin = new Thickness(18, 0) };
            gradeLabel.SetBinding(Label.TextProperty, new Binding("InitData.ItemGradeLabel"));
            content.Children.Add(gradeLabel);

            // A guest is offered the sign-in instead of the heart
            var signInStack = new StackLayout { Margin = new Thickness(18, 0) };
            signInStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoggedIn", converter: reverseBoolConverter));
            signInStack.Children.Add(new Label { Text = "Sign in to add this item to your favorites.", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            var signInButton = new Button { Text = "Sign in", TextColor = Color.White, BackgroundColor = Color.FromHex("#291C64"), CornerRadius = 8 };
            signInButton.SetBinding(Button.CommandProperty, new Binding("OnSignInButtonTapped"));
            signInStack.Children.Add(signInButton);
            content.Children.Add(signInStack);

            // Pictures: one at a time with back/next arrows; a tap or "View more" opens the gallery
            var imagesGrid = new Grid { HeightRequest = 200, Margin = new Thickness(18, 0) };
            imagesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
            imagesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            imagesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
            imagesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasImages"));
            var previousImage = new Image { Source = "backIcon.png", WidthRequest = 24, HeightRequest = 24 };
            var previousTap = new TapGestureRecognizer();
            previousTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnBackImageTapped"));
            previousImage.GestureRecognizers.Add(previousTap);
            imagesGrid.Children.Add(previousImage);
            var carousel = new CarouselView { IsSwipeEnabled = false };
            Grid.SetColumn(carousel, 1);
            carousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Images"));
            carousel.SetBinding(CarouselView.PositionProperty, new Binding("ImageIdx", BindingMode.OneWay));
            carousel.ItemTemplate = new DataTemplate(() =>
            {
                var image = new Image { Aspect = Aspect.AspectFit };
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                var imageTap = new TapGestureRecognizer();
                imageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnImageTapped", source: ThisPage));
                imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                image.GestureRecognizers.Add(imageTap);
                return image;
            });
            imagesGrid.Children.Add(carousel);
            var nextImage = new Image { Source = "right.png", WidthRequest = 16, HeightRequest = 16 };
            Grid.SetColumn(nextImage, 2);
            var nextTap = new TapGestureRecognizer();
            nextTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnNextImageTapped"));
            nextImage.GestureRecognizers.Add(nextTap);
            imagesGrid.Children.Add(nextImage);
            content.Children.Add(imagesGrid);
            var viewMoreLabel = new Label { Text = "View more", FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#291C64"), HorizontalOptions = LayoutOptions.CenterAndExpand };
            viewMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanViewMore"));
            var viewMoreTap = new TapGestureRecognizer();
            viewMoreTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnViewMoreTapped"));
            viewMoreLabel.GestureRecognizers.Add(viewMoreTap);
            content.Children.Add(viewMoreLabel);

            // Auction records: a tap opens the lot
            content.Children.Add(new Label { Text = "Auction results", Style = (Style)Application.Current.Resources["MainSubTitleStyle"], Margin = new Thickness(18, 12, 18, 0) });
            auctionList.AutoFitMode = AutoFitMode.Height;
            auctionList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            auctionList.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListPrices"));
            auctionList.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAuctionResults"));
            var rowLoader = new jc();
            var rowTemplate = new DataTemplate(rowLoader.LoadDataTemplate);
            rowLoader.parentValues = new object[] { rowTemplate, auctionList, rootGrid, this };
            auctionList.ItemTemplate = rowTemplate;
            content.Children.Add(auctionList);
            var noAuctionsLabel = new Label { Text = "No auction results for this grade.", HorizontalTextAlignment = TextAlignment.Center };
            noAuctionsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAuctionResults", converter: reverseBoolConverter));
            content.Children.Add(noAuctionsLabel);

            var scroll = new ScrollView { Content = content };
            Grid.SetRow(scroll, 1);
            rootGrid.Children.Add(scroll);

            // Gallery over the whole page
            rootGrid.Children.Add(GalleryOverlay.Build(modalGallery, CreateGalleryItemTemplate(), "AllImages"));

            Grid.SetRowSpan(Popover, 2);
            rootGrid.Children.Add(Popover);

            // Busy overlay
            var busyGrid = new Grid { BackgroundColor = Color.FromRgba(1d, 1d, 1d, 0.6d), Padding = new Thickness(0, 0, 0, 100) };
            Grid.SetRowSpan(busyGrid, 2);
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            busyGrid.Children.Add(new AnimationView { Animation = "spinner.json", RepeatMode = RepeatMode.Reverse, AutoPlay = true, WidthRequest = 250, HeightRequest = 250 });
            rootGrid.Children.Add(busyGrid);

            // Connection overlay
            var noInternetGrid = new Grid();
            Grid.SetRowSpan(noInternetGrid, 2);
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, reverseBoolConverter));
            noInternetGrid.Children.Add(new NoInternet());
            rootGrid.Children.Add(noInternetGrid);

            Content = rootGrid;
        }
    }
}
