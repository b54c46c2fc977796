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
            InitializeComponent();

            Title = PageTitles.Prices;
        }

        /// <summary>
        /// Builds the cell for grade column 36, whose data sits at GradeItems index 35 because the
        /// list is zero-based; changing the column means changing both binding paths together.
        /// </summary>
        private static DataTemplate CreateGrade36CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts are flattened out of the native view tree, which trims per-cell
                // cost across many grid rows.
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
                // Binding paths are strings resolved at runtime, so a wrong index or property name
                // fails silently and leaves the icon empty.
                icon.SetBinding(Image.SourceProperty, "GradeItems[35].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[35].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// The header text is fixed to match the grade served by the cell template above.
        /// </summary>
        private static DataTemplate CreateGrade36HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "36",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }
    }
}
