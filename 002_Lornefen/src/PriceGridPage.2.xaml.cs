/*
 * Builds the data templates for a grid's description column: a bold "Description" header and a
 * cell that shows each row's EntryName. Every template produces a two-column Grid, where the text
 * sits in a star-width column and a 2-unit column on the right holds a shadowed gray separator
 * line. The shared helpers create new views on each call, so no view instance is reused between
 * cells.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FreshMvvm;
using System.ComponentModel;
using Sharpnado.Shades;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// One text color shared by the header and the cells so the column reads as a unit.
        /// </summary>
        private static readonly Color GridTextColor = Color.FromHex("#291C64");

        private static DataTemplate CreateDescriptionHeaderTemplate()
        {
            // The lambda runs each time a header view is needed, so each one gets its own grid,
            // label and separator.
            return new DataTemplate(() =>
            {
                var grid = CreateColumnGrid();
                // Only the header sets a white background; entry cells keep the grid's default.
                grid.BackgroundColor = Color.White;

                var label = new Label
                {
                    Text = "Description",
                    Padding = new Thickness(5, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    FontAttributes = FontAttributes.Bold,
                    TextColor = GridTextColor,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                grid.Children.Add(label);
                grid.Children.Add(CreateColumnSeparator());

                return grid;
            });
        }

        private static DataTemplate CreateEntryNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = CreateColumnGrid();

                var label = new Label
                {
                    Padding = new Thickness(2, 0, 0, 0),
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    TextColor = GridTextColor,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The label text follows the EntryName property of each row's binding context.
                label.SetBinding(Label.TextProperty, "EntryName");
                grid.Children.Add(label);
                grid.Children.Add(CreateColumnSeparator());

                return grid;
            });
        }

        private static Grid CreateColumnGrid()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            // The star column takes all the width left after the 2-unit column, which matches the
            // separator's WidthRequest.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            return grid;
        }

        private static Shadows CreateColumnSeparator()
        {
            var shadows = new Shadows
            {
                CornerRadius = 0,
                Shades = new List<Shade>
                {
                    new Shade
                    {
                        // A 5-unit horizontal offset casts the shade to the right of the line.
                        Offset = new Point(5, 0),
                        Opacity = 0.9,
                        Color = Color.Gray
                    }
                }.AsReadOnly(),
                Content = new BoxView
                {
                    BackgroundColor = Color.Gray,
                    WidthRequest = 2,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                }
            };
            // Without this call the separator would sit in column 0 on top of the label.
            Grid.SetColumn(shadows, 1);
            return shadows;
        }
    }
}
