// Stand-in for FreshMvvm's page model base: property change, Init/ReverseInit and the page's appearing events.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The page this page model is bound to.</summary>
        public Page CurrentPage { get; set; }

        /// <summary>The page model that pushed this one; it gets ReverseInit when this one is popped.</summary>
        public FreshBasePageModel PreviousPageModel { get; set; }

        public IPageModelCoreMethods CoreMethods { get; set; }

        /// <summary>Receives the data the page model was resolved or pushed with.</summary>
        public virtual void Init(object initData) { }

        /// <summary>Receives the data a popped page model handed back.</summary>
        public virtual void ReverseInit(object returnedData) { }

        protected virtual void ViewIsAppearing(object sender, EventArgs e) { }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e) { }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void AttachPage(Page page)
        {
            CurrentPage = page;
            page.Appearing += ViewIsAppearing;
            page.Disappearing += ViewIsDisappearing;
        }
    }
}
