/*
 * Page that loads its compiled XAML layout and switches the app's Android keyboard mode to pan.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using DataAccess.Models;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TextInputLayout;
using Microsoft.AppCenter.Crashes;
using Lornefen.Controls;
using DataAccess.Helpers;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        List<PriceForSeries> PricingData { get; set; }

        public PriceGridPage()
        {
            InitializeComponent();
            // Applies to the whole application, not only this page, so Android keeps panning the
            // window over focused fields after this page is created.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }
    }
}
