/*
 * Bottom navigation bar whose buttons each sit in a container inside a grid. A tap reads the
 * tapped container's ClassId and passes that string to the OnButtonTapped subscribers and then to
 * ButtonTappedCommand. Setting SelectedPage to a different value runs a static change handler. The
 * handler first resets every icon, column span and column, then for a known lowercase page key
 * swaps in that button's selected icon and widens its container to two columns, pushing later
 * containers one column right. The constructor picks which More container is visible by device
 * idiom, and the handler's column numbers differ between tablets and other idioms.
 */
namespace Lornefen.Controls
{
    using System;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Bottom Navigation control.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomNav
    {
        #region Fields

        /// <summary>
        /// OnButtonTapped event.
        /// </summary>
        public EventHandler<MenuTappEventArgs> OnButtonTapped;

        /// <summary>
        /// Command to notify the viewmodel that the Button is pressed.
        /// </summary>
        public static readonly BindableProperty ButtonTappedCommandProperty = BindableProperty.Create("ButtonTappedCommand", typeof(ICommand), typeof(Grid), null);

        /// <summary>
        /// Selected page property.
        /// </summary>
        public static readonly BindableProperty SelectedPageProperty = BindableProperty.Create("SelectedPage", typeof(string), typeof(Grid), "", propertyChanged: SelectedPagePropertyChanged);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomNav" /> class.
        /// </summary>
        public BottomNav()
        {
            // InitializeComponent must run first, because the named buttons and containers used
            // below are only assigned by it.
            this.InitializeComponent();
            // The starting icons show Home as selected. No column is set here, and SelectedPage
            // starts at its default "", so the change handler has not run yet. Grid positions stay
            // as the markup loaded by InitializeComponent declares until SelectedPage is first set
            // to a different value.
            this.HomeButton.Source = "home_selected.png";
            this.NewsButton.Source = "News.png";
            this.EventsButton.Source = "calendar.png";
            this.DealersButton.Source = "dealer.png";
            this.MoreButton.Source = "dots.png";
            this.ValuesButton.Source = "Values.png";
            this.PublicationsButton.Source = "openBook.png";
            // Every container starts one column wide; only the SelectedPage change handler widens
            // a container to two.
            Grid.SetColumnSpan(this.HomeButtonContainer, 1);
            Grid.SetColumnSpan(this.ValButtonContainer, 1);
            Grid.SetColumnSpan(this.PublicationsButtonContainer, 1);
            Grid.SetColumnSpan(this.NewsButtonContainer, 1);
            Grid.SetColumnSpan(this.MoreButtonContainer, 1);
            Grid.SetColumnSpan(this.EventsButtonContainer, 1);
            Grid.SetColumnSpan(this.DealersButtonContainer, 1);
            // TabletMoreButtonContainer is shown on tablets only, MoreButtonContainer on every
            // other idiom.
            this.TabletMoreButtonContainer.IsVisible = Device.Idiom == TargetIdiom.Tablet;
            this.MoreButtonContainer.IsVisible = Device.Idiom != TargetIdiom.Tablet;
        }
        #endregion Constructors


        #region Events

        /// <summary>
        /// Fires when any of the buttons on the navigation bar is tapped.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender is cast to StackLayout, and its ClassId names the tapped button. This
            // same string is what both the subscribers and the command receive.
            string tappedButton = ((StackLayout)sender).ClassId;
            // OnButtonTapped is a plain delegate field rather than an event, so it stays null
            // until something is assigned. The null-conditional call skips it in that case.
            // Subscribers run before the command below.
            this.OnButtonTapped?.Invoke(this, new MenuTappEventArgs(tappedButton));

            // The command receives the ClassId string as its parameter and is skipped only when no
            // command is bound.
            this.ButtonTappedCommand?.Execute(tappedButton);
        }
        #endregion Events

        #region Properties

        /// <summary>
        /// ButtonTapped command.
        /// </summary>
        public ICommand ButtonTappedCommand
        {
            get { return (ICommand)this.GetValue(ButtonTappedCommandProperty); }

            set
            {
                // Values are compared with object.Equals. An equal command returns early, so
                // nothing is stored and no PropertyChanged is raised.
                if (object.Equals(this.ButtonTappedCommand, value))
                {
                    return;
                }

                this.SetValue(ButtonTappedCommandProperty, value);
                this.OnPropertyChanged(nameof(this.ButtonTappedCommand));
            }
        }

        /// <summary>
        /// Selected Page.
        /// </summary>
        public string SelectedPage
        {
            get { return (string)this.GetValue(SelectedPageProperty); }

            set
            {
                // The comparison is ordinal, so "home" and "Home" count as different. Two nulls
                // count as equal and are not stored again.
                if (string.Equals(this.SelectedPage, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                // Storing a different value through the bindable property is what triggers
                // SelectedPagePropertyChanged.
                this.SetValue(SelectedPageProperty, value);
                this.OnPropertyChanged(nameof(this.SelectedPage));
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Property changed event for the Selected page.
        /// </summary>
        /// <param name="bindable">Target object.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New Value.</param>
        private static void SelectedPagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The handler is static and shared by all instances; it works only on the control
            // passed in as bindable.
            BottomNav navBarControl = bindable as BottomNav;
            // Every icon goes back to its unselected image first, so the previously selected
            // button loses its highlight. The switch below then changes only the icon of the new
            // page.
            navBarControl.HomeButton.Source = "Home.png";
            navBarControl.NewsButton.Source = "News.png";
            navBarControl.EventsButton.Source = "calendar.png";
            navBarControl.DealersButton.Source = "dealer.png";
            navBarControl.MoreButton.Source = "dots.png";
            navBarControl.ValuesButton.Source = "Values.png";
            navBarControl.PublicationsButton.Source = "publication.png";
            navBarControl.TabletMoreButton.Source = "dots.png";
            // All spans drop back to one; otherwise the previously widened container would keep
            // its two columns and overlap its neighbour.
            Grid.SetColumnSpan(navBarControl.ValButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.NewsButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.MoreButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.EventsButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.PublicationsButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.HomeButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.TabletMoreButtonContainer, 1);
            Grid.SetColumnSpan(navBarControl.DealersButtonContainer, 1);
            // Baseline positions on a phone are Home 0, Values 1, Publications 2, News 3, Events
            // 4, Dealers 5, More 6 and TabletMore 7. On a tablet, News through TabletMore take 2
            // to 6. The cases below start from this baseline.
            Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
            Grid.SetColumn(navBarControl.ValButtonContainer, 1);
            Grid.SetColumn(navBarControl.PublicationsButtonContainer, 2);
            Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 3 : 2);
            Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 3);
            Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 4);
            Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 5);
            Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
            // There is no default branch. Any other string, including "" or null, matches no case
            // and leaves the baseline: no selected icon and every span one. Keys match exactly and
            // are lowercase.
            switch ((string)newValue)
            {
                // Home stays at column 0 and spans 0 to 1, so every later container shifts right
                // by one. On a phone that puts Values at 2 and the rest up to TabletMore at 8.
                case "home":
                    navBarControl.HomeButton.Source = "home_selected.png";
                    Grid.SetColumnSpan(navBarControl.HomeButtonContainer, 2);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 2);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 3);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 3);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 4);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 5);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 7);
                    break;
                // Values stays at column 1 and spans 1 to 2, so Publications moves to 3. Setting
                // Home to 0 repeats the baseline.
                case "values":
                    navBarControl.ValuesButton.Source = "Values_selected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumnSpan(navBarControl.ValButtonContainer, 2);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 3);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 3);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 4);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 5);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 7);
                    break;
                // Worked example on a phone: News stays at 3 and spans 3 to 4, so Events goes to
                // 5, Dealers to 6, More to 7 and TabletMore to 8. On a tablet, News at 2 spans 2
                // to 3 and Events goes to 4. The first three lines repeat the baseline.
                case "news":
                    navBarControl.NewsButton.Source = "news_selected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 1);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 2);
                    Grid.SetColumnSpan(navBarControl.NewsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 4);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 5);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 7);
                    break;
                // Both More images and both More containers are changed, since the constructor
                // shows only one of the two per idiom. They are last in the row, so nothing after
                // them shifts. On a phone, More at 6 spans 6 to 7.
                case "more":
                    navBarControl.MoreButton.Source = "MoreSelected.png";
                    navBarControl.TabletMoreButton.Source = "MoreSelected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 1);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 3 : 2);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 3);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 4);
                    Grid.SetColumnSpan(navBarControl.MoreButtonContainer, 2);
                    Grid.SetColumnSpan(navBarControl.TabletMoreButtonContainer, 2);
                    break;
                // Events keeps its baseline column, 4 on a phone or 3 on a tablet, and spans two.
                // Dealers, More and TabletMore each move one column right, for example Dealers to
                // 6 on a phone.
                case "events":
                    navBarControl.EventsButton.Source = "events_selected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 1);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 3 : 2);
                    Grid.SetColumnSpan(navBarControl.EventsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 5);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 7);
                    break;
                // Dealers keeps column 5 on a phone or 4 on a tablet and spans two. More moves to
                // 7 (tablet 6) and TabletMore to 8 (tablet 7).
                case "dealers":
                    navBarControl.DealersButton.Source = "dealer_selected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 1);
                    Grid.SetColumn(navBarControl.PublicationsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 3 : 2);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 3);
                    Grid.SetColumnSpan(navBarControl.DealersButtonContainer, 2);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 6);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 7);
                    break;
                // Publications keeps column 2 and spans 2 to 3. On a phone, News through
                // TabletMore move to 4 to 8. The tablet values 2 to 6 here are the same as the
                // baseline set above.
                case "publications":
                    navBarControl.PublicationsButton.Source = "publication_selected.png";
                    Grid.SetColumn(navBarControl.HomeButtonContainer, 0);
                    Grid.SetColumn(navBarControl.ValButtonContainer, 1);
                    Grid.SetColumnSpan(navBarControl.PublicationsButtonContainer, 2);
                    Grid.SetColumn(navBarControl.NewsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 4 : 2);
                    Grid.SetColumn(navBarControl.EventsButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 5 : 3);
                    Grid.SetColumn(navBarControl.DealersButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 6 : 4);
                    Grid.SetColumn(navBarControl.MoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 7 : 5);
                    Grid.SetColumn(navBarControl.TabletMoreButtonContainer, Device.Idiom != TargetIdiom.Tablet ? 8 : 6);
                    break;
            }
        }
        #endregion Methods
    }
}
