/*
 * Builds the cell and header views for grade column 34 of a price grid. The cell is a headless
 * grid holding an end-aligned horizontal row with a 14x14 icon and a value label, both bound to
 * GradeItems[34] of the binding context. The header is a fixed bold label on white.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        private object LoadGrade34DataTemplate()
        {
            var Grid21 = new Grid() { RowSpacing=0,Padding=new Thickness(0,1,2,1) };
            // A headless layout gets no native view of its own, so it stays out of the native tree
            // but cannot show a background or take gestures.
            CompressedLayout.SetIsHeadless(Grid21, true);
            var StackLayout3 = new StackLayout() { Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.EndAndExpand };
            Grid.SetRow(StackLayout3, 0);
            CompressedLayout.SetIsHeadless(StackLayout3, true);
            var Image4 = new Image() { WidthRequest=14,HeightRequest=14,Margin=new Thickness(0,0,0,0) };
            // The index 34 is fixed in the path, so every cell built here reads the same slot of
            // GradeItems.
            Image4.SetBinding(Image.SourceProperty, new Binding() { Path="GradeItems[34].Icon",Mode=BindingMode.Default });
            StackLayout3.Children.Add(Image4);
            // OnIdiom picks 13 on phone and 15 on tablet; the header uses 14 and 16 so it
            // stays one point larger.
            var Label5 = new Label() { FontSize=new OnIdiom<double> { Phone=13,Tablet=15 },HorizontalTextAlignment=TextAlignment.End,VerticalTextAlignment=TextAlignment.Center,FontAttributes=FontAttributes.None,TextColor=Color.FromRgba(41,28,100,255) };
            
            Label5.SetBinding(Label.TextProperty, new Binding() { Path="GradeItems[34].Value",Mode=BindingMode.Default });
            StackLayout3.Children.Add(Label5);
            ((ICollection<View>)Grid21.Children).Add(StackLayout3);
            return Grid21;
        }
        private object LoadGrade34HeaderTemplate()
        {
            // The text is a fixed string with no binding, so the header does not depend on any
            // item data.
            var Label22 = new Label() { Text="35",FontSize=new OnIdiom<double> { Phone=14,Tablet=16 },Padding=new Thickness(14,0,0,0),BackgroundColor=Color.White,HorizontalTextAlignment=TextAlignment.Center,VerticalTextAlignment=TextAlignment.Center,FontAttributes=FontAttributes.Bold,TextColor=Color.FromRgba(41,28,100,255) };
            return Label22;
        }
    }
}
