/*
 * Builds, in code, the visual template for one row of a series results list: a single grid cell
 * holding both a sponsor panel and an entry card, with the item's IsSponsor value deciding which
 * one shows. The card lays out an expand image, then either a round thumbnail or a spacer and
 * child icon depending on UiParentId, then a column of title labels and mintage, rarity and worth
 * rows, all bound to the row item. Taps go through CreatePageCommandTap, which reaches commands on
 * the page's BindingContext and passes the row item as the parameter. Converters and styles are
 * looked up by key, first in the page's resources and then in the application's.
 * listView_SizeChanged forwards size changes to the page model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using VisualElement = Xamarin.Forms.VisualElement;
using Application = Xamarin.Forms.Application;

namespace Lornefen
{
    public partial class SeriesResultsPage : ContentPage
    {
        private SeriesResultsPage ThisPage;
        private Syncfusion.ListView.XForms.SfListView listView;

        /// <summary>
        /// InitializeComponent runs first so that the XAML-defined resources read later by
        /// FindStaticResource are loaded. The navigation bar is hidden, and on iOS the content is
        /// kept inside the safe area.
        /// </summary>
        public SeriesResultsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Forwards the change only when the page's binding context is a SeriesResultsPageModel;
        /// any other context, or none, is ignored.
        /// </summary>
        private void listView_SizeChanged(object sender, EventArgs e)
        {
            if (base.BindingContext is SeriesResultsPageModel viewModel)
            {
                viewModel.OnSizeChanged();
            }
        }

        /// <summary>
        /// Both views sit in the same grid cell and overlap. The sponsor panel binds IsSponsor
        /// directly, while the card binds it through the ReverseBoolConverter resource, so each
        /// item is shown as one or the other.
        /// </summary>
        private View CreateSeriesItemView()
        {
            var root = new Grid();
            root.Children.Add(CreateSponsorView());
            root.Children.Add(CreateEntryView());
            return root;
        }

        private View CreateSponsorView()
        {
            var sponsor = new StackLayout
            {
                Margin = new Thickness(9),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            sponsor.SetBinding(VisualElement.IsVisibleProperty, "IsSponsor");
            // Tapping the sponsor panel invokes the same OnEntryItemTapped command as the entry
            // details, with the sponsor item as the parameter.
            sponsor.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.OnEntryItemTapped"));

            sponsor.Children.Add(new Frame
            {
                HasShadow = false,
                Padding = new Thickness(12, 1),
                BackgroundColor = Color.FromHex("#291C64"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Content = new Label
                {
                    Text = "Sponsored by",
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 13,
                    TextColor = Color.White
                }
            });

            // AspectFit inside the fixed 293 by 90 request scales the logo to fit without cropping
            // it.
            var logo = new Image
            {
                WidthRequest = 293,
                HeightRequest = 90,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            logo.SetBinding(Image.SourceProperty, "SponsorLogo");
            sponsor.Children.Add(logo);

            return sponsor;
        }

        private View CreateEntryView()
        {
            var card = new Frame
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#E9EAEE"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(17),
                VerticalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = 0,
                Margin = new Thickness(5, 0, 5, 0),
                IsClippedToBounds = true
            };
            card.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSponsor", converter: GetConverter("ReverseBoolConverter")));
            // The "." path hands the whole item to the converter, so the background color can
            // depend on more than one property of the item.
            card.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", converter: GetConverter("ItemTypeToColorConverter")));

            var row = new StackLayout { Orientation = StackOrientation.Horizontal };

            var expandGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            expandGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            expandGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            var expandImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 20,
                WidthRequest = 20
            };
            // Visibility depends on the item's Children through a converter. Tapping sends
            // ExpandItemTapped to the page model with this item.
            expandImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Children", converter: GetConverter("ArrayToBoolConverter")));
            expandImage.SetBinding(Image.SourceProperty, "ImageExpand");
            expandImage.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.ExpandItemTapped"));
            expandGrid.Children.Add(expandImage);
            row.Children.Add(expandGrid);

            var imageGrid = new Grid { VerticalOptions = LayoutOptions.Center };
            // The thumbnail column and the child spacer and icon below all bind UiParentId, but
            // through differently keyed converters. This lets top-level rows show a thumbnail
            // while child rows show an indent and icon instead.
            imageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("UiParentId", converter: GetConverter("ReverseIntToBoolConverter")));
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75) });
            var itemImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            itemImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl", converter: GetConverter("ImageUrlConverter")));
            // A corner radius of 30 on a 60 by 60 frame with clipping enabled crops the square
            // image into a circle.
            var imageFrame = new Frame
            {
                CornerRadius = 30,
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                HasShadow = false,
                Content = itemImage
            };
            Grid.SetColumn(imageFrame, 0);
            imageGrid.Children.Add(imageFrame);
            row.Children.Add(imageGrid);

            var childSpacer = new Grid { WidthRequest = 15 };
            childSpacer.SetBinding(VisualElement.IsVisibleProperty, new Binding("UiParentId", converter: GetConverter("IntToBoolConverter")));
            row.Children.Add(childSpacer);

            var childIcon = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Source = "Child.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = 30,
                WidthRequest = 30
            };
            childIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UiParentId", converter: GetConverter("IntToBoolConverter")));
            Grid.SetColumn(childIcon, 0);
            row.Children.Add(childIcon);

            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The entry tap is attached to the details column only, so taps on the expand image
            // reach ExpandItemTapped and not this command.
            details.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.OnEntryItemTapped"));

            var titleLabel = CreateTitleLabel();
            titleLabel.SetBinding(Label.TextProperty, "DisplayTitle");
            details.Children.Add(titleLabel);

            // Prefix and type labels share the title style and are indented 7 units to sit under
            // the title. Each one appears only when its flag is true.
            var prefixLabel = CreateTitleLabel();
            prefixLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowPrefix");
            prefixLabel.Margin = new Thickness(7, 0, 0, 0);
            prefixLabel.SetBinding(Label.TextProperty, "Prefix");
            details.Children.Add(prefixLabel);

            var typeLabel = CreateTitleLabel();
            typeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsType");
            typeLabel.Margin = new Thickness(7, 0, 0, 0);
            typeLabel.Text = "TYPE";
            details.Children.Add(typeLabel);

            var mintageGrid = CreateDetailGrid(3, 2);
            // The mintage row is hidden when the Mintage text is judged empty by the
            // StringToBoolConverter resource. The rarity row below does the same with Rarity.
            mintageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Mintage", converter: GetConverter("StringToBoolConverter")));
            var mintageCaption = CreateDetailLabel(0, true);
            mintageCaption.Text = "Mintage:";
            mintageGrid.Children.Add(mintageCaption);
            var mintageValue = CreateDetailLabel(1, false);
            mintageValue.SetBinding(Label.TextProperty, "Mintage");
            mintageGrid.Children.Add(mintageValue);
            details.Children.Add(mintageGrid);

            var rarityGrid = CreateDetailGrid(4, 2);
            rarityGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Rarity", converter: GetConverter("StringToBoolConverter")));
            var rarityCaption = CreateDetailLabel(0, true);
            rarityCaption.Text = "Rarity:";
            rarityGrid.Children.Add(rarityCaption);
            var rarityValue = CreateDetailLabel(1, false);
            rarityValue.SetBinding(Label.TextProperty, "Rarity");
            rarityGrid.Children.Add(rarityValue);
            details.Children.Add(rarityGrid);

            // The worth row uses four auto-sized columns: caption, low price, dash and high price.
            // ColumnSpacing 0 keeps the range compact. The whole row is shown only when
            // HasPriceBounds is true.
            var priceGrid = CreateDetailGrid(5, 4);
            priceGrid.ColumnSpacing = 0;
            priceGrid.SetBinding(VisualElement.IsVisibleProperty, "HasPriceBounds");
            var priceCaption = CreateDetailLabel(0, true);
            priceCaption.Text = "Worth: ";
            priceGrid.Children.Add(priceCaption);
            var priceLow = CreateDetailLabel(1, false);
            // "{0:C0}" formats the value as currency in the current culture with no decimal
            // places; for example, 1234.4 becomes "$1,234" under en-US.
            priceLow.SetBinding(Label.TextProperty, new Binding("PriceLow", stringFormat: "{0:C0}"));
            priceGrid.Children.Add(priceLow);
            var priceDash = CreateDetailLabel(2, false);
            priceDash.Text = "‒";
            priceGrid.Children.Add(priceDash);
            var priceHigh = CreateDetailLabel(3, false);
            priceHigh.SetBinding(Label.TextProperty, new Binding("PriceHigh", stringFormat: "{0:C0}"));
            priceGrid.Children.Add(priceHigh);
            details.Children.Add(priceGrid);

            row.Children.Add(details);
            card.Content = row;

            return card;
        }

        /// <summary>
        /// The command binding's source is the page itself, so a path such as
        /// "BindingContext.OnEntryItemTapped" resolves to a command on the page's model rather than
        /// on the row item. The parameter binding has no source, so "." yields the tapped view's
        /// own context, which is the row item.
        /// </summary>
        private TapGestureRecognizer CreatePageCommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// If "NormalTitleStyle" is not found, or is not a Style, the as cast gives null and the
        /// label keeps its default style.
        /// </summary>
        private Label CreateTitleLabel()
        {
            var label = new Label
            {
                TextColor = Color.FromHex("#1E134E"),
                Style = FindStaticResource("NormalTitleStyle") as Style,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(label, 0);
            Grid.SetRowSpan(label, 2);
            return label;
        }

        /// <summary>
        /// Every column is sized Auto, so each column is as wide as its content. The row argument
        /// is stored only as the Grid.Row attached value.
        /// </summary>
        private static Grid CreateDetailGrid(int row, int columns)
        {
            var grid = new Grid { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(grid, row);
            for (var i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            return grid;
        }

        /// <summary>
        /// Captions are created bold and values plain; both share a 12-point size and one text
        /// color.
        /// </summary>
        private static Label CreateDetailLabel(int column, bool bold)
        {
            var label = new Label
            {
                FontSize = 12,
                FontAttributes = bold ? FontAttributes.Bold : FontAttributes.None,
                TextColor = Color.FromHex("#4F447E")
            };
            Grid.SetColumn(label, column);
            return label;
        }

        /// <summary>
        /// Returns null when the key is missing or the resource is not an IValueConverter; a
        /// binding with a null converter passes the value through unchanged.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            return FindStaticResource(key) as IValueConverter;
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key. When neither
        /// contains the key, the result is null rather than an exception.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
