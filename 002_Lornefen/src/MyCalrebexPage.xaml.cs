/*
 * Builds the favourites and recent-searches page in code, with nothing loaded from XAML. It has a
 * header with a back button, a two-tab selector, two list grids that share row 2, and an overlay
 * over all three rows that shows when IsInternet is false. Which list grid is visible, which tab
 * is highlighted and what the commands do all come from bindings to the page's BindingContext.
 * InitializeComponent must add the converters to Resources before CreateTab reads them, and must
 * set ThisPage before any binding uses it as its source.
 */
using Lornefen.Controls;
using Lornefen.Converters;
using Lornefen.Models;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCalrebexPage : ContentPage
    {
        /// <summary>
        /// Assigned first in InitializeComponent and used as the binding source for the tab colours
        /// and the recent-list swipe command. Inside list templates this lets bindings reach the
        /// page's BindingContext rather than the item's.
        /// </summary>
        private MyCalrebexPage ThisPage;
        private SfListView listView;
        private DataTemplate RightSwipeTemplate;

        public MyCalrebexPage()
        {
            InitializeDataTemplate();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ThisPage = this;
            // x:Name="ThisPage": the favourite tiles (jg) find the page by this name.
            NameScope.SetNameScope(this, new NameScope());
            ((INameScope)NameScope.GetNameScope(this)).RegisterName("ThisPage", this);
            BackgroundColor = Color.FromHex("#F6F7FB");

            Resources.Add("StringToMovementArrowConverter", new StringToMovementArrowConverter());
            Resources.Add("CatalogDisplayNameConverter", new CatalogDisplayNameConverter());
            Resources.Add("ImageUrlConverter", new ImageUrlConverter());
            Resources.Add("ItemTypeToColorConverter", new ItemTypeToColorConverter());
            Resources.Add("StringToBoolConverter", new StringToBoolConverter());
            Resources.Add("StringToFormattedPrice", new StringToFormattedPrice());
            Resources.Add("SelectedIndexToBgColor", new SelectedIndexToBgColor());
            Resources.Add("SelectedIndexToTextColor", new SelectedIndexToTextColor());

            var rootGrid = new Grid { Padding = new Thickness(4) };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header with back button and title
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

            var backButton = new StackLayout
            {
                Padding = new Thickness(3),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(-3, 0, 0, 0)
            };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnBackButtonTapped");
            backButton.GestureRecognizers.Add(backTap);
            backButton.Children.Add(new Image
            {
                Source = "backIcon.png",
                HeightRequest = 32,
                WidthRequest = 32,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 0, 0),
                Text = "Favorites & Recent Searches",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "MainSubTitleStyle");
            headerGrid.Children.Add(titleLabel);

            rootGrid.Children.Add(headerGrid);

            // Tab selector
            var tabsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(8, 18, 8, 0)
            };
            Grid.SetRow(tabsGrid, 1);
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var tabsFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(6, 4, 6, 4),
                CornerRadius = 16,
                Margin = new Thickness(0, 22, 0, 0),
                BackgroundColor = Color.FromHex("#ECECF5")
            };

            var tabButtonsGrid = new Grid();
            tabButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabButtonsGrid.Children.Add(CreateTab("Favorites", "0", 0));
            tabButtonsGrid.Children.Add(CreateTab("Recently Viewed", "1", 1));

            tabsFrame.Content = tabButtonsGrid;
            tabsGrid.Children.Add(tabsFrame);
            rootGrid.Children.Add(tabsGrid);

            // Favorites
            var favoritesGrid = new Grid();
            Grid.SetRow(favoritesGrid, 2);
            favoritesGrid.SetBinding(VisualElement.IsVisibleProperty, "FavsIsVisible");

            listView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsScrollBarVisible = false,
                AllowSwiping = true
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "FavoriteEntries");
            var favoritesLayout = new GridLayout();
            favoritesLayout.SetBinding(GridLayout.SpanCountProperty, "SpanCount");
            listView.LayoutManager = favoritesLayout;
            listView.ItemTemplate = new DataTemplate(new jg { parentValues = new object[] { this } }.LoadDataTemplate);
            RightSwipeTemplate = CreateDeleteEntrySwipeTemplate();
            listView.RightSwipeTemplate = RightSwipeTemplate;
            favoritesGrid.Children.Add(listView);

            var noFavoritesLabel = CreateEmptyLabel("Nothing to see here!\nAdd items to your favorites to see them here.");
            noFavoritesLabel.SetBinding(VisualElement.IsVisibleProperty, "NoFavsAvailable");
            favoritesGrid.Children.Add(noFavoritesLabel);

            rootGrid.Children.Add(favoritesGrid);

            // Recently viewed
            var recentGrid = new Grid();
            Grid.SetRow(recentGrid, 2);
            recentGrid.SetBinding(VisualElement.IsVisibleProperty, "RecentIsVisible");

            var recentListView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsScrollBarVisible = false,
                AllowSwiping = true
            };
            recentListView.SetValue(Grid.RowSpacingProperty, 20d);
            recentListView.SetBinding(SfListView.ItemsSourceProperty, "RecentlyViewedItems");
            recentListView.LayoutManager = new GridLayout
            {
                SpanCount = Device.Idiom == TargetIdiom.Tablet ? 4 : 2
            };
            recentListView.ItemTemplate = DataTemplate;
            recentListView.RightSwipeTemplate = new DataTemplate(LoadRecentSwipeTemplate);
            recentGrid.Children.Add(recentListView);

            var noRecentLabel = CreateEmptyLabel("Nothing to see here!\nRecently viewed items appear here.");
            noRecentLabel.SetBinding(VisualElement.IsVisibleProperty, "NoRecentAvailable");
            recentGrid.Children.Add(noRecentLabel);

            rootGrid.Children.Add(recentGrid);

            // No connection overlay
            var noInternetGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noInternetGrid, 0);
            Grid.SetRowSpan(noInternetGrid, 3);
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, new ReverseBoolConverter()));
            noInternetGrid.Children.Add(new NoInternet());

            rootGrid.Children.Add(noInternetGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// The tab index is passed as a string so that the same value serves as the converter
        /// parameter and the tap command parameter. For example, "Recently Viewed" gets "1" and
        /// sits in column 1.
        /// </summary>
        private Frame CreateTab(string text, string index, int column)
        {
            var tabFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 14,
                Padding = new Thickness(0, 6, 0, 6)
            };
            Grid.SetColumn(tabFrame, column);
            // This reads the converter from Resources, so it only works after InitializeComponent
            // has added that key.
            tabFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding(
                "BindingContext.SelectedTab",
                converter: (IValueConverter)Resources["SelectedIndexToBgColor"],
                converterParameter: index,
                source: ThisPage));

            var tabTap = new TapGestureRecognizer { CommandParameter = index };
            // This binding has no explicit source, so it resolves against the BindingContext the
            // frame inherits from the page.
            tabTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnTabSelected");
            tabFrame.GestureRecognizers.Add(tabTap);

            var tabLabel = new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            tabLabel.SetBinding(Label.TextColorProperty, new Binding(
                "BindingContext.SelectedTab",
                converter: (IValueConverter)Resources["SelectedIndexToTextColor"],
                converterParameter: index,
                source: ThisPage));

            tabFrame.Content = tabLabel;
            return tabFrame;
        }

        /// <summary>
        /// The caller binds IsVisible, so the label itself never decides when it shows.
        /// </summary>
        private Label CreateEmptyLabel(string text)
        {
            return new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(20, 0, 20, 0),
                Text = text
            };
        }

        /// <summary>
        /// The recently viewed list's delete swipe (the lines of MyCalrebexPage.xaml): a red
        /// "Delete" whose tap deletes the swiped entry.
        /// </summary>
        private View LoadRecentSwipeTemplate()
        {
            var deleteLabel = new Label { Text = "Delete", TextColor = Color.White, LineBreakMode = LineBreakMode.TailTruncation };
            Grid.SetColumn(deleteLabel, 0);
            var deleteButtonGrid = new Grid { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(6) };
            deleteButtonGrid.Children.Add(deleteLabel);
            var deleteTap = new TapGestureRecognizer();
            // Within a swipe template the BindingContext is the swiped item. The command is
            // therefore taken from the page's BindingContext through ThisPage, while "." passes
            // the item itself as the parameter.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnDeleteRecentItemTapped", source: ThisPage));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteButtonGrid.GestureRecognizers.Add(deleteTap);
            var deleteBackgroundGrid = new Grid { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Red };
            Grid.SetColumn(deleteBackgroundGrid, 0);
            deleteBackgroundGrid.Children.Add(deleteButtonGrid);
            var swipeGrid = new Grid();
            swipeGrid.Children.Add(deleteBackgroundGrid);
            return swipeGrid;
        }
    }
}
