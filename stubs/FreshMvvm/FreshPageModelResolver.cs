// Stand-in for FreshMvvm's resolver: builds a page model through FreshIOC and shows it on the page named after it.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        /// <summary>
        /// Creates page model T with its services, and the page of the same name less "Model"
        /// (LoginPageModel → LoginPage) from T's namespace and assembly; calls Init(initData), then binds them.
        /// </summary>
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            return ResolvePageModel(typeof(T), initData, null);
        }

        internal static Page ResolvePageModel(Type pageModelType, object initData, FreshBasePageModel previous)
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(pageModelType);
            var pageName = pageModelType.FullName.Substring(0, pageModelType.FullName.Length - "Model".Length);
            var pageType = pageModelType.Assembly.GetType(pageName)
                ?? throw new InvalidOperationException($"No page {pageName} for {pageModelType.Name}");
            var page = (Page)Activator.CreateInstance(pageType);

            pageModel.AttachPage(page);
            pageModel.PreviousPageModel = previous;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);
            // Init runs before the page is bound, so what Init fills is there when the bindings first read it.
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }
    }
}
