/*
 * Builds, in code, the cell shown for each filter category in the search page's filter list.
 * CreateFilterCategoryTemplate returns a DataTemplate whose factory assembles a rounded frame
 * holding name, colon and count labels, each bound to properties of the category item. The nested
 * pg class asks root for a fresh template and builds one cell from it. Tapping a tile sends the
 * item itself to a command found on the page's binding context.
 */
using Lornefen.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
  public partial class SearchPage : ContentPage
  {
    #region Constructors

    #endregion

    /// <summary>Loads one filter tile from the category template for the filter list.</summary>
    private sealed class pg
    {
      internal SearchPage root;
      internal object[] parentValues;

      /// <summary>
      /// Each call builds a new DataTemplate and runs its factory once, so root must be set first;
      /// the result is a ViewCell.
      /// </summary>
      internal object LoadDataTemplate() => root.CreateFilterCategoryTemplate().CreateContent();
    }

    private DataTemplate CreateFilterCategoryTemplate()
    {
      return new DataTemplate(() =>
      {
        var tapGesture = new TapGestureRecognizer();
        // The command is read through ThisPage's BindingContext rather than the cell's own
        // context, which is the category item.
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnFilterCategoriesTapped", source: ThisPage));
        // Binding "." passes the whole category item, not one of its properties, as the command
        // parameter.
        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

        var nameLabel = new Label
        {
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.Center,
          MaxLines = 1,
          FontSize = 13d
        };
        nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
        // Name, colon and count all bind TextColor, so the whole tile text changes colour
        // together.
        nameLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));

        var separatorLabel = new Label
        {
          Text = ":",
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.Center,
          MaxLines = 1,
          FontSize = 13d
        };
        separatorLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));

        var countLabel = new Label
        {
          Margin = new Thickness(3d, 0d, 0d, 0d),
          FontAttributes = FontAttributes.Bold,
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.Center,
          MaxLines = 1,
          FontSize = 13d
        };
        // The count follows the colon after a 3-unit left margin in bold, giving text such as
        // "Size: 4".
        countLabel.SetBinding(Label.TextProperty, new Binding("Count"));
        countLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));

        var content = new StackLayout
        {
          Orientation = StackOrientation.Horizontal,
          Spacing = 0d
        };
        content.Children.Add(nameLabel);
        content.Children.Add(separatorLabel);
        content.Children.Add(countLabel);

        var frame = new Frame
        {
          HasShadow = false,
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Start,
          MinimumWidthRequest = 250d,
          CornerRadius = 12f,
          Padding = new Thickness(10d),
          Content = content
        };
        frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));
        frame.SetBinding(Frame.BorderColorProperty, new Binding("BorderColor"));
        // The tap gesture sits on the frame only, so taps on the surrounding grid do not fire the
        // command.
        frame.GestureRecognizers.Add(tapGesture);

        var grid = new Grid
        {
          BackgroundColor = Color.FromRgb(246, 247, 251)
        };
        grid.Children.Add(frame);

        return new ViewCell { View = grid };
      });
    }
  }
}
