/*
 * Content view whose refresh handler asks the bound page model to run its internet check again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternet : ContentView
    {
        public NoInternet()
        {
            InitializeComponent();
        }

        private void OnRefreshClicked(object sender, EventArgs e)
        {
            // Clicks do nothing when the binding context is null or not a BasePageModel.
            if (BindingContext is BasePageModel vm)
            {
                vm.CheckInternet();
            }
        }
    }
}
