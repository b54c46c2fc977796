/*
 * Sets up a page that shows a collectible series' display name and the image for its type. A
 * static helper picks a font size by device idiom.
 */
using System;
using Lornefen.Models;
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        public PriceGridPage(CollectibleSeries series)
        {
            InitializeComponent();
            // Title and Image are elements named in the XAML, so they can only be set after
            // InitializeComponent has run.
            Title.Text = series.DisplayName;

            Image.Source = LornefenService.GetTypeImage(series.Type);
        }

        private static double IdiomFontSize(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    // Idioms other than phone and tablet use the default value of Label's FontSize
                    // property instead of either argument.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

    }
}
