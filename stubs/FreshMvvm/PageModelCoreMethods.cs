// Stand-in for FreshMvvm's CoreMethods: a page model's navigation and alerts, done on its page.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel;
        Task PushPageModelWithNewNavigation<T>(object data = null, bool animate = true) where T : FreshBasePageModel;
        Task PopPageModel(bool modal = false, bool animate = true);
        Task PopPageModel(object data, bool modal = false, bool animate = true);
    }

    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page _page;
        readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(Page page, FreshBasePageModel pageModel)
        {
            _page = page;
            _pageModel = pageModel;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _page.DisplayAlert(title, message, cancel);
        }

        /// <summary>Pushes T's page on this page's navigation stack, or on the modal stack in a navigation container of its own; data goes to T's Init.</summary>
        public Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel(typeof(T), data, _pageModel);
            return modal ? _page.Navigation.PushModalAsync(new FreshNavigationContainer(page), animate) : _page.Navigation.PushAsync(page, animate);
        }

        /// <summary>Shows T's page modally as the root of a navigation stack of its own.</summary>
        public Task PushPageModelWithNewNavigation<T>(object data = null, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel(typeof(T), data, _pageModel);
            return _page.Navigation.PushModalAsync(new FreshNavigationContainer(page), animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            return PopPageModel(null, modal, animate);
        }

        /// <summary>Pops this page (a modal pop removes the top modal) and hands data to the previous page model's ReverseInit.</summary>
        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            if (modal)
                await _page.Navigation.PopModalAsync(animate);
            else
                await _page.Navigation.PopAsync(animate);
            _pageModel.PreviousPageModel?.ReverseInit(data);
        }
    }
}
