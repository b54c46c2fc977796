/*
 * Builds the dashboard page's lists by giving each one an item template made in code when the page
 * is constructed. The category and favourite card templates each put an image in a 195-unit row
 * above text and wrap it in a transparent frame. Tapping that frame runs a command taken from the
 * page's binding context, with the tapped item as the parameter. FindResource looks a key up in
 * the page's resources first and then in the application's. ConfigureOptions fills a template
 * field that the constructor reads right after calling it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            // This must run first: it loads the XAML and sets the named list fields that the lines
            // below assign templates to.
            InitializeComponent();
            // The page draws its own logo header and bottom navigation.
            NavigationPage.SetHasNavigationBar(this, false);
            // The item templates are built in code; each list gets its own here.
            publicationsList.ItemTemplate = new DataTemplate(new PublicationTemplate().LoadDataTemplate);
            recentList.ItemTemplate = LoadDataTemplate();
            ConfigureOptions();
            favoritesList.ItemTemplate = FeaturedSetDataTemplate;
            // Swiping a favourite to the right reveals the delete template.
            favoritesList.RightSwipeTemplate = CreateDeleteFavoriteSwipeTemplate();
            catalogsList.ItemTemplate = CreateCategoryItemTemplate();
            newsList.ItemTemplate = CreateNewsItemTemplate();
            eventsList.ItemTemplate = EventItemTemplate;
            dealersList.ItemTemplate = LoadDealerTemplate();
        }

        /// <summary>
        /// The favourite card template, built by ConfigureOptions.
        /// </summary>
        private DataTemplate FeaturedSetDataTemplate;

        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory runs once per displayed item, so each card gets its own controls, and
            // the resource lookups repeat for each card.
            return new DataTemplate(() =>
            {
                // A margin of 4 on every side leaves 8 units between neighbouring cards.
                var itemFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(4)
                };

                var tapGesture = new TapGestureRecognizer();
                // The command path is resolved against the BindingContext of ThisPage, not the
                // item's. This lets every card share one view-model command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnCatItemTapped", source: ThisPage));
                // The "." path passes the whole bound item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemFrame.GestureRecognizers.Add(tapGesture);

                var layoutGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                // The first row is fixed at 195 to match the image frame's size. The star row
                // gives the name label whatever height is left.
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(195) });
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var imageFrame = new Frame
                {
                    WidthRequest = 195,
                    HeightRequest = 195,
                    Style = (Style)FindResource("DashboardImageFrameStyle"),
                    CornerRadius = 17
                };

                // Scale 1.5 enlarges the filled 195×195 image around its centre, so it is drawn at
                // about 292 units.
                var categoryImage = new Image
                {
                    HeightRequest = 195,
                    WidthRequest = 195,
                    Scale = 1.5,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // If "ImageUrlConverter" is in neither resource dictionary, FindResource returns
                // null and the binding runs without a converter.
                categoryImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl", converter: (IValueConverter)FindResource("ImageUrlConverter")));

                imageFrame.Content = categoryImage;
                layoutGrid.Children.Add(imageFrame);

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // This places the name in the star row, under the image.
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                nameLabel.Style = (Style)FindResource("DashboardLabelBoldStyle");
                layoutGrid.Children.Add(nameLabel);

                itemFrame.Content = layoutGrid;
                return itemFrame;
            });
        }

        /// <summary>
        /// A page-level resource overrides an application-level one with the same key. When neither
        /// has the key the result is null, and the casts at the call sites then give a null style
        /// or converter rather than throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private void ConfigureOptions()
        {
            // This template reads its styles through the Application.Current.Resources indexer.
            // Each key must therefore exist in the application dictionary; a page-level resource
            // does not count here.
            this.FeaturedSetDataTemplate = new DataTemplate
            (() =>
            {
                var stackLayout = new StackLayout();
                stackLayout.Padding = 0;

                #region Featured
                var dataGrid = new Grid();
                dataGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(195) });
                // The Auto row takes the height of the text stack, so the card grows or shrinks
                // with the number of visible labels.
                dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto});

                #region ImageFrame
                var imageGrid = new Grid() { BackgroundColor = Color.Transparent };
                imageGrid.SetValue(Grid.RowProperty, 0);

                // AspectFit keeps the whole picture inside its area, unlike the category card's
                // AspectFill crop. Scale 1.5 then enlarges it around its centre.
                var image = new Image()
                {
                    BackgroundColor = Color.Transparent,
                    Scale = 1.5,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(Image.SourceProperty, "ImageUrl");

                var imageFrame = new Frame()
                {
                    Style = (Style)Application.Current.Resources["DashboardImageFrameStyle"],
                    CornerRadius = 17,

                    Content = image
                };
                imageGrid.Children.Add(imageFrame);
                #endregion

                dataGrid.RowSpacing = 0;
                dataGrid.ColumnSpacing = 0;

                dataGrid.Children.Add(imageGrid);
                // This puts the text stack in the Auto row below the 195-unit image row.
                stackLayout.SetValue(Grid.RowProperty, 1);
                stackLayout.Padding = 0;

                #region OwnershipLabel
                var displayTitleLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["DashboardLabelBoldStyle"],
                    Margin = new Thickness(10, 0, 10, 0)
                };
                displayTitleLabel.SetValue(Grid.RowProperty, 0);
                displayTitleLabel.SetBinding(Label.TextProperty, "DisplayTitle");
                stackLayout.Children.Add(displayTitleLabel);
                #endregion

                #region GradingLabel
                var printingInfo = new Label
                {
                    Style = (Style)Application.Current.Resources["DashboardLabelStyle"],
                    Margin = new Thickness(10, -6, 10, 0)
                };
                printingInfo.SetValue(Grid.RowProperty, 1);
                printingInfo.SetBinding(Label.TextProperty, "CatalogName");
                stackLayout.Children.Add(printingInfo);
                #endregion

                #region StyleLabel

                var typeFrame = new Frame
                {
                    Margin = new Thickness(10, -6, 10, 0),
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Content = new Label { Text = "Type", Style = (Style)Application.Current.Resources["DashboardLabelStyle"], }
                };
                // The "Type" tag shows only when the item's IsType is true.
                typeFrame.SetBinding(VisualElement.IsVisibleProperty, "IsType");
                typeFrame.SetValue(Grid.RowProperty, 2);
                stackLayout.Children.Add(typeFrame);
                #endregion

                #region SetLabel

                var setFrame = new Frame
                {
                    Margin = new Thickness(10, -6, 10, 0),
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Content = new Label { Text = "Set", Style = (Style)Application.Current.Resources["DashboardLabelStyle"], }
                };
                // IsSet controls this tag separately from IsType. Zero, one or both tags can show,
                // each stacked below the catalogue name.
                setFrame.SetBinding(VisualElement.IsVisibleProperty, "IsSet");
                setFrame.SetValue(Grid.RowProperty, 2);
                stackLayout.Children.Add(setFrame);
                #endregion

                dataGrid.Children.Add(stackLayout);

                // The outer frame carries the tap gesture, so a tap anywhere on the card, image or
                // text, counts.
                var outerFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    BackgroundColor = Color.Transparent,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(4),
                    Content = dataGrid
                };
                #endregion

                var tapGesture = new TapGestureRecognizer();
                // The source is the page itself, so OnFaveItemTapped is looked up on the page's
                // binding context, just as the category card does.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnFaveItemTapped", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                outerFrame.GestureRecognizers.Add(tapGesture);
                return outerFrame;
            });
        }
    }
}
