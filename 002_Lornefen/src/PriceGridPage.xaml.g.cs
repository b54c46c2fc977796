using Xamarin.Forms;

namespace Lornefen {

    public partial class PriceGridPage : ContentPage {

        private sealed partial class os {

            internal object LoadDataTemplate() {
                var grid = new Grid {
                    RowSpacing = 0d,
                    Padding = new Thickness(0d, 1d, 2d, 1d)
                };
                CompressedLayout.SetIsHeadless(grid, true);

                var stack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image {
                    WidthRequest = 14d,
                    HeightRequest = 14d,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[64].Icon"));
                stack.Children.Add(icon);

                var value = new Label {
                    FontSize = new OnIdiom<double> { Phone = 13d, Tablet = 15d },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = new Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1d)
                };
                value.SetBinding(Label.TextProperty, new Binding("GradeItems[64].Value"));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            }
        }

        private sealed class ot {

            internal object[] parentValues;

            internal PriceGridPage root;

            public ot() {
            }

            internal object LoadDataTemplate() {
                var header = new Label {
                    Text = "65",
                    Padding = new Thickness(14d, 0d, 0d, 0d),
                    FontSize = new OnIdiom<double> { Phone = 14d, Tablet = 16d },
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = new Color(0.16078431904315948, 0.10980392247438431, 0.3921568691730499, 1d)
                };
                return header;
            }
        }

        private sealed partial class ou {

            internal object[] parentValues;

            internal PriceGridPage root;

            public ou() {
            }
        }
    }
}
