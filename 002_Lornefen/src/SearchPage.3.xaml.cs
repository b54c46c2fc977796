/*
 * Builds, in code, the visual tree for one search result: a rounded card that holds a round
 * thumbnail beside a column of details, with a date heading above the card. Each call to
 * LoadDataTemplate creates a new tree whose bindings resolve against whatever item becomes its
 * binding context. Converters and styles come from FindResource, which checks the parentValues
 * ancestors first and then the application resources. The tap command is found through FindByName
 * on an element named ThisPage. Both lookups read parentValues, so it must be set before
 * LoadDataTemplate runs.
 */
#pragma warning disable 1591

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lornefen {
    public partial class SearchPage : ContentPage {
        private sealed partial class ph {
            internal SearchPage root;
            /// <summary>
            /// Ancestor objects searched by FindResource and FindByName in array order, so an
            /// earlier entry wins when two of them hold the same key or name; when it is null,
            /// FindResource falls back to application resources and FindByName returns null.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a StackLayout of the date label and the card, typed as object; every binding
            /// path below is relative to the item assigned as its binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                // Shared accent colour for the breadcrumb, the small labels, the Type pill text
                // and both the fill and the border of the Set pill.
                var primaryColor = Color.FromRgb(79, 68, 126);

                var card = new Frame {
                    HasShadow = false,
                    BorderColor = Color.FromRgb(191, 189, 203),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(17),
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 29f,
                    Margin = new Thickness(9),
                };
                // Gives each card a fresh name scope of its own, separate from the ancestor scopes
                // that FindByName searches.
                NameScope.SetNameScope(card, new NameScope());
                // The "." path passes the whole item to the converter, so the background colour
                // can depend on any of the item's properties.
                card.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("ItemTypeToColorConverter")));

                var tapGesture = new TapGestureRecognizer();
                // The command is read from the page's binding context rather than from the item,
                // so every card calls the same page-level command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnEntryItemTapped", source: FindByName("ThisPage")));
                // The tapped item itself becomes the command parameter, which tells the shared
                // command which entry was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                card.GestureRecognizers.Add(tapGesture);

                var rowLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                };

                var imageGrid = new Grid {
                    VerticalOptions = LayoutOptions.Center,
                };
                // The fixed 75-unit column leaves 2.5 units on each side of the 70-unit centred
                // image frame.
                imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75) });

                // A corner radius of 35 is half of the 70-unit size, so together with
                // IsClippedToBounds the image is cut into a circle.
                var imageFrame = new Frame {
                    CornerRadius = 35f,
                    HeightRequest = 70d,
                    WidthRequest = 70d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    IsClippedToBounds = true,
                    HasShadow = false,
                };
                Grid.SetColumn(imageFrame, 0);

                var image = new Image {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 70d,
                    WidthRequest = 70d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The raw ImageUrl value goes through the ImageUrlConverter resource before it
                // reaches Image.Source.
                image.SetBinding(Image.SourceProperty,
                    new Binding("ImageUrl", converter: (IValueConverter)FindResource("ImageUrlConverter")));
                imageFrame.Content = image;
                imageGrid.Children.Add(imageFrame);
                rowLayout.Children.Add(imageGrid);

                var detailsGrid = new Grid {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                };
                // Adds auto-height rows 0 to 5 for the breadcrumb, title, Type pill, Set pill,
                // mintage and rarity entries placed below.
                for (int row = 0; row < 6; row++)
                    detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var breadCrumbLabel = new Label {
                    FontSize = 12d,
                    TextColor = primaryColor,
                    VerticalOptions = LayoutOptions.Start,
                };
                breadCrumbLabel.SetBinding(Label.TextProperty, new Binding("BreadCrumb"));
                Grid.SetRow(breadCrumbLabel, 0);
                detailsGrid.Children.Add(breadCrumbLabel);

                var titleLabel = new Label {
                    TextColor = Color.FromRgb(30, 19, 78),
                    Style = (Style)FindResource("MainSubTitleStyle"),
                    VerticalOptions = LayoutOptions.Start,
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("DisplayTitle"));
                Grid.SetRow(titleLabel, 1);
                detailsGrid.Children.Add(titleLabel);

                // Type pill: white fill, a light border and accent-coloured text; Thickness(2, 4,
                // 2, 4) is left, top, right, bottom.
                var typeFrame = new Frame {
                    Padding = new Thickness(2, 4, 2, 4),
                    HasShadow = false,
                    BorderColor = Color.FromRgb(182, 232, 233),
                    BackgroundColor = Color.White,
                    CornerRadius = 9f,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                // IsType and IsSet each control their own pill, so an item can show both pills,
                // either one, or neither.
                typeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsType"));
                Grid.SetRow(typeFrame, 2);
                typeFrame.Content = new Label {
                    Text = " Type ",
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12d,
                    TextColor = primaryColor,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                detailsGrid.Children.Add(typeFrame);

                // Set pill: the border and fill both use the accent colour, and the text is white,
                // the reverse of the Type pill.
                var setFrame = new Frame {
                    HasShadow = false,
                    Padding = new Thickness(2, 4, 2, 4),
                    BorderColor = primaryColor,
                    BackgroundColor = primaryColor,
                    CornerRadius = 9f,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                setFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSet"));
                Grid.SetRow(setFrame, 3);
                setFrame.Content = new Label {
                    Text = "  Set  ",
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12d,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                detailsGrid.Children.Add(setFrame);

                var mintageGrid = new Grid {
                    VerticalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(mintageGrid, 4);
                // Visibility of the whole mintage row comes from the same Mintage value that fills
                // the label, passed through the StringToBoolConverter resource.
                mintageGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Mintage", converter: (IValueConverter)FindResource("StringToBoolConverter")));
                mintageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                mintageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                mintageGrid.Children.Add(new Label {
                    Text = "Mintage:",
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = primaryColor,
                });
                var mintageLabel = new Label {
                    FontSize = 12d,
                    TextColor = primaryColor,
                };
                Grid.SetColumn(mintageLabel, 1);
                mintageLabel.SetBinding(Label.TextProperty, new Binding("Mintage"));
                mintageGrid.Children.Add(mintageLabel);
                detailsGrid.Children.Add(mintageGrid);

                var rarityGrid = new Grid {
                    VerticalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(rarityGrid, 5);
                // Visibility of the rarity row follows the same pattern as mintage, with Rarity
                // passed through StringToBoolConverter.
                rarityGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Rarity", converter: (IValueConverter)FindResource("StringToBoolConverter")));
                rarityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rarityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rarityGrid.Children.Add(new Label {
                    Text = "Rarity:",
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = primaryColor,
                });
                var rarityLabel = new Label {
                    FontSize = 12d,
                    TextColor = primaryColor,
                };
                Grid.SetColumn(rarityLabel, 1);
                rarityLabel.SetBinding(Label.TextProperty, new Binding("Rarity"));
                rarityGrid.Children.Add(rarityLabel);
                detailsGrid.Children.Add(rarityGrid);

                var priceGrid = new Grid {
                    VerticalOptions = LayoutOptions.Start,
                    ColumnSpacing = 0d,
                };
                Grid.SetRow(priceGrid, 6);
                // One boolean, HasPriceBounds, shows or hides the entire range, rather than the
                // row depending on the two price values.
                priceGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasPriceBounds"));
                for (int column = 0; column < 4; column++)
                    priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                priceGrid.Children.Add(new Label {
                    Text = "Worth: ",
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = primaryColor,
                });
                var priceLowLabel = new Label {
                    FontSize = 12d,
                    TextColor = primaryColor,
                };
                Grid.SetColumn(priceLowLabel, 1);
                // C0 is currency format with no decimal places, rounded; for example 1234.6 shows
                // as "$1,235" under en-US culture.
                priceLowLabel.SetBinding(Label.TextProperty, new Binding("PriceLow", stringFormat: "{0:C0}"));
                priceGrid.Children.Add(priceLowLabel);
                var dashLabel = new Label {
                    Text = "‒",
                    FontSize = 12d,
                    TextColor = primaryColor,
                };
                Grid.SetColumn(dashLabel, 2);
                priceGrid.Children.Add(dashLabel);
                var priceHighLabel = new Label {
                    FontSize = 12d,
                    TextColor = primaryColor,
                };
                Grid.SetColumn(priceHighLabel, 3);
                priceHighLabel.SetBinding(Label.TextProperty, new Binding("PriceHigh", stringFormat: "{0:C0}"));
                priceGrid.Children.Add(priceHighLabel);
                detailsGrid.Children.Add(priceGrid);

                rowLayout.Children.Add(detailsGrid);
                card.Content = rowLayout;

                // History items are grouped by date: the first item of each date shows it above its card.
                var dateLabel = new Label {
                    Margin = new Thickness(9, 9, 9, 0),
                    Style = (Style)FindResource("MainSubTitleStyle"),
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("SearchDate"));
                // Visibility comes from IsFirstInList alone; the date text is bound for every item
                // but is shown only on items where that flag is true.
                dateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstInList"));
                // Spacing 0 and the zero bottom margin on the date label put the heading directly
                // on top of its card.
                return new StackLayout { Spacing = 0, Children = { dateLabel, card } };
            }

            /// <summary>
            /// Returns the first match from the Resources of any VisualElement in parentValues,
            /// then from Application.Current resources, and otherwise null; callers cast the
            /// result, so a missing key yields a null converter or style instead of an error.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        // Non-visual entries and elements without resources are skipped, and the
                        // search goes on to the next ancestor.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }

            /// <summary>
            /// Searches the name scope attached to each BindableObject in parentValues and returns
            /// the first element registered under the given name, or null when no scope has it.
            /// </summary>
            private object FindByName(string name) {
                if (parentValues == null)
                    return null;
                foreach (var parent in parentValues) {
                    if (!(parent is BindableObject bindable))
                        continue;
                    // An ancestor without an attached scope yields null here, and the
                    // null-conditional call below then moves the loop on.
                    var scope = NameScope.GetNameScope(bindable);
                    var found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }
        }
    }
}
