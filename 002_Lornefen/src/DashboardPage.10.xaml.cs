/*
 * Dashboard page code-behind in which a custom gesture on a trigger card hands the gesture's
 * selected calculator to the bound page model's redirect.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        private void panel_dashboardFooter_Clicked(object sender, View e)
        {
        }

        private void triggerCard_gestureRecognizers_customGesture(object sender, View e, Models.GestureModel gesture)
        {
            // Returns quietly when the binding context is null or not a DashboardPageModel.
            if (!(BindingContext is DashboardPageModel viewModel)) return;
            // Expects gesture.Args to be a CalculatorModel and passes its SelectedCalculator on.
            viewModel.CalculatorRedirect((gesture.Args as CalculatorModel).SelectedCalculator);
        }
    }
}
