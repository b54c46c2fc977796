/*
 * Code-behind for a XAML-compiled content page that builds its layout from markup, then titles
 * itself from a shared constant.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using System.Diagnostics.CodeAnalysis;
using DataAccess.Models;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        public PriceGridPage()
        {
            // Builds the compiled markup layout, so it must run before any markup-defined element
            // is used.
            InitializeComponent();

            Title = PageTitles.Prices;
        }

    }
}
