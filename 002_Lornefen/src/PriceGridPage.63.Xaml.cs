/*
 * Builds the cell and header templates for one data-grid column that shows a single grade entry.
 * Each factory returns a DataTemplate whose lambda runs each time the grid needs a new view, so
 * every cell gets its own fresh controls bound to its row's binding context. The cell puts an icon
 * and a value side by side at the right edge, and the header is a bold label. Font sizes follow
 * the device idiom.
 */
using DataAccess;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Converters;
using Lornefen.Models;
using Plugin.StoreReview;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage
    {
        private DataTemplate CreateGrade62CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are left out of the native view tree, which cuts the nesting
                // that each cell adds.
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
                // The path is resolved against the row object. Index 61 is the 62nd entry of a
                // zero-based list, which matches the header text.
                icon.SetBinding(Image.SourceProperty, "GradeItems[61].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[61].Value");
                // Idioms other than phone or tablet match neither branch and keep the platform's
                // default font size.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    value.FontSize = 13;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    value.FontSize = 15;
                }
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private DataTemplate CreateGrade62HeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "62",
                    Padding = new Thickness(14, 0, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                // The header is one point larger than the cell text on each idiom: 14 against 13
                // on phones, and 16 against 15 on tablets.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    header.FontSize = 14;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    header.FontSize = 16;
                }
                return header;
            });
        }
    }
}
