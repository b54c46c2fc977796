using Xamarin.Forms;

namespace Lornefen
{
	public partial class DetailMainPage : ContentPage
	{
		private static DataTemplate CreateGalleryItemTemplate()
		{
			// The factory runs once per rendered item, so each gallery item gets its own grid,
			// image and label rather than sharing one instance.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(25.0, 0.0, 25.0, 0.0)
				};
				// Star row takes the leftover height for the picture; the Auto row below sizes to
				// the caption.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var image = new Image
				{
					Aspect = Aspect.AspectFit,
					WidthRequest = 300.0
				};
				image.SetBinding(Image.SourceProperty, "ImageUrl");
				grid.Children.Add(image);

				var stackLayout = new StackLayout
				{
					Margin = new Thickness(0.0, 18.0, 0.0, 0.0)
				};
				// Without this the caption would default to row 0 and overlap the image.
				Grid.SetRow(stackLayout, 1);

				var label = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				label.SetBinding(Label.TextProperty, "GalItemDescription");
				stackLayout.Children.Add(label);

				grid.Children.Add(stackLayout);
				return grid;
			});
		}
	}
}
