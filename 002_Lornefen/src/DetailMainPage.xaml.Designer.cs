using Lornefen.Controls;
using Lornefen.Converters;
using Lottie.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen
{
    /// <summary>
    /// The page has no XAML: its views are built here from the column, gallery and coin-date
    /// templates of the code-behind.
    /// </summary>
    public partial class DetailMainPage : ContentPage
    {
        ContentPage ThisPage;
        SfDataGrid dataGrid;
        Frame GridFrame;
        SfListView secondList;
        SfChart TopChart;
        SfListView modalGallery;

        private void InitializeComponent()
        {
            var pageBackground = Color.FromHex("#F6F7FB");
            var arrayToBoolConverter = new ArrayToBoolConverter();

            ThisPage = this;
            dataGrid = new SfDataGrid();
            GridFrame = new Frame();
            secondList = new SfListView();
            TopChart = new SfChart();
            modalGallery = new SfListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);
            nameScope.RegisterName("dataGrid", dataGrid);
            nameScope.RegisterName("GridFrame", GridFrame);
            nameScope.RegisterName("secondList", secondList);
            nameScope.RegisterName("TopChart", TopChart);
            nameScope.RegisterName("modalGallery", modalGallery);

            BackgroundColor = pageBackground;

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header: back button and logo
            var headerGrid = new Grid { BackgroundColor = Color.White, Padding = new Thickness(16, 16) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            var backImage = new Image { Source = "backIcon.png", WidthRequest = 32, HeightRequest = 32, HorizontalOptions = LayoutOptions.StartAndExpand };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnBackButtonTapped"));
            backImage.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backImage);
            var logo = new Image { Source = "mainLogo.png", HeightRequest = 45, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetColumn(logo, 1);
            headerGrid.Children.Add(logo);
            rootGrid.Children.Add(headerGrid);

            var content = new StackLayout { Spacing = 12, Padding = new Thickness(0, 0, 0, 18) };

            var titleLabel = new Label { Style = (Style)Application.Current.Resources["MainTitleStyle"], Margin = new Thickness(18, 18, 18, 0) };
            titleLabel.SetBinding(Label.TextProperty, new Binding("PageTitle"));
            content.Children.Add(titleLabel);
            var mintageLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), Margin = new Thickness(18, 0) };
            mintageLabel.SetBinding(Label.TextProperty, new Binding("Entry.Mintage", stringFormat: "Mintage: {0}"));
            content.Children.Add(mintageLabel);
            var rarityLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), Margin = new Thickness(18, 0) };
            rarityLabel.SetBinding(Label.TextProperty, new Binding("Entry.Rarity", stringFormat: "Rarity: {0}"));
            content.Children.Add(rarityLabel);

            // Pictures of the entry; a tap opens the gallery
            secondList.HeightRequest = 110;
            secondList.Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal;
            secondList.ItemSize = 122;
            secondList.IsScrollBarVisible = false;
            secondList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            secondList.ItemTemplate = new DataTemplate(LoadImageTemplate);
            secondList.SetBinding(SfListView.ItemsSourceProperty, new Binding("Images"));
            secondList.SetBinding(VisualElement.IsVisibleProperty, new Binding("Images", converter: arrayToBoolConverter));
            content.Children.Add(secondList);

            // Coin dates of the series; a tap shows that date's entry
            var coinDateList = new SfListView
            {
                HeightRequest = 50,
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                ItemSize = 160,
                ItemSpacing = new Thickness(6, 0),
                IsScrollBarVisible = false,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(LoadCoinDateTemplate)
            };
            nameScope.RegisterName("coinDateList", coinDateList);
            coinDateList.SetBinding(SfListView.ItemsSourceProperty, new Binding("CoinDates"));
            coinDateList.SetBinding(VisualElement.IsVisibleProperty, new Binding("CoinDates", converter: arrayToBoolConverter));
            content.Children.Add(coinDateList);

            // Grade table: a row tap opens that grade's price data
            dataGrid.AutoGenerateColumns = false;
            dataGrid.ColumnSizer = ColumnSizer.Star;
            dataGrid.RowHeight = 40;
            dataGrid.HeaderRowHeight = 50;
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "GradeLabel", HeaderTemplate = LoadDataTemplate(), CellTemplate = LoadLornefenDataTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "CPG", HeaderTemplate = LoadLornefenHasCPGDataTemplate(), CellTemplate = CreateCpgTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "Grey", HeaderTemplate = CreateGreyTitleTemplate(), CellTemplate = CreateGreyTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "Green", HeaderTemplate = new DataTemplate(CreateGreenHeaderTemplate), CellTemplate = new DataTemplate(CreateGreenValueTemplate) });
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "BlueP", HeaderTemplate = new DataTemplate(CreateBlueHeaderTemplate), CellTemplate = CreateBluePlusTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { MappingName = "BlueN", HeaderTemplate = CreateBlueNgcHeaderTemplate(), CellTemplate = CreateBlueNTemplate() });
            dataGrid.Columns.Add(new GridTemplateColumn { HeaderTemplate = CreateWhiteCellTemplate(), CellTemplate = CreateArrowTemplate() });
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Prices"));
            dataGrid.GridTapped += dataGrid_GridTapped;
            dataGrid.GridLoaded += dataGrid_GridLoaded;

            GridFrame.Padding = new Thickness(0);
            GridFrame.Margin = new Thickness(18, 0);
            GridFrame.HasShadow = false;
            GridFrame.IsClippedToBounds = true;
            GridFrame.Content = dataGrid;
            content.Children.Add(GridFrame);

            // Price history of the first grade row
            var chartTitle = new Label { Text = "Price history", Style = (Style)Application.Current.Resources["MainSubTitleStyle"], Margin = new Thickness(18, 12, 18, 0) };
            content.Children.Add(chartTitle);
            var valueAxis = new NumericalAxis();
            valueAxis.LabelCreated += NumericalAxis_LabelCreated;
            TopChart.PrimaryAxis = new CategoryAxis();
            TopChart.SecondaryAxis = valueAxis;
            TopChart.HeightRequest = 300;
            TopChart.Margin = new Thickness(12, 0);
            content.Children.Add(TopChart);

            var scroll = new ScrollView { Content = content };
            Grid.SetRow(scroll, 1);
            rootGrid.Children.Add(scroll);

            // Gallery over the whole page
            rootGrid.Children.Add(GalleryOverlay.Build(modalGallery, CreateGalleryItemTemplate(), "Images"));

            // Busy overlay
            var busyGrid = new Grid { BackgroundColor = Color.FromRgba(1d, 1d, 1d, 0.6d), Padding = new Thickness(0, 0, 0, 100) };
            Grid.SetRowSpan(busyGrid, 2);
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            busyGrid.Children.Add(new AnimationView { Animation = "spinner.json", RepeatMode = RepeatMode.Reverse, AutoPlay = true, WidthRequest = 250, HeightRequest = 250 });
            rootGrid.Children.Add(busyGrid);

            // Connection overlay
            var noInternetGrid = new Grid();
            Grid.SetRowSpan(noInternetGrid, 2);
            noInternetGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInternet", BindingMode.OneWay, new ReverseBoolConverter()));
            noInternetGrid.Children.Add(new NoInternet());
            rootGrid.Children.Add(noInternetGrid);

            Content = rootGrid;
        }
    }
}
