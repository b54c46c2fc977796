using System.Collections.Generic;
using Lornefen.Controls;
using Lornefen.Converters;
using Lottie.Forms;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen
{
    public partial class SearchPage : ContentPage
    {
        private SearchPage ThisPage;
        private SearchBar searchBar;
        private SfListView listView;
        private AnimationView animationView;

        private void InitializeComponent()
        {
            var pageBackground = Color.FromHex("#F6F7FB");
            var accentColor = Color.FromHex("#1E134E");

            var stringToBoolConverter = new StringToBoolConverter();
            Resources.Add("StringToMovementArrowConverter", new StringToMovementArrowConverter());
            Resources.Add("CatalogDisplayNameConverter", new CatalogDisplayNameConverter());
            Resources.Add("ImageUrlConverter", new ImageUrlConverter());
            Resources.Add("ItemTypeToColorConverter", new ItemTypeToColorConverter());
            Resources.Add("StringToBoolConverter", stringToBoolConverter);
            Resources.Add("StringToFormattedPrice", new StringToFormattedPrice());

            BackgroundColor = pageBackground;

            var rootGrid = new Grid();
            var headerGrid = new Grid();
            var searchFrame = new Frame();
            var filterListView = new SfListView();
            var noInternet = new NoInternet();

            ThisPage = this;
            searchBar = new SearchBar();
            listView = new SfListView();
            animationView = new AnimationView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void RegisterName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            RegisterName("ThisPage", this);
            RegisterName("searchBar", searchBar);
            RegisterName("listView", listView);
            RegisterName("animationView", animationView);

            rootGrid.RowSpacing = 0;
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header: back button and search box
            Grid.SetRow(headerGrid, 0);
            headerGrid.BackgroundColor = pageBackground;
            headerGrid.Padding = new Thickness(16, 16);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backImage = new Image
            {
                Source = "backIcon.png",
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(backImage, 0);
            var backTapGesture = new TapGestureRecognizer();
            backTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnBackButtonTapped"));
            backImage.GestureRecognizers.Add(backTapGesture);
            headerGrid.Children.Add(backImage);

            searchFrame.Padding = new Thickness(0);
            searchFrame.Margin = new Thickness(2, 0, 0, 0);
            Grid.SetColumn(searchFrame, 1);
            searchFrame.HasShadow = false;
            searchFrame.CornerRadius = 8f;
            searchFrame.HeightRequest = 60;
            searchFrame.BorderColor = Color.Red;

            searchBar.BackgroundColor = Color.White;
            searchBar.Margin = new Thickness(10);
            searchBar.Placeholder = "Search Values";
            searchBar.CancelButtonColor = accentColor;
            searchBar.PlaceholderColor = accentColor;
            searchBar.TextColor = accentColor;
            searchBar.HorizontalTextAlignment = TextAlignment.Center;
            searchBar.SetBinding(SearchBar.SearchCommandProperty, new Binding("PerformSearch"));
            searchBar.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding("Text", source: searchBar));
            searchBar.TextChanged += searchBar_TextChanged;

            var searchFontSize = new OnPlatform<double>();
            searchFontSize.Platforms.Add(new On
            {
                Platform = new List<string> { "Android", "iOS" },
                Value = new OnIdiom<double> { Phone = 16d, Tablet = 18d }
            });
            searchBar.FontSize = searchFontSize;

            searchFrame.Content = searchBar;
            headerGrid.Children.Add(searchFrame);
            rootGrid.Children.Add(headerGrid);

            // Result count
            var resultsCountLabel = new Label();
            Grid.SetRow(resultsCountLabel, 1);
            resultsCountLabel.SetBinding(Label.TextProperty, new Binding("ResultsCount"));
            resultsCountLabel.Margin = new Thickness(16, 0, 0, 0);
            resultsCountLabel.FontAttributes = FontAttributes.Bold;
            resultsCountLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            rootGrid.Children.Add(resultsCountLabel);

            // Filter categories
            Grid.SetRow(filterListView, 2);
            filterListView.HeightRequest = 80;
            filterListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            filterListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ResultsCount", converter: stringToBoolConverter));
            filterListView.IsScrollBarVisible = false;
            filterListView.ItemSpacing = new Thickness(14);
            filterListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("FilterCategories"));
            filterListView.Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal;
            filterListView.AutoFitMode = AutoFitMode.Height;

            var filterTemplateLoader = new pg { root = this };
            var filterTemplate = new DataTemplate(filterTemplateLoader.LoadDataTemplate);
            filterTemplateLoader.parentValues = new object[] { filterTemplate, filterListView, rootGrid, this };
            filterListView.ItemTemplate = filterTemplate;
            rootGrid.Children.Add(filterListView);

            // Search results
            listView.AutoFitMode = AutoFitMode.DynamicHeight;
            listView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            Grid.SetRow(listView, 3);
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SearchResults"));
            listView.LayoutManager = new GridLayout
            {
                SpanCount = Device.Idiom == TargetIdiom.Tablet ? 2 : 1
            };

            var resultTemplateLoader = new ph { root = this };
            var resultTemplate = new DataTemplate(resultTemplateLoader.LoadDataTemplate);
            resultTemplateLoader.parentValues = new object[] { resultTemplate, listView, rootGrid, this };
            listView.ItemTemplate = resultTemplate;
            rootGrid.Children.Add(listView);

            // No results notice
            var noResultsGrid = new Grid();
            Grid.SetRow(noResultsGrid, 1);
            Grid.SetRowSpan(noResultsGrid, 3);
            noResultsGrid.VerticalOptions = LayoutOptions.StartAndExpand;
            noResultsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNoResults"));

            var noResultsStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0
            };
            noResultsStack.Children.Add(new Image
            {
                Source = "noResults.png",
                HeightRequest = 190
            });
            noResultsStack.Children.Add(new Label
            {
                Text = "No results to show",
                Style = (Style)Application.Current.Resources["MainSubTitleStyle"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            });
            noResultsStack.Children.Add(new Label
            {
                Text = "Please check spelling or try\ndifferent keywords",
                HorizontalTextAlignment = TextAlignment.Center
            });
            noResultsGrid.Children.Add(noResultsStack);
            rootGrid.Children.Add(noResultsGrid);

            // Busy overlay
            var busyGrid = new Grid();
            busyGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRowSpan(busyGrid, 4);
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            busyGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            busyGrid.Padding = new Thickness(0, 0, 0, 100);
            busyGrid.BackgroundColor = Color.FromRgba(1d, 1d, 1d, 0.6d);

            Grid.SetRow(animationView, 1);
            animationView.SetValue(AnimationView.AnimationProperty, "spinner.json");
            animationView.SetValue(AnimationView.RepeatModeProperty, RepeatMode.Reverse);
            animationView.SetValue(AnimationView.AutoPlayProperty, true);
            animationView.WidthRequest = 250;
            animationView.HeightRequest = 250;
            animationView.VerticalOptions = LayoutOptions.FillAndExpand;
            animationView.HorizontalOptions = LayoutOptions.FillAndExpand;
            busyGrid.Children.Add(animationView);
            rootGrid.Children.Add(busyGrid);

            // Connection overlay
            var noInternetGrid = new Grid();
            Grid.SetRow(noInternetGrid, 0);
            Grid.SetRowSpan(noInternetGrid, 4);
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, new ReverseBoolConverter()));
            noInternetGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            noInternetGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            noInternetGrid.Children.Add(noInternet);
            rootGrid.Children.Add(noInternetGrid);

            Content = rootGrid;
        }
    }
}
