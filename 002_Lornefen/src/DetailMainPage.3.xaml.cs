using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailMainPage : ContentPage
	{
		public DetailMainPage()
		{
			InitializeComponent ();
            if (Device.RuntimePlatform == Device.UWP)
            {
                // UWP alone gets 20 horizontal and 5 vertical padding; other platforms keep the
                // default.
                this.Padding = new Thickness(20, 5, 20, 5);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so this page is never popped by the
            // back button.
            return true;
        }

        private static DataTemplate CreateCpgTemplate()
        {
            return CreateValueTemplate("CpgIsVisible", "CpgIcon", "CPG");
        }

        private static DataTemplate CreateGreyTemplate()
        {
            return CreateValueTemplate("GreyIsVisible", "GreyIcon", "Grey");
        }

        private static DataTemplate CreateValueTemplate(string visiblePath, string iconPath, string textPath)
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    WidthRequest = 125,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 2, 0)
                };
                // The whole row, icon included, collapses when the bound flag is false, so a
                // hidden price leaves no empty icon behind.
                layout.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 4, 0)
                };
                // Both the icon and the text are bound by property name, so the item type must
                // expose properties with these exact names or the binding silently shows nothing.
                icon.SetBinding(Image.SourceProperty, iconPath);
                layout.Children.Add(icon);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Fill,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End
                };
                label.SetBinding(Label.TextProperty, textPath);
                // Font size follows the idiom: 13 on phones, 15 on tablets.
                SetByIdiom(label, Label.FontSizeProperty, 13d, 15d);
                layout.Children.Add(label);

                return layout;
            });
        }

        private static DataTemplate CreateGreyTitleTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    BackgroundColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                // Phones show the short title and tablets the full one; both are literals, not
                // bound to the item.
                SetByIdiom(label, Label.TextProperty, "Grey", "Lornefen");
                SetByIdiom(label, Label.FontSizeProperty, 14d, 16d);
                return label;
            });
        }

        /// <summary>
        /// Only Phone and Tablet get a value; on any other idiom (Desktop, TV, Watch) the property
        /// is left at its default, so the text stays empty and the font size unset.
        /// </summary>
        private static void SetByIdiom(BindableObject target, BindableProperty property, object phoneValue, object tabletValue)
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                target.SetValue(property, phoneValue);
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                target.SetValue(property, tabletValue);
            }
        }

    }
}
