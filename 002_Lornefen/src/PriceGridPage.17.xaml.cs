/*
 * Builds the cell and header templates for a column showing the sixteenth grade entry of each row.
 * The cell binds an icon and a value to index 15 of the row's GradeItems, and the header reads
 * "16", so the index and the header text must change together. Both pick a font size from the
 * device idiom and share one text colour. Neither method keeps state, and each call returns a new
 * DataTemplate.
 */
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Controls;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private static DataTemplate CreateGrade16CellTemplate()
        {
            // The lambda runs once for each view created, so every cell gets its own grid, stack,
            // image and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    Padding = new Thickness(0d, 1d, 2d, 1d)
                };
                // Headless layouts are left out of the native view tree, which cuts the renderers
                // needed for each cell.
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
                    WidthRequest = 14d,
                    HeightRequest = 14d,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                // Index 15 is zero-based, so it is the sixteenth entry, matching the "16" header.
                icon.SetBinding(Image.SourceProperty, "GradeItems[15].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[15].Value");
                // A phone gets 13 and a tablet 15, and any other idiom keeps the label's default
                // size.
                if (Device.Idiom == TargetIdiom.Phone)
                    value.FontSize = 13d;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    value.FontSize = 15d;
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade16HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "16",
                    Padding = new Thickness(14d, 0d, 0d, 0d),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                // Header sizes are one point above the cell sizes: 14 on a phone, 16 on a tablet,
                // and the default elsewhere.
                if (Device.Idiom == TargetIdiom.Phone)
                    header.FontSize = 14d;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    header.FontSize = 16d;
                return header;
            });
        }
    }
}
