/*
 * Builds in code the card view for one entry item, with its layout, colours and bindings. Every
 * child binds to properties of the item that becomes the card's binding context. Shared styles and
 * value converters come from resources through FindStaticResource, so they must be defined on this
 * page or the application. The small label and grid helpers build the caption and value rows of
 * the details column. A tap on the card passes the item to a command on the page's own binding
 * context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Media;

namespace Lornefen
{
	public partial class CameraPage : ContentPage
	{
		private static readonly Color AccentColor = Color.FromRgb(79, 68, 126);
		private static readonly Color TitleColor = Color.FromRgb(30, 19, 78);
		private static readonly Color CardBorderColor = Color.FromRgb(191, 189, 203);
		private static readonly Color TypeBorderColor = Color.FromRgb(182, 232, 233);

		/// <summary>
		/// Looks in the page's resources first and falls back to the application's dictionary. The
		/// cast throws if the stored value is not of type T.
		/// </summary>
		private T FindStaticResource<T>(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (T)value;
			return (T)Application.Current.Resources[key];
		}

		private static Label CreateDetailLabel(string text, bool bold)
		{
			var label = new Label
			{
				FontSize = 12d,
				TextColor = AccentColor
			};
			// A null text leaves Text unset, so a binding can supply it later.
			if (text != null)
				label.Text = text;
			if (bold)
				label.FontAttributes = FontAttributes.Bold;
			return label;
		}

		/// <summary>
		/// Makes a plain detail label in the given grid column whose text comes from the item
		/// property at path. The optional format is applied to the bound value.
		/// </summary>
		private static Label CreateBoundDetailLabel(string path, int column, string stringFormat = null)
		{
			var label = CreateDetailLabel(null, false);
			Grid.SetColumn(label, column);
			label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
			return label;
		}

		/// <summary>
		/// Builds a bold caption in column 0 and the bound value in column 1. Both sit in one grid
		/// placed at the given row of the details column.
		/// </summary>
		private Grid CreateLabeledValueGrid(int row, string caption, string path)
		{
			var grid = new Grid
			{
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(grid, row);
			// Binds visibility to the same property as the value, through StringToBoolConverter.
			// This lets the converter hide the caption together with its value.
			grid.SetBinding(VisualElement.IsVisibleProperty,
				new Binding(path, converter: FindStaticResource<IValueConverter>("StringToBoolConverter")));
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.Children.Add(CreateDetailLabel(caption, true));
			grid.Children.Add(CreateBoundDetailLabel(path, 1));
			return grid;
		}

		/// <summary>
		/// Assembles the whole card: a round thumbnail on the left, then a details column. The
		/// details column holds the breadcrumb, title, Type and Set badges, mintage, rarity and
		/// price range.
		/// </summary>
		private View CreateEntryItemView()
		{
			var card = new Frame
			{
				HasShadow = false,
				BorderColor = CardBorderColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(17d),
				VerticalOptions = LayoutOptions.Start,
				CornerRadius = 29f,
				Margin = new Thickness(9d)
			};
			// The path "." passes the whole item to ItemTypeToColorConverter, so the card's
			// background colour depends on the item itself.
			card.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding(".", converter: FindStaticResource<IValueConverter>("ItemTypeToColorConverter")));

			var tap = new TapGestureRecognizer();
			// The source is the page, not the item, so the command is looked up on the page's
			// binding context. The command parameter on the next line is the tapped item.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnEntryItemTapped", source: this));
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			card.GestureRecognizers.Add(tap);

			var row = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};

			var imageGrid = new Grid
			{
				VerticalOptions = LayoutOptions.Center
			};
			imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75d) });

			// A corner radius of 35 on a 70 by 70 frame is half its side, which makes the frame a
			// circle. Clipping to bounds crops the aspect-filled image to that circle.
			var imageFrame = new Frame
			{
				CornerRadius = 35f,
				HeightRequest = 70d,
				WidthRequest = 70d,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(0d),
				IsClippedToBounds = true,
				HasShadow = false
			};
			Grid.SetColumn(imageFrame, 0);

			var image = new Image
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 70d,
				WidthRequest = 70d,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// ImageUrl goes through ImageUrlConverter, which produces the Image source.
			image.SetBinding(Image.SourceProperty,
				new Binding("ImageUrl", converter: FindStaticResource<IValueConverter>("ImageUrlConverter")));
			imageFrame.Content = image;
			imageGrid.Children.Add(imageFrame);
			row.Children.Add(imageGrid);

			var details = new Grid
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start
			};
			for (int i = 0; i < 6; i++)
				details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var breadCrumb = new Label
			{
				FontSize = 12d,
				TextColor = AccentColor,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(breadCrumb, 0);
			breadCrumb.SetBinding(Label.TextProperty, new Binding("BreadCrumb"));
			details.Children.Add(breadCrumb);

			var title = new Label
			{
				TextColor = TitleColor,
				Style = FindStaticResource<Style>("MainSubTitleStyle"),
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(title, 1);
			title.SetBinding(Label.TextProperty, new Binding("DisplayTitle"));
			details.Children.Add(title);

			var typeBadge = new Frame
			{
				Padding = new Thickness(2d, 4d, 2d, 4d),
				HasShadow = false,
				BorderColor = TypeBorderColor,
				BackgroundColor = Color.White,
				CornerRadius = 9f,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Content = new Label
				{
					Text = " Type ",
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					FontSize = 12d,
					TextColor = AccentColor,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center
				}
			};
			Grid.SetRow(typeBadge, 2);
			// The Type badge shows only when the item's IsType is true. The Set badge below
			// follows IsSet in the same way.
			typeBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsType"));
			details.Children.Add(typeBadge);

			var setBadge = new Frame
			{
				HasShadow = false,
				Padding = new Thickness(2d, 4d, 2d, 4d),
				BorderColor = AccentColor,
				BackgroundColor = AccentColor,
				CornerRadius = 9f,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Content = new Label
				{
					Text = "  Set  ",
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					FontSize = 12d,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				}
			};
			Grid.SetRow(setBadge, 3);
			setBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSet"));
			details.Children.Add(setBadge);

			details.Children.Add(CreateLabeledValueGrid(4, "Mintage:", "Mintage"));
			details.Children.Add(CreateLabeledValueGrid(5, "Rarity:", "Rarity"));

			var priceGrid = new Grid
			{
				VerticalOptions = LayoutOptions.Start,
				ColumnSpacing = 0d
			};
			Grid.SetRow(priceGrid, 6);
			// Shows the whole price range only when HasPriceBounds is true.
			priceGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasPriceBounds"));
			// Four auto-width columns hold the caption, low price, separator and high price. Zero
			// column spacing lets them read as one line.
			for (int i = 0; i < 4; i++)
				priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			priceGrid.Children.Add(CreateDetailLabel("Worth: ", true));
			// The format "{0:C0}" shows the price as currency with no decimals. Under en-US, a
			// bound PriceLow of 1250 displays as $1,250.
			priceGrid.Children.Add(CreateBoundDetailLabel("PriceLow", 1, "{0:C0}"));
			var separator = CreateDetailLabel("‒", false);
			Grid.SetColumn(separator, 2);
			priceGrid.Children.Add(separator);
			priceGrid.Children.Add(CreateBoundDetailLabel("PriceHigh", 3, "{0:C0}"));
			details.Children.Add(priceGrid);

			row.Children.Add(details);
			card.Content = row;
			return card;
		}
	}
}
