/*
 * Builds the series results page in code: a header of tap-bound icons, breadcrumb chips, a results
 * list with two columns on tablets, and an overlay bound to IsInternet.
 */
#pragma warning disable CS1591

using System.Collections.ObjectModel;
using Lornefen.Controls;
using Lornefen.Converters;
using Sharpnado.Shades;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen {
    
    
    public partial class SeriesResultsPage : ContentPage {
        /// <summary>
        /// Assigns the ThisPage and listView fields, so they stay unset until this runs.
        /// </summary>
        private void InitializeComponent() {
            var pageBackground = Color.FromRgb(246, 247, 251);
            var accentRed = Color.FromRgb(239, 51, 68);
            var mutedPurple = Color.FromRgb(100, 92, 135);

            var rootGrid = new Grid();
            var resultsListView = new SfListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);
            if (StyleId == null)
            {
                StyleId = "ThisPage";
            }
            nameScope.RegisterName("listView", resultsListView);
            if (resultsListView.StyleId == null)
            {
                resultsListView.StyleId = "listView";
            }
            ThisPage = this;
            listView = resultsListView;

            BackgroundColor = pageBackground;
            Resources.Add("StringToMovementArrowConverter", new StringToMovementArrowConverter());
            Resources.Add("CatalogDisplayNameConverter", new CatalogDisplayNameConverter());
            Resources.Add("ImageUrlConverter", new ImageUrlConverter());
            Resources.Add("ItemTypeToColorConverter", new ItemTypeToColorConverter());
            Resources.Add("StringToBoolConverter", new StringToBoolConverter());
            Resources.Add("ReverseBoolConverter", new ReverseBoolConverter());
            Resources.Add("IntToBoolConverter", new IntToBoolConverter());
            Resources.Add("ReverseIntToBoolConverter", new ReverseIntToBoolConverter());
            Resources.Add("ArrayToBoolConverter", new ArrayToBoolConverter());
            Resources.Add("SerieResultExpanderImageConverter", new SerieResultExpanderImageConverter());

            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar
            var headerGrid = new Grid
            {
                BackgroundColor = pageBackground,
                Padding = new Thickness(16, 16)
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backButton = new Image
            {
                Source = "backIcon.png",
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(backButton, 0);
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnBackButtonTapped");
            backButton.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backButton);

            var logo = new Image
            {
                Source = "mainLogo.png",
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(logo, 1);
            headerGrid.Children.Add(logo);

            var searchStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 12
            };
            Grid.SetColumn(searchStack, 2);
            var searchImage = new Image
            {
                Source = "search.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                WidthRequest = 32,
                HeightRequest = 32
            };
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnSearchTapped");
            searchImage.GestureRecognizers.Add(searchTap);
            searchStack.Children.Add(searchImage);
            var filterImage = new Image { Source = "filter.png", WidthRequest = 32, HeightRequest = 32 };
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnFilterButtonTapped");
            filterImage.GestureRecognizers.Add(filterTap);
            searchStack.Children.Add(filterImage);
            headerGrid.Children.Add(searchStack);

            var cameraStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Spacing = 12
            };
            Grid.SetColumn(cameraStack, 3);
            cameraStack.SetBinding(VisualElement.IsVisibleProperty, "IsBetaTester");
            var cameraImage = new Image
            {
                Source = "camera.png",
                WidthRequest = 32,
                HeightRequest = 32
            };
            var cameraTap = new TapGestureRecognizer();
            cameraTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnCameraTapped");
            cameraImage.GestureRecognizers.Add(cameraTap);
            cameraStack.Children.Add(cameraImage);
            headerGrid.Children.Add(cameraStack);
            rootGrid.Children.Add(headerGrid);

            // Content area
            var contentGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = pageBackground
            };
            Grid.SetRow(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var topStack = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 12)
            };
            Grid.SetRow(topStack, 0);

            var breadCrumbs = new SfChipGroup
            {
                VerticalOptions = LayoutOptions.Start,
                ChipPadding = new Thickness(8, 8, 0, 0),
                Margin = new Thickness(18, 4, 18, 4),
                ChipTextSize = 13d,
                ChipBackgroundColor = Color.FromRgb(236, 236, 245),
                ChipTextColor = mutedPurple,
                Type = SfChipsType.Action,
                DisplayMemberPath = "Name"
            };
            breadCrumbs.SetBinding(SfChipGroup.CommandProperty, "OnBreadCrumbItemTapped");
            breadCrumbs.SetBinding(SfChipGroup.ItemsSourceProperty, "TopTabs");
            breadCrumbs.ChipLayout = new FlexLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start,
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start
            };
            topStack.Children.Add(breadCrumbs);

            var summaryGrid = new Grid();
            Grid.SetRow(summaryGrid, 1);
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var seriesNameLabel = new Label
            {
                Margin = new Thickness(18, 0, 0, 8),
                Style = (Style)Application.Current.Resources["DashboardLabelStyle"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(seriesNameLabel, 0);
            seriesNameLabel.SetBinding(Label.TextProperty, "SeriesName");
            summaryGrid.Children.Add(seriesNameLabel);

            var totalResultsLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 8),
                Style = (Style)Application.Current.Resources["DashboardLabelBoldStyle"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(totalResultsLabel, 1);
            totalResultsLabel.SetBinding(Label.TextProperty, "TotalResults");
            summaryGrid.Children.Add(totalResultsLabel);

            var priceGridButton = new SfButton();
            priceGridButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(15));
            Grid.SetColumn(priceGridButton, 2);
            priceGridButton.SetValue(SfButton.TextProperty, "Price Grid (Beta)");
            priceGridButton.SetBinding(VisualElement.IsVisibleProperty, "IsBetaTester");
            priceGridButton.SetValue(SfButton.BackgroundColorProperty, Color.Transparent);
            priceGridButton.SetValue(SfButton.TextColorProperty, accentRed);
            priceGridButton.SetValue(SfButton.BorderWidthProperty, 1d);
            priceGridButton.SetValue(SfButton.FontAttributesProperty, FontAttributes.Bold);
            priceGridButton.SetValue(SfButton.BorderColorProperty, accentRed);
            priceGridButton.SetBinding(SfButton.CommandProperty, "OnPriceGridTapped");
            summaryGrid.Children.Add(priceGridButton);

            topStack.Children.Add(summaryGrid);
            contentGrid.Children.Add(topStack);

            // Results list
            var resultsGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid.SetRow(resultsGrid, 1);
            resultsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            resultsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRowSpan(resultsListView, 2);
            resultsListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            resultsListView.AutoFitMode = AutoFitMode.DynamicHeight;
            resultsListView.SizeChanged += listView_SizeChanged;
            resultsListView.SetBinding(SfListView.ItemsSourceProperty, "SeriesResults");
            resultsListView.LayoutManager = new GridLayout
            {
                SpanCount = Device.Idiom == TargetIdiom.Tablet ? 2 : 1
            };

            var itemTemplate = new DataTemplate(CreateSeriesItemView);
            resultsListView.ItemTemplate = itemTemplate;
            resultsGrid.Children.Add(resultsListView);

            var separatorShadow = new Shadows
            {
                CornerRadius = 0,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, -1, 0, 0)
            };
            Grid.SetRow(separatorShadow, 0);
            separatorShadow.SetValue(Shadows.ShadesProperty, new ReadOnlyCollection<Shade>(new[]
            {
                new Shade
                {
                    Offset = new Point(0, 4),
                    BlurRadius = 10d,
                    Opacity = 0.8d,
                    Color = mutedPurple
                }
            }));
            var separatorGrid = new Grid
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Start
            };
            separatorGrid.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 1,
                BackgroundColor = Color.FromRgb(162, 155, 191)
            });
            separatorShadow.Content = separatorGrid;
            resultsGrid.Children.Add(separatorShadow);

            contentGrid.Children.Add(resultsGrid);
            rootGrid.Children.Add(contentGrid);

            // Offline overlay
            var noInternetGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noInternetGrid, 0);
            Grid.SetRowSpan(noInternetGrid, 4);
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, new ReverseBoolConverter()));
            noInternetGrid.Children.Add(new NoInternet());
            rootGrid.Children.Add(noInternetGrid);

            Content = rootGrid;
        }
    }
}
