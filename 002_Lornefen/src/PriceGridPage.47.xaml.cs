/*
 * Builds, in code, the view trees for the price grid page's data templates, and each
 * LoadDataTemplate returns a new view as an object. The ne template places an icon and a value
 * label side by side, both bound to the same GradeItems element of the binding context the
 * template is given. The nf template returns a header label built only from constants. Every call
 * creates new view instances.
 */
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class ne
        {
            internal object LoadDataTemplate()
            {
                var grid = new global::Xamarin.Forms.Grid
                {
                    RowSpacing = 0d,
                    Padding = new global::Xamarin.Forms.Thickness(0, 1, 2, 1)
                };
                // Headless layouts are merged away by compressed layout so they get no native
                // view, which suits this grid since it sets no background colour or gestures.
                global::Xamarin.Forms.CompressedLayout.SetIsHeadless(grid, true);

                var stackLayout = new global::Xamarin.Forms.StackLayout
                {
                    Orientation = global::Xamarin.Forms.StackOrientation.Horizontal,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand
                };
                // No row definitions are set, so the grid has one implicit row and row 0 is that
                // row.
                global::Xamarin.Forms.Grid.SetRow(stackLayout, 0);
                global::Xamarin.Forms.CompressedLayout.SetIsHeadless(stackLayout, true);

                var icon = new global::Xamarin.Forms.Image
                {
                    WidthRequest = 14d,
                    HeightRequest = 14d,
                    Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0)
                };
                // Both bindings use the indexer path GradeItems[45], so icon and value always come
                // from the same item, resolved against the binding context.
                icon.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "GradeItems[45].Icon");
                stackLayout.Children.Add(icon);

                var value = new global::Xamarin.Forms.Label
                {
                    // OnIdiom gives 13 on phones and 15 on tablets; other idioms fall back to
                    // Default, which is not set here.
                    FontSize = new global::Xamarin.Forms.OnIdiom<double> { Phone = 13d, Tablet = 15d },
                    HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                    FontAttributes = global::Xamarin.Forms.FontAttributes.None,
                    TextColor = new global::Xamarin.Forms.Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1d)
                };
                value.SetBinding(global::Xamarin.Forms.Label.TextProperty, "GradeItems[45].Value");
                stackLayout.Children.Add(value);

                grid.Children.Add(stackLayout);
                return grid;
            }
        }
        private sealed class nf
        {
            /// <summary>
            /// LoadDataTemplate reads neither field, so the header it returns depends only on
            /// constants.
            /// </summary>
            internal object[] parentValues;
            internal global::Lornefen.PriceGridPage root;
            public nf()
            {
            }
            internal object LoadDataTemplate()
            {
                // The text is a fixed string rather than a binding, so the binding context has no
                // effect on this header.
                var header = new global::Xamarin.Forms.Label
                {
                    Text = "46",
                    Padding = new global::Xamarin.Forms.Thickness(14, 0, 0, 0),
                    FontSize = new global::Xamarin.Forms.OnIdiom<double> { Phone = 14d, Tablet = 16d },
                    BackgroundColor = global::Xamarin.Forms.Color.White,
                    HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                    FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                    TextColor = new global::Xamarin.Forms.Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1d)
                };
                return header;
            }
        }
        private sealed partial class ng
        {
            internal object[] parentValues;
            internal global::Lornefen.PriceGridPage root;
            public ng()
            {
            }
        }
    }
}
