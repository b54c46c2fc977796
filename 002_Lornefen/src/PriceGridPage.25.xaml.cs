/*
 * Loads the page's XAML layout and then attaches a view model, built from MasterDetailPage and the
 * page's Navigation, as the binding context.
 */
using System.Threading;
using System.Timers;
using Lornefen.Controls;
using syncfusion = Syncfusion.SfDataGrid.XForms; 
 
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        private System.Timers.Timer _timer;
         
        public PriceGridPage()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model, because child
            // elements inherit the page's BindingContext.
            BindingContext = new PriceGridViewModel(MasterDetailPage, Navigation);
        }

    }
}
