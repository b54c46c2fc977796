// Stand-in for the phone's Xamarin.Forms platform (no renderer): device services, pages appearing and disappearing, alerts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StubPlatform
{
    /// <summary>An alert or action sheet the app showed, with the button that answered it.</summary>
    public record ShownAlert(string Title, string Message, IReadOnlyList<string> Buttons, string Answer);

    public static class PhonePlatform
    {
        static readonly object subscriber = new object();
        static readonly List<Page> modals = new List<Page>();
        static Application app;

        /// <summary>What Device.RuntimePlatform reports.</summary>
        public static string RuntimePlatform { get; set; } = Device.Android;

        /// <summary>Every alert and action sheet shown, oldest first.</summary>
        public static List<ShownAlert> Alerts { get; } = new List<ShownAlert>();

        /// <summary>Button texts the next alerts and action sheets answer with; when empty, cancel (else the first button) answers.</summary>
        public static Queue<string> Answers { get; } = new Queue<string>();

        /// <summary>Sets up Xamarin.Forms for a phone; call before creating the Application.</summary>
        public static void Init()
        {
            Device.PlatformServices = new PhoneServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName,
                (page, alert) => alert.SetResult(Gone(page) ? false : Answer(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel }, alert.Cancel) == alert.Accept));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName,
                (page, sheet) => sheet.SetResult(Gone(page) ? sheet.Cancel : Answer(sheet.Title, null, new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel), sheet.Cancel)));
        }

        /// <summary>Runs the application as the phone does: starts it (OnStart) and shows its MainPage.</summary>
        public static void Start(Application application)
        {
            app = application;
            modals.Clear();
            application.NavigationProxy.Inner = new ModalNavigation();
            application.PropertyChanging += (sender, e) =>
            {
                // A new main page replaces the whole screen, modal pages included.
                if (sender == app && e.PropertyName == nameof(Application.MainPage))
                {
                    Top()?.SendDisappearing();
                    modals.Clear();
                }
            };
            application.PropertyChanged += (sender, e) =>
            {
                if (sender == app && e.PropertyName == nameof(Application.MainPage))
                    Show(app.MainPage);
            };
            application.SendStart();
            Show(application.MainPage);
        }

        static string Answer(string title, string message, IEnumerable<string> buttons, string cancel)
        {
            var shown = buttons.Where(b => b != null).ToList();
            string answer;
            lock (Alerts)
            {
                answer = Answers.Count > 0 ? Answers.Dequeue() : cancel ?? shown.FirstOrDefault();
                Alerts.Add(new ShownAlert(title, message, shown, answer));
            }
            Console.WriteLine($"Alert: {title} | {message} [{string.Join(", ", shown)}] -> {answer}");
            return answer;
        }

        /// <summary>A page no longer on the running application's screen (replaced, or of an application that no longer runs): its dialogs are never seen, so they are dismissed unshown.</summary>
        static bool Gone(Element page)
        {
            while (page.Parent != null)
                page = page.Parent;
            return page != app && !modals.Contains(page);
        }

        static Page Top() => modals.LastOrDefault() ?? app?.MainPage;

        static void Show(Page page)
        {
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed -= OnPushed;
                navigationPage.Pushed += OnPushed;
                navigationPage.Popped -= OnPopped;
                navigationPage.Popped += OnPopped;
                navigationPage.CurrentPage.IsPlatformEnabled = true;
            }
            page.SendAppearing();
        }

        static void OnPushed(object sender, NavigationEventArgs e)
        {
            if (sender != Top())
                return;
            var stack = ((NavigationPage)sender).Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            Show(e.Page);
        }

        static void OnPopped(object sender, NavigationEventArgs e)
        {
            if (sender != Top())
                return;
            e.Page.SendDisappearing();
            Show(((NavigationPage)sender).CurrentPage);
        }

        /// <summary>The application's own navigation: the modal stack. Pages are pushed only inside a NavigationPage.</summary>
        class ModalNavigation : INavigation
        {
            const string NoGlobalStack = "PushAsync is not supported globally on Android, please use a NavigationPage.";

            public IReadOnlyList<Page> ModalStack => modals.ToList();
            public IReadOnlyList<Page> NavigationStack => new List<Page>();

            public Task PushModalAsync(Page page) => PushModalAsync(page, true);
            public Task PushModalAsync(Page page, bool animated)
            {
                Top()?.SendDisappearing();
                modals.Add(page);
                Show(page);
                return Task.CompletedTask;
            }

            public Task<Page> PopModalAsync() => PopModalAsync(true);
            public Task<Page> PopModalAsync(bool animated)
            {
                var page = modals.Last();
                modals.Remove(page);
                page.SendDisappearing();
                Show(Top());
                return Task.FromResult(page);
            }

            public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException(NoGlobalStack);
            public Task<Page> PopAsync() => throw new InvalidOperationException(NoGlobalStack);
            public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException(NoGlobalStack);
            public Task PopToRootAsync() => throw new InvalidOperationException(NoGlobalStack);
            public Task PopToRootAsync(bool animated) => throw new InvalidOperationException(NoGlobalStack);
            public Task PushAsync(Page page) => throw new InvalidOperationException(NoGlobalStack);
            public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException(NoGlobalStack);
            public void RemovePage(Page page) => throw new InvalidOperationException(NoGlobalStack);
        }
    }
}
