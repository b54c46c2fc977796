using System;
using Lornefen.Controls;
using Plugin.StoreReview;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
		#region Constructors

		/// <summary>
		/// Page shell for the dashboard; the app bar collection is emptied right after the XAML
		/// loads so this page shows no app bar actions.
		/// </summary>
		public DashboardPage()
		{
			InitializeComponent();
            this.AppBarCollection.Clear();
		}

		/// <summary>
		/// async void is required by the override; exceptions thrown after the first await are not
		/// observed by the caller.
		/// </summary>
		protected override async  void OnAppearing()
        {
            this.EnableMenuButton();
            base.OnAppearing();

            // ConfigurePage runs before the null check so the featured card template is built even
            // when no messages come back.
            await this.RunAppearingTasks(async () =>
            {

                // Set before the fetch; ConfigurePage's finally block is what sets it back to
                // false, on both the null and the non-null path.
                this.ViewModel.IsBusy = true;
                var responses = await this.ViewModel.GetLatestMessages();

                this.ConfigurePage();
                // A null response skips the dialog only; an empty list is also skipped by the
                // Count check below.
                if (responses == null)
                    return;
                if (responses.Count > 0)
                {
                    // The dialog is awaited, so this task does not finish until the user closes
                    // the announcements.
                    var anouncementModal = new AnouncementModal(responses, null);
                    await anouncementModal.ShowDialogAsync();
                }
            });
        }

        /// <summary>
        /// Busy is cleared in finally so an exception from either configure step cannot leave the
        /// page stuck busy.
        /// </summary>
        private void ConfigurePage()
        {
            try
            {
                this.ViewModel.IsBusy = true;
                this.ConfigureCollections();
                this.ConfigureOptions();
            }
            finally
            {
                this.ViewModel.IsBusy = false;
            }
        }

        private void ConfigureOptions()
        {
            // The factory runs once per item the template is used for, so every card gets its own
            // controls and gesture recognizer.
            this.FeaturedSetDataTemplate = new DataTemplate
            (() =>
            {
                var stackLayout = new StackLayout();
                stackLayout.Padding = 0;

                #region Featured
                var dataGrid = new Grid();
                // Row 0 is a fixed 195-unit image area; row 1 sizes to the text below it.
                dataGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(195) });
                dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto});

                #region ImageFrame
                var imageGrid = new Grid() { BackgroundColor = Color.Transparent };
                imageGrid.SetValue(Grid.RowProperty, 0);

                // Scale 1.5 enlarges the image past its frame after AspectFit layout; the frame's
                // rounded corners and style decide how much shows.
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
                // The stack goes in grid row 1. Inside it, the Grid.Row values set on the labels
                // and frames have no effect, because a StackLayout simply stacks its children in
                // order.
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
                // The -6 top margin pulls the catalogue name up under the title; the Type and Set
                // tags use the same offset.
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
                // The Type and Set tags are hidden unless IsType or IsSet is true on the item;
                // each one is shown on its own.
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
                setFrame.SetBinding(VisualElement.IsVisibleProperty, "IsSet");
                setFrame.SetValue(Grid.RowProperty, 2);
                stackLayout.Children.Add(setFrame);
                #endregion

                dataGrid.Children.Add(stackLayout);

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
                // The source is the page, so the command comes from the page's BindingContext and
                // not from the item; "." passes the tapped item itself as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnFaveItemTapped", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                outerFrame.GestureRecognizers.Add(tapGesture);
                return outerFrame;
            });
        }

        #endregion


    }
}
