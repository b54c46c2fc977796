/*
 * Builds, in code, the cell and header views for the price grid column headed "23". Each cell
 * shows an icon and a value bound to GradeItems[22], the 23rd entry of a zero-based list. Both
 * views share one text colour.
 */
using AutoMapper;
using Xamarin.Forms;
using DataAccess.Models;
using Lornefen.Models;
using Xamarin.Essentials;


using Plugin.Media;
using Plugin.Media.Abstractions;
using Application = Xamarin.Forms.Application;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// RGBA components in the 0–1 range, shared so the header and cell text match.
        /// </summary>
        private static readonly Color Grade23TextColor = new Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1d);

        private static View CreateGrade23CellTemplate()
        {
            var grid = new Grid
            {
                RowSpacing = 0d,
                Padding = new Thickness(0d, 1d, 2d, 1d)
            };
            // A headless layout gets no native view of its own, so it cannot draw a background or
            // take gestures.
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
            // The indexer path resolves against the cell's BindingContext, which must expose a
            // GradeItems list with at least 23 items.
            icon.SetBinding(Image.SourceProperty, "GradeItems[22].Icon");
            stack.Children.Add(icon);

            var value = new Label
            {
                FontSize = new OnIdiom<double> { Phone = 13d, Tablet = 15d },
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.None,
                TextColor = Grade23TextColor
            };
            value.SetBinding(Label.TextProperty, "GradeItems[22].Value");
            stack.Children.Add(value);

            grid.Children.Add(stack);
            return grid;
        }

        private static View CreateGrade23HeaderTemplate()
        {
            return new Label
            {
                Text = "23",
                Padding = new Thickness(14d, 0d, 0d, 0d),
                FontSize = new OnIdiom<double> { Phone = 14d, Tablet = 16d },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Grade23TextColor
            };
        }
    }
}
