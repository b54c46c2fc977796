/*
 * Builds the views for a page that lists price entries and shows a gallery, and hides the page's
 * navigation bar. A static factory produces gallery item views: a picture above a centred white
 * description. The nested jc builds one list row per entry, showing a round image, title, sale
 * date, seller, price and an arrow. Tapping a row runs a command taken from the binding context of
 * an element named "ThisPage", which the row finds by searching its parent objects. Leaving the
 * page hides the popover, and ScollGalItem brings a chosen item into view in the gallery.
 */
namespace Lornefen
{
    using Newtonsoft.Json;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.Xaml;
    using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPriceDataPage : ContentPage
    {
        #region Constructor

        /// <summary>
        /// constructor of the page
        /// </summary>
        public EntryPriceDataPage()
        {
            // InitializeComponent creates the named elements such as modalGallery and Popover, so
            // ScollGalItem and OnDisappearing depend on it having run first.
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // This iOS platform-specific setting keeps content clear of notches and home
            // indicators, and has no effect on other platforms.
            On<iOS>().SetUseSafeArea(true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Scrolls to the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ScollGalItem(object item)
        {
            // Center places the item in the middle of the visible area, and false makes the jump
            // without animation.
            modalGallery.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, false);
        }

        /// <summary>
        /// Called when [disappearing].
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The popover is closed here so it is not still open when the user comes back to the
            // page.
            Popover.IsVisible = false;
        }

        #endregion Methods

        // Gallery item: picture above a centred white description
        private static DataTemplate CreateGalleryItemTemplate()
        {
            // The factory delegate runs once for each displayed item, so every item gets its own
            // view tree bound to that item.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(25, 0, 25, 0)
                };
                // The star row gives the image all height left over after the auto row has been
                // sized to fit the description text.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 300
                };
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                grid.Children.Add(image);

                var descriptionStack = new StackLayout
                {
                    Margin = new Thickness(0, 18, 0, 0)
                };
                // Row 1 puts the description below the image, and the stack's 18 top margin
                // separates them.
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

		private sealed partial class jc
		{
			internal object LoadDataTemplate()
			{
				var itemGrid = new Grid();
				itemGrid.SetBinding(VisualElement.BackgroundColorProperty, "BgColor");
				// On phones the row has no side padding, while other idioms get 18 on each side;
				// the vertical padding is 6 in both cases.
				itemGrid.Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 6, 0, 6) : new Thickness(18, 6, 18, 6);
				// There are four columns: 70 for the image, the remaining width for the details,
				// 75 for the price and 22 for the arrow.
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22) });

				object thisPage = null;
				// The loop stops at the first parent whose name scope resolves "ThisPage". If no
				// parent has one, thisPage stays null.
				foreach (object parent in parentValues)
				{
					if (parent is BindableObject bindable
						&& NameScope.GetNameScope(bindable) is INameScope scope
						&& (thisPage = scope.FindByName("ThisPage")) != null)
					{
						break;
					}
				}

				var tapGesture = new TapGestureRecognizer();
				// The explicit source makes the command come from the page's binding context,
				// because the row's own binding context is the list item.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnItemTapped", source: thisPage));
				// The "." path passes the tapped row's item itself as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				itemGrid.GestureRecognizers.Add(tapGesture);

				var imageGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
				imageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

				// A corner radius of 30 on a 60 by 60 frame that clips its bounds turns the image
				// into a circle.
				var imageFrame = new Frame
				{
					HasShadow = false,
					IsClippedToBounds = true,
					WidthRequest = 60d,
					HeightRequest = 60d,
					Padding = new Thickness(0d),
					CornerRadius = 30f
				};
				var itemImage = new Image { Aspect = Aspect.AspectFit };
				itemImage.SetBinding(Image.SourceProperty, "ImageUrl");
				itemImage.WidthRequest = 60d;
				imageFrame.Content = itemImage;
				imageGrid.Children.Add(imageFrame);
				itemGrid.Children.Add(imageGrid);

				// The title, date and seller go in rows 0, 1 and 2, and the grid creates these
				// rows implicitly from the row indexes its children set.
				var detailsGrid = new Grid { RowSpacing = 3d };
				Grid.SetColumn(detailsGrid, 1);

				var titleLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				Grid.SetRow(titleLabel, 0);
				titleLabel.SetBinding(Label.TextProperty, "Title");
				titleLabel.FontAttributes = FontAttributes.Bold;
				titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
				titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				detailsGrid.Children.Add(titleLabel);

				// The date caption and its value sit side by side in a horizontal stack, so the
				// value follows the caption on the same line.
				var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal };
				Grid.SetRow(dateStack, 1);

				var dateCaptionLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				dateCaptionLabel.Text = "Date sold:";
				Grid.SetColumn(dateCaptionLabel, 0);
				dateCaptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				dateStack.Children.Add(dateCaptionLabel);

				var dateLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				dateLabel.SetBinding(Label.TextProperty, "DisplayDate");
				Grid.SetColumn(dateLabel, 0);
				dateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				dateStack.Children.Add(dateLabel);
				detailsGrid.Children.Add(dateStack);

				var sellerStack = new StackLayout { Orientation = StackOrientation.Horizontal };
				Grid.SetRow(sellerStack, 2);

				var sellerCaptionLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				sellerCaptionLabel.Text = "Sold by:";
				Grid.SetColumn(sellerCaptionLabel, 0);
				sellerCaptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				sellerStack.Children.Add(sellerCaptionLabel);

				var sellerLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				sellerLabel.SetBinding(Label.TextProperty, "AuctionHouse");
				Grid.SetColumn(sellerLabel, 0);
				sellerLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				sellerStack.Children.Add(sellerLabel);
				detailsGrid.Children.Add(sellerStack);
				itemGrid.Children.Add(detailsGrid);

				var priceLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				priceLabel.FontAttributes = FontAttributes.Bold;
				// The price sits in column 2, aligned to the end with a 6 right margin, so it
				// lines up against the arrow column.
				priceLabel.SetBinding(Label.TextProperty, "DisplayPrice");
				priceLabel.TextColor = new Color(0.11764705926179886, 0.07450980693101883, 0.30588236451148987, 1d);
				Grid.SetColumn(priceLabel, 2);
				priceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				priceLabel.Margin = new Thickness(0d, 0d, 6d, 0d);
				priceLabel.HorizontalTextAlignment = TextAlignment.End;
				priceLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				itemGrid.Children.Add(priceLabel);

				var arrowImage = new Image();
				// The arrow is a fixed 10 by 10 image, placed last in column 3, with a 9 right
				// margin that keeps it off the row edge.
				arrowImage.Source = "right.png";
				Grid.SetColumn(arrowImage, 3);
				arrowImage.Margin = new Thickness(0d, 0d, 9d, 0d);
				arrowImage.WidthRequest = 10d;
				arrowImage.HeightRequest = 10d;
				arrowImage.HorizontalOptions = LayoutOptions.EndAndExpand;
				itemGrid.Children.Add(arrowImage);

				return itemGrid;
			}
		}
    }
}
