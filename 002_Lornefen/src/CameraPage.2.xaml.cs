/*
 * Builds the cell template for a list of filter categories. Each cell shows an item's name, a
 * colon and its count inside a rounded frame. The cell takes its text and colours from the item's
 * properties, and a tap runs a command taken from the page's binding context.
 */
using Lornefen.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class CameraPage : ContentPage
   {
      public CameraPage()
      {
         InitializeComponent();
      }

      /// <summary>
      /// The factory lambda runs once per created cell, so each cell gets its own labels, frame and
      /// gesture recognizer.
      /// </summary>
      private DataTemplate CreateFilterCategoryTemplate()
      {
         return new DataTemplate(() =>
         {
            var tapGesture = new TapGestureRecognizer();
            // The command path is resolved against ThisPage, not the item, so every cell invokes
            // the same command; the "." binding passes the tapped item itself as the parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnFilterCategoriesTapped", source: ThisPage));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var nameLabel = CreateCategoryLabel();
            nameLabel.SetBinding(Label.TextProperty, "Name");

            // The colon is fixed text but still receives the item's TextColor binding from the
            // helper.
            var separatorLabel = CreateCategoryLabel();
            separatorLabel.Text = ":";

            var countLabel = CreateCategoryLabel();
            countLabel.SetBinding(Label.TextProperty, "Count");
            // Spacing is zero, so this 3-unit left margin alone separates the colon from the
            // count.
            countLabel.Margin = new Thickness(3, 0, 0, 0);
            countLabel.FontAttributes = FontAttributes.Bold;

            var content = new StackLayout
            {
               Orientation = StackOrientation.Horizontal,
               Spacing = 0
            };
            content.Children.Add(nameLabel);
            content.Children.Add(separatorLabel);
            content.Children.Add(countLabel);

            var frame = new Frame
            {
               HasShadow = false,
               HorizontalOptions = LayoutOptions.Center,
               VerticalOptions = LayoutOptions.Start,
               MinimumWidthRequest = 250,
               CornerRadius = 12,
               Padding = new Thickness(10),
               Content = content
            };
            // Background and border colours come from each bound item.
            frame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            frame.SetBinding(Frame.BorderColorProperty, "BorderColor");
            frame.GestureRecognizers.Add(tapGesture);

            var grid = new Grid
            {
               BackgroundColor = Color.FromHex("#F6F7FB")
            };
            grid.Children.Add(frame);

            return new ViewCell { View = grid };
         });
      }

      /// <summary>
      /// Shared label styling: one centred line, truncated at the end, with text colour bound to
      /// the item's TextColor.
      /// </summary>
      private static Label CreateCategoryLabel()
      {
         var label = new Label
         {
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            HorizontalOptions = LayoutOptions.Center,
            MaxLines = 1,
            FontSize = 13
         };
         label.SetBinding(Label.TextColorProperty, "TextColor");
         return label;
      }
   }
}
