using System.Linq;
using DataAccess;
using DataAccess.Models;
using Lornefen.Converters;
using Lornefen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage(int PriceID)
        {
            InitializeComponent();

            // Price ID is the initial price opened.  Referred from as PriceID (Capital "ID") in this code.
            _initialPriceID = PriceID;
            _currentPriceID = _initialPriceID;
            // Discarded on purpose so the constructor returns at once; exceptions from the load
            // aren't observed here.
            _ = LoadScreenDataAsync();
        }

        private static DataTemplate CreateGrade61CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Binds to index 60 of GradeItems, one below the grade number 61, so each item's
                // index is its grade minus one; the item list must reach index 60 or the icon
                // stays empty.
                icon.SetBinding(Image.SourceProperty, "GradeItems[60].Icon");

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                // Uses the same index 60 as the icon so the price and its indicator come from one
                // grade item.
                value.SetBinding(Label.TextProperty, "GradeItems[60].Value");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(row, 0);
                // Headless layouts add no native view of their own, which cuts view depth per
                // cell; a headless layout can't take a background colour or gestures.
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

        private static DataTemplate CreateGrade61HeaderTemplate()
        {
            // The header text "61" must match the grade index used in the cell template.
            return new DataTemplate(() => new Label
            {
                Text = "61",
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
