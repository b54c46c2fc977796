/*
 * Builds two templates for one grid column: a cell showing an icon and a value taken from element
 * 42 of a row's GradeItems, and a bold header labelled "43". The two templates share the same text
 * color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using AutoMapper;
using DataAccess.Models;
using Xamarin.Essentials;
using EventTracker = Microsoft.AppCenter.Analytics.Analytics;
using System.Runtime.CompilerServices;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs each time a cell is created, so every cell gets its own Image,
        /// Label and layouts, and its bindings resolve against that cell's row object.
        /// </summary>
        private static DataTemplate CreateGrade43CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The index is zero-based, so element 42 is the 43rd grade item, which matches the
                // header text "43".
                icon.SetBinding(Image.SourceProperty, "GradeItems[42].Icon");

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[42].Value");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(row, 0);
                // A headless layout is left out of the native view tree to reduce view count, so
                // it cannot draw a background or take input itself.
                CompressedLayout.SetIsHeadless(row, true);
                row.Children.Add(icon);
                row.Children.Add(value);

                var cell = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(cell, true);
                cell.Children.Add(row);
                return cell;
            });
        }

        /// <summary>
        /// Holds no bindings, so every instance shows the same fixed label.
        /// </summary>
        private static DataTemplate CreateGrade43HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "43",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromRgb(41, 28, 100)
            });
        }
    }
}
