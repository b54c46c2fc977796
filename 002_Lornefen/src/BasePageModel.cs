/*
 * Holds the bindable state shared by page models (busy, back allowed, tablet, selected tab,
 * connectivity) and provides back and bottom-navigation commands. Property changes go through
 * OnPropertyChanged to FreshMvvm's RaisePropertyChanged. Each appearance sets IsTablet and a fresh
 * CancellationTokenSource, and each disappearance cancels it. A multi-page back pops one page and
 * passes ReverseInitData down. The revealed page's ReverseInit lowers the count and runs its own
 * back command, so the pops chain page by page. Bottom navigation replaces
 * Application.Current.MainPage with a new navigation container.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using FreshMvvm;
using Lornefen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;


namespace Lornefen
{
    /// <summary>
    /// Base page model.
    /// </summary>
    public class BasePageModel : FreshBasePageModel, INotifyPropertyChanged
    {
        #region States 

        bool canGoBack = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Lornefen.BasePageModel"/> can go back.
        /// </summary>
        /// <value><c>true</c> if can go back; otherwise, <c>false</c>.</value>
        public bool CanGoBack
        {
            get
            {
                return canGoBack;
            }
            set
            {
                if (canGoBack == value)
                    return;

                canGoBack = value;
                // Each read of OnBackButtonTapped builds a new command, so announcing it makes
                // bindings fetch one whose CanExecute sees the new CanGoBack.
                OnPropertyChanged(nameof(OnBackButtonTapped));
                OnPropertyChanged(nameof(CanGoBack));
            }
        }
        #endregion


        bool isBusy;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Lornefen.BasePageModel"/> is busy.
        /// </summary>
        /// <value><c>true</c> if is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                if (isBusy == value)
                    return;

                isBusy = value;
                // Same re-fetch as for CanGoBack, because the back command is disabled while busy.
                OnPropertyChanged(nameof(OnBackButtonTapped));
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        bool isTablet;
        public bool IsTablet
        {
            get { return isTablet; }
            set
            {
                if (isTablet == value)
                    return;

                isTablet = value;
                OnPropertyChanged(nameof(IsTablet));
            }
        }

        /// <summary>
        /// Gets or sets the selected navigation page.
        /// </summary>
        /// <value>The selected page.</value>
        string selectedPage;

        public string SelectedPage
        {
            get { return selectedPage; }
            set
            {
                // The static String.Equals accepts null on either side, so clearing a null
                // selection raises nothing.
                if (String.Equals(selectedPage, value))
                    return;

                selectedPage = value;
                // Bindings re-read the navigation command, which compares against SelectedPage
                // when it runs.
                OnPropertyChanged(nameof(BottomNavButtonTapped));
                OnPropertyChanged(nameof(SelectedPage));
            }
        }

        //Beta tester
        bool isBetaTester;

        public bool IsBetaTester
        {
            get
            {
                return isBetaTester;
            }
            set
            {
                if (isBetaTester == value)
                    return;

                isBetaTester = value;
                OnPropertyChanged(nameof(IsBetaTester));
            }
        }

        //check internet
        bool isInternet = true;

        public bool IsInternet
        {
            get
            {
                return isInternet;
            }
            set
            {
                if (isInternet == value)
                    return;

                isInternet = value;
                OnPropertyChanged(nameof(IsInternet));
            }
        }

        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling member's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string property_name = null)
        {
            RaisePropertyChanged(property_name);
        }

        CancellationTokenSource cts;
        /// <summary>
        /// Gets or sets the CTS.
        /// </summary>
        /// <value>The CTS.</value>
        public CancellationTokenSource Cts
        {
            get { return cts; }
            set
            {
                // Equals(object, object) compares the sources by reference here.
                if (Equals(cts, value))
                    return;
                
                cts = value;
                OnPropertyChanged(nameof(Cts));
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Any idiom other than Phone, such as Tablet or Desktop, counts as a tablet.
            IsTablet = Device.Idiom != TargetIdiom.Phone;
            // A new source on each appearance gives work started during this appearance a token
            // that the disappearance handler below cancels.
            Cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Checks internet and returns true if internet presents
        /// </summary>
        /// <returns><c>true</c> internet, <c>false</c> no internet.</returns>
        public bool CheckInternet()
        {
            var connectivity = Connectivity.NetworkAccess;

            // Only full Internet access counts, so ConstrainedInternet or Local access set
            // IsInternet to false.
            IsInternet = (connectivity == NetworkAccess.Internet);

            return IsInternet;
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            // Cts is null until the first appearance, hence the null-conditional call.
            Cts?.Cancel();
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            // Any other returned type, or null, yields null and ends the chain.
            var data = returnedData as ReverseInitData;

            if (data != null && data.IsDoubleBack)
            {
                // Worked example: "3" pops page A with count 3. B lowers it to 2 and keeps the
                // flag true, then C lowers it to 1 and sets the flag false. Both still pop, so D
                // stops after three pops in all.
                data.MultiPopCount--;
                data.IsDoubleBack = data.MultiPopCount > 1;

                // The data is not a string, so the command passes it on unchanged to the next pop.
                this.OnBackButtonTapped.Execute(data);
            }
        }


        #region Back Button

        public FreshAwaitCommand OnBackButtonTapped
        {
            get
            {
                // Bound controls enable the command only when back is allowed and the page is not
                // busy.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Double-back data handed down by ReverseInit goes on as it is.
                    var data = par as ReverseInitData ?? new ReverseInitData();
                    int pars;

                    // A string parameter such as "3" asks for three pops. Any other parameter, or
                    // a string that does not parse, gives default data and a single pop. "1" gives
                    // a single pop with a count of 1.
                    if (par is string parsString && int.TryParse(parsString, out pars))
                    {
                        data.IsDoubleBack = pars > 1;
                        data.MultiPopCount = pars;
                    }

                    // Pops with animation, as a modal dismissal when IsModal finds this page on
                    // the modal stack.
                    await CoreMethods.PopPageModel(data, IsModal(), true);

                    // The completion source may be null; setting it tells FreshAwaitCommand the
                    // command has finished.
                    tcs?.SetResult(true);
                }, (o) => CanGoBack && !IsBusy);
            }
        }
        /// <summary>
        /// Walks the whole modal stack. Returns true when the current page is itself on it or is
        /// the root of a NavigationPage on it. A page pushed deeper inside a modal NavigationPage
        /// returns false.
        /// </summary>
        public bool IsModal()
        {
            for (int i = 0; i < CurrentPage.Navigation.ModalStack.Count; i++)
            {
                var navigationPage = CurrentPage.Navigation.ModalStack[i] as NavigationPage;
                if (navigationPage != null && navigationPage.RootPage == CurrentPage)
                {
                    return true;
                }

                if (CurrentPage == CurrentPage.Navigation.ModalStack[i])
                {                  
                    return true;
                }
            }
            return false;
        }

        #endregion

       #region Navigation Buttons

        /// <summary>
        /// Launch the bottom chrome buttons command.
        /// </summary>
        public FreshAwaitCommand BottomNavButtonTapped
        {
            get
            {
                return new FreshAwaitCommand((par, tcs) =>
                {
                    // A null parameter completes the command without navigating.
                    if (par == null)
                    {
                        tcs?.SetResult(true);
                        return;
                    }

                    // A parameter that is not a string throws InvalidCastException here.
                    string newButton = (string)par;
                    Page newPage = null;

                    // This comparison is exact, while the switch below ignores case, so "Home"
                    // against a selection of "home" still navigates.
                    if (SelectedPage == newButton)
                    {
                        tcs?.SetResult(true);
                        return;
                    }

                    // Analytics may be unresolved, so each logging call below uses the
                    // null-conditional operator.
                    IFirebaseAnalyticsService analytics = DependencyService.Get<IFirebaseAnalyticsService>(DependencyFetchTarget.GlobalInstance);
                    switch (newButton.ToLower())
                    {
                        case "home":
                            analytics?.LogScreenView("Home page");
                            newPage = FreshPageModelResolver.ResolvePageModel<DashboardPageModel>();
                            break;

                        case "values":
                            analytics?.LogScreenView("Price landing page");
                            newPage = FreshPageModelResolver.ResolvePageModel<ValuesPageModel>();
                            break;

                        case "news":
                            analytics?.LogScreenView("News list page");
                            newPage = FreshPageModelResolver.ResolvePageModel<NewsPageModel>();
                            break;

                        case "more":
                            analytics?.LogScreenView("More options page");
                            newPage = FreshPageModelResolver.ResolvePageModel<MorePageModel>();
                            break;
                        case "events":
                            analytics?.LogScreenView("Events list page");
                            newPage = FreshPageModelResolver.ResolvePageModel<EventsPageModel>();
                            break;
                        case "dealers":
                            analytics?.LogScreenView("Dealers list page");
                            newPage = FreshPageModelResolver.ResolvePageModel<DealersPageModel>();
                            break;
                        case "publications":
                            analytics?.LogScreenView("Publications list page");
                            // This page model is resolved with true as its init data, unlike the
                            // other tabs.
                            newPage = FreshPageModelResolver.ResolvePageModel<RootPdfListPageModel>(true);
                            break;
                    }

                    // An unrecognised name leaves newPage null, so the command finishes without
                    // navigating.
                    if (newPage != null)
                    {
                        var navigationContainer = new FreshNavigationContainer(newPage);
                        // Replacing MainPage discards the whole current navigation stack,
                        // including any modals.
                        Application.Current.MainPage = navigationContainer;
                    }

                    tcs?.SetResult(true);
                });
            }
        }
        #endregion

        #region Multi Pop Back Button

        int multiPopCount;

        public int MultiPopCount
        {
            get
            {
                return multiPopCount;
            }
            // Only this class can change the count, and listeners hear about it only when the
            // value actually differs.
            private set
            {
                if (multiPopCount == value)
                    return;

                multiPopCount = value;

                OnPropertyChanged(nameof(MultiPopCount));
            }
        }

        #endregion
    }
}
