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
                    // Desktop and other idioms fall back to the platform's default Label size
                    // instead of the phone or tablet value.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

        // Cell for grade 48: icon and price of the grade item, right aligned.
        private static DataTemplate CreateGrade48CellTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own grid, icon and
            // label rather than sharing views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless compression drops the native view for these pure-layout containers,
                // cutting view depth in every grid cell.
                CompressedLayout.SetIsHeadless(grid, true);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Index 47 is the zero-based position of grade 48 in GradeItems, so the list must
                // hold at least 48 entries in grade order or this binding finds nothing.
                icon.SetBinding(Image.SourceProperty, "GradeItems[47].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                // Uses the same index 47 as the icon, so icon and price always come from one grade
                // item.
                value.SetBinding(Label.TextProperty, "GradeItems[47].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Column header for grade 48.
        private static DataTemplate CreateGrade48HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "48",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }
    }
}
