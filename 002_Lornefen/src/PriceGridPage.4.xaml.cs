/*
 * Builds two views in code for a list on the price grid page: a row that shows one grade's icon
 * and value at its right edge, and a bold, centered label with fixed text on white. The row reads
 * no data itself. Its image and label get their values through bindings resolved against whatever
 * binding context each row receives.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        class Listview2DataTemplate : Grid
        {
            public Listview2DataTemplate()
            {
                // The grid itself is the row root. Headless mode lets Xamarin.Forms skip a native
                // view for it, so it can draw nothing of its own, such as a background. Padding is
                // left, top, right, bottom: 1 above and below, 2 on the right.
                var __rootView_Grid_3 = this;
                __rootView_Grid_3.SetValue(Grid.RowSpacingProperty, 0d);
                __rootView_Grid_3.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 1, 2, 1));
                __rootView_Grid_3.SetValue(CompressedLayout.IsHeadlessProperty, true);

                var __rootView_StackLayout_4 = new StackLayout() { };
                __rootView_StackLayout_4.SetValue(Grid.RowProperty, (int)(0));
                __rootView_StackLayout_4.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                // With a horizontal orientation, EndAndExpand pushes the icon and value together
                // to the right edge of the row.
                __rootView_StackLayout_4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                __rootView_StackLayout_4.SetValue(CompressedLayout.IsHeadlessProperty, (bool)(true));
                var __rootView_Image_5 = new Image() { };
                // The path indexes the bound object's GradeItems at position 2, the third entry.
                // The label below binds to the same entry, so the icon and value stay paired.
                __rootView_Image_5.SetBinding(Image.SourceProperty, "GradeItems[2].Icon");
                    __rootView_Image_5.SetValue(Image.WidthRequestProperty, 14d);
                    __rootView_Image_5.SetValue(Image.HeightRequestProperty, 14d);
                    __rootView_Image_5.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 0));
                    __rootView_StackLayout_4.Children.Add(__rootView_Image_5);
                    var __rootView_Label_6 = new Label() { };
                    __rootView_Label_6.SetBinding(Label.TextProperty, "GradeItems[2].Value");
                    // Chosen once at construction: 15 on tablets, 13 on every other idiom.
                    __rootView_Label_6.FontSize = Device.Idiom == TargetIdiom.Tablet ? 15d : 13d;
                __rootView_Label_6.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
                __rootView_Label_6.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __rootView_Label_6.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("None"));
                // Color components are fractions from 0 to 1 with full alpha. The other label uses
                // the same color so both texts match.
                __rootView_Label_6.SetValue(Label.TextColorProperty, new Xamarin.Forms.Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1));
                    __rootView_StackLayout_4.Children.Add(__rootView_Label_6);
                    __rootView_Grid_3.Children.Add(__rootView_StackLayout_4);
            }
        }

        class Listview2EmptyView : Label
        {
            public Listview2EmptyView()
            {
                // Unlike the row, this label shows a fixed string rather than a binding. Its left
                // padding of 14 shifts the centered text slightly to the right.
                var __rootView_Label_7 = this;

                __rootView_Label_7.SetValue(Label.TextProperty, "3");
                __rootView_Label_7.SetValue(Label.PaddingProperty, new Thickness(14, 0, 0, 0));
                    // 16 on tablets and 14 elsewhere, one step larger than the row's value text.
                    __rootView_Label_7.FontSize = Device.Idiom == TargetIdiom.Tablet ? 16d : 14d;
                __rootView_Label_7.SetValue(VisualElement.BackgroundColorProperty, Color.White);
                __rootView_Label_7.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __rootView_Label_7.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __rootView_Label_7.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                __rootView_Label_7.SetValue(Label.TextColorProperty, new Xamarin.Forms.Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1));
            }
        }
    }
}
