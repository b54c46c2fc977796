using DataAccess.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            InitializeComponent();
        }

		PricesGridV2 caller;
        internal void Init(PricesGridV2 caller)
        {
			this.caller = caller;
		}

        /// <summary>
        /// Shared by the cell price and the header so a grade column and its heading use one text
        /// color.
        /// </summary>
        static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        static DataTemplate CreateGrade20CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts add no native view of their own, which keeps the per-cell view
                // tree shallow; they must not carry a background or gestures.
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
                // Index 19 is the twentieth entry, since GradeItems is zero-based; each row's
                // GradeItems must hold at least twenty items or this binding finds no value.
                icon.SetBinding(Image.SourceProperty, "GradeItems[19].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[19].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        static DataTemplate CreateGrade20HeaderTemplate()
        {
            // The header text "20" names the same grade that the cell binds through index 19.
            return new DataTemplate(() => new Label
            {
                Text = "20",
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
