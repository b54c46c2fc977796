using System.Threading;
using System.Timers;
using Lornefen.Controls;
using syncfusion = Syncfusion.SfDataGrid.XForms; 
 
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// Header and cell text share this colour so the column reads as one unit.
        /// </summary>
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        private System.Timers.Timer _timer;
         
        public PriceGridPage()
        {
            InitializeComponent();
            BindingContext = new PriceGridViewModel(MasterDetailPage, Navigation);
        }

        private static DataTemplate CreateGrade24CellTemplate()
        {
            // The factory runs once per cell the grid creates, so every cell gets its own grid,
            // icon and label rather than sharing views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // A headless layout is flattened out of the native view tree, which keeps each of
                // the many grid cells cheaper to render; it works only because this grid sets no
                // background or gestures.
                CompressedLayout.SetIsHeadless(grid, true);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                // The size is fixed so that every cell in the column lines up, whether or not the
                // row has an icon.
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Index 23 is the 24th entry of GradeItems, so this column shows the grade
                // labelled "24" in the header; the binding path assumes each row's list holds at
                // least 24 items.
                icon.SetBinding(Image.SourceProperty, "GradeItems[23].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[23].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private static DataTemplate CreateGrade24HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "24",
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
