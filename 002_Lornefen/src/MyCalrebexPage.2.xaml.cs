/*
 * Builds, in code, one tile of a page's item template: a borderless frame holding a grid with a
 * tappable image on top and a stack of labels below. Text, image source and visibility come from
 * bindings on the item, and the tap command comes from the view model of the element named
 * "ThisPage". Named elements and resources are resolved through parentValues, nearest first, with
 * application resources as a last resort for resources. parentValues must be filled before
 * LoadDataTemplate runs, and any missing name or key throws KeyNotFoundException and stops the
 * tile from being built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen
{
    public partial class MyCalrebexPage : ContentPage
    {
        private sealed partial class jg
        {
            /// <summary>The elements whose name scopes and resources the tile's references are looked up in, nearest first.</summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a new, independent element tree. All lookups happen here, during
            /// construction, so if parentValues is null the foreach loops throw before any tile
            /// exists.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootFrame = new Frame();
                // Gives every tile its own name scope, kept apart from the page's scope.
                NameScope.SetNameScope(rootFrame, new NameScope());
                rootFrame.IsClippedToBounds = true;
                rootFrame.Padding = new Thickness(0);
                rootFrame.HasShadow = false;
                rootFrame.BackgroundColor = Color.Transparent;
                rootFrame.Margin = new Thickness(4);
                rootFrame.CornerRadius = 0f;

                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0d,
                    BackgroundColor = Color.Transparent
                };
                // Row 0 sizes to the image, row 1 takes the remaining height for the details, and
                // row 2 is fixed at 20 units.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The source is the "ThisPage" element, not the tile, so the command is read from
                // the page's binding context rather than from the item. The element is resolved
                // once, when the tile is built.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnEntryItemTapped", source: FindReference("ThisPage")));
                // The path "." passes the tile's own binding context, the tapped item, as the
                // command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var imageFrame = new Frame();
                // The style is applied before CornerRadius is set, so the radius of 17 set next
                // overrides any radius in the style.
                imageFrame.Style = (Style)FindResource("DashboardImageFrameStyle");
                imageFrame.CornerRadius = 17f;

                var image = new Image
                {
                    Scale = 1.5d,
                    BackgroundColor = Color.White
                };
                // ImageUrl is not used as the source directly; the ImageUrlConverter resource
                // turns it into the image source.
                image.SetBinding(Image.SourceProperty,
                    new Binding("ImageUrl", converter: (IValueConverter)FindResource("ImageUrlConverter")));
                image.Aspect = Aspect.AspectFill;
                image.VerticalOptions = LayoutOptions.CenterAndExpand;
                image.HorizontalOptions = LayoutOptions.StartAndExpand;
                image.WidthRequest = 195d;
                image.HeightRequest = 195d;
                imageFrame.Content = image;
                // No row is set on the image frame, so it stays in grid row 0.
                grid.Children.Add(imageFrame);

                var detailsLayout = new StackLayout();
                Grid.SetRow(detailsLayout, 1);
                detailsLayout.Padding = new Thickness(0);

                var titleLabel = new Label();
                Grid.SetRow(titleLabel, 0);
                titleLabel.Margin = new Thickness(10, 0, 10, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("DisplayTitle"));
                titleLabel.Style = (Style)FindResource("DashboardLabelBoldStyle");
                detailsLayout.Children.Add(titleLabel);

                var catalogLabel = new Label();
                Grid.SetRow(catalogLabel, 1);
                catalogLabel.Margin = new Thickness(10, -6, 10, 0);
                catalogLabel.SetBinding(Label.TextProperty, new Binding("CatalogName"));
                catalogLabel.Style = (Style)FindResource("DashboardLabelStyle");
                detailsLayout.Children.Add(catalogLabel);

                var typeFrame = new Frame();
                Grid.SetRow(typeFrame, 2);
                typeFrame.Margin = new Thickness(10, -6, 10, 0);
                typeFrame.Padding = new Thickness(0);
                typeFrame.HasShadow = false;
                typeFrame.BorderColor = Color.Transparent;
                // IsType and IsSet each control their own frame, so both badges, one of them, or
                // neither can show.
                typeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsType"));
                typeFrame.BackgroundColor = Color.Transparent;
                typeFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
                typeFrame.VerticalOptions = LayoutOptions.StartAndExpand;

                var typeLabel = new Label { Text = "Type" };
                typeLabel.Style = (Style)FindResource("DashboardLabelStyle");
                typeFrame.Content = typeLabel;
                detailsLayout.Children.Add(typeFrame);

                var setFrame = new Frame();
                setFrame.HasShadow = false;
                Grid.SetRow(setFrame, 2);
                setFrame.Margin = new Thickness(10, -6, 10, 0);
                setFrame.Padding = new Thickness(0);
                setFrame.BorderColor = Color.Transparent;
                setFrame.BackgroundColor = Color.Transparent;
                setFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSet"));
                setFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
                setFrame.VerticalOptions = LayoutOptions.StartAndExpand;

                var setLabel = new Label { Text = "Set" };
                setLabel.Style = (Style)FindResource("DashboardLabelStyle");
                setFrame.Content = setLabel;
                detailsLayout.Children.Add(setFrame);

                grid.Children.Add(detailsLayout);
                rootFrame.Content = grid;
                return rootFrame;
            }

            /// <summary>
            /// Checks the name scope of each BindableObject in parentValues in turn and skips
            /// entries that are not bindable or have no scope. The first match wins, and unlike
            /// FindResource there is no application-level fallback.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        object element = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (element != null)
                            return element;
                    }
                }
                throw new KeyNotFoundException($"Can not find the object referenced by `{name}`");
            }

            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // Only VisualElement entries with a resource dictionary are searched, so a key
                    // found on a nearer element hides the same key further out or at application
                    // level.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Used only when no parent holds the key. If there is no current application, this
                // step is skipped and the lookup throws.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
