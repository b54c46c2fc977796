/*
 * Builds the two data templates for the grade 13 column: a cell showing an icon and value bound to
 * the thirteenth entry of GradeItems, and a fixed header labelled 13. Both take their text colour
 * from GradeTextColor and pick font sizes by device idiom.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    { 
        private DataTemplate CreateGrade13CellTemplate() {
            // The factory runs once for each cell the grid creates, so each cell gets its own
            // views.
            return new DataTemplate(() => {
                var grid1 = new Grid();
                grid1.RowSpacing = 0.0;
                grid1.Padding = new Thickness(0d, 1d, 2d, 1d);
                // A headless layout is not created as a native view, which saves rendering work
                // but means the grid cannot show its own background or take input.
                CompressedLayout.SetIsHeadless(grid1, true);

                var stackLayout1 = new StackLayout();
                Grid.SetRow(stackLayout1, 0);
                stackLayout1.Orientation = StackOrientation.Horizontal;
                // EndAndExpand pushes the icon and value to the right edge of the cell.
                stackLayout1.HorizontalOptions = LayoutOptions.EndAndExpand;
                CompressedLayout.SetIsHeadless(stackLayout1, true);

                var image1 = new Image();
                // Binding paths are zero-based, so index 12 is grade 13.
                image1.SetBinding(Image.SourceProperty, "GradeItems[12].Icon");
                image1.WidthRequest = 14.0;
                image1.HeightRequest = 14.0;
                image1.Margin = new Thickness(0d, 0d, 0d, 0d);
                stackLayout1.Children.Add(image1);

                var label1 = new Label();
                label1.SetBinding(Label.TextProperty, "GradeItems[12].Value");
                // Idioms other than phone and tablet keep the default font size.
                if (Device.Idiom == TargetIdiom.Phone)
                    label1.FontSize = 13;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    label1.FontSize = 15;
                label1.HorizontalTextAlignment = TextAlignment.End;
                label1.VerticalTextAlignment = TextAlignment.Center;
                label1.FontAttributes = FontAttributes.None;
                label1.TextColor = GradeTextColor;
                stackLayout1.Children.Add(label1);

                grid1.Children.Add(stackLayout1);
                return grid1;
            });
        }

        private DataTemplate CreateGrade13HeaderTemplate() {
            return new DataTemplate(() => {
                var label1 = new Label();
                label1.Text = "13";
                label1.Padding = new Thickness(14d, 0d, 0d, 0d);
                if (Device.Idiom == TargetIdiom.Phone)
                    label1.FontSize = 14;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    label1.FontSize = 16;
                label1.BackgroundColor = Color.White;
                label1.HorizontalTextAlignment = TextAlignment.Center;
                label1.VerticalTextAlignment = TextAlignment.Center;
                label1.FontAttributes = FontAttributes.Bold;
                label1.TextColor = GradeTextColor;
                return label1;
            });
        }
    }
}
