using System.Windows.Input;
using StubPlatform;
using Xamarin.Forms;

namespace Lornefen.Tests
{
    /// <summary>
    /// Starts the real App on the platform stand-in against the test run's API stand-in, as the
    /// host does, and drives it as a user would.
    /// </summary>
    static class TestApp
    {
        /// <summary>
        /// Starts a new App; with a customer id it starts signed in, as after a log-in. It is a later
        /// start (the app has been started before) unless firstStart.
        /// </summary>
        public static App Start(long? custId = null, bool firstStart = false)
        {
            if (custId is long id)
                TestApi.SignIn(id);
            else
                TestApi.SignOut();
            if (firstStart)
                Xamarin.Essentials.Preferences.Remove("launches");
            else if (Xamarin.Essentials.Preferences.Get("launches", 0) == 0)
                Xamarin.Essentials.Preferences.Set("launches", 1);
            PhonePlatform.Init();
            DeviceServices.Register();
            PhonePlatform.Alerts.Clear();
            PhonePlatform.Answers.Clear();
            Xamarin.Essentials.Opened.Log.Clear();
            var app = new App();
            PhonePlatform.Start(app);
            return app;
        }

        /// <summary>The page on top: the last modal, else the current page of MainPage's navigation.</summary>
        public static Page Top
        {
            get
            {
                var main = Application.Current.MainPage;
                var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        public static T Model<T>() where T : class => Top.BindingContext as T;

        /// <summary>Does what a tap on a view bound to the command does: runs it only when it can execute.</summary>
        public static void Tap(ICommand command, object parameter = null)
        {
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }

        /// <summary>A tap on the shown label with this text: the tap gesture of the label or of its nearest ancestor with one fires.</summary>
        public static void TapText(string text)
        {
            Element view = Descendants(Top).OfType<Label>().First(l => l.Text == text && l.IsVisible);
            while (view is not View { GestureRecognizers.Count: > 0 })
                view = view.Parent;
            ((View)view).GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)view);
        }

        /// <summary>The element and all its logical descendants.</summary>
        public static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>
        /// Waits until the condition holds (async commands finish on their own). A condition that reads a
        /// list while the app is still filling it is read again.
        /// </summary>
        public static async Task Until(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Holds(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"Still on {Top?.GetType().Name}; alerts: {string.Join(" / ", PhonePlatform.Alerts.Select(a => a.Message))}");
                await Task.Delay(20);
            }
        }

        static bool Holds(Func<bool> condition)
        {
            try { return condition(); }
            catch (InvalidOperationException) { return false; }
        }

        /// <summary>Waits until a page of type T is on top and gives its page model.</summary>
        public static async Task<TModel> On<TPage, TModel>() where TPage : Page where TModel : class
        {
            await Until(() => Top is TPage && !((BasePageModel)Top.BindingContext).IsBusy);
            return Model<TModel>();
        }

        /// <summary>
        /// Waits until the dashboard is on top and has finished loading: its dealer cards are shown and
        /// the customer's tier is stored (the load's last step, after any "Subscription successful!"); or it failed.
        /// </summary>
        public static async Task<DashboardPageModel> Dashboard()
        {
            await Until(() => Top is DashboardPage);
            var home = Top;
            var model = Model<DashboardPageModel>();
            // The load's error alert is titled "LorneFen"; the subscription alert comes before the tier is stored.
            await Until(() => PhonePlatform.Alerts.Any(a => a.Title == "LorneFen")
                || DealersShown(home, model) && Xamarin.Essentials.Preferences.Get("UserIsFreeTier", !model.UserIsFreeTier) == model.UserIsFreeTier);
            return model;
        }

        static bool DealersShown(Page home, DashboardPageModel model)
        {
            var dealers = model.SponsoredDealers;
            var views = home.FindByName<Syncfusion.ListView.XForms.SfListView>("dealersList").ItemViews;
            try { return dealers != null && views.Count == dealers.Count && views.All(v => dealers.Contains(v.BindingContext)); }
            catch (Exception e) when (e is InvalidOperationException or ArgumentException) { return false; }
        }
    }
}
