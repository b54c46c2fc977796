using Lornefen.Controls;
using Lornefen.Converters;
using Sharpnado.Shades;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailMainPage : ContentPage
	{
		DataTemplate LoadDataTemplate ()
		{
			// The factory runs once per cell the grid creates, so each cell gets its own Grid,
			// Label and Shadows instances rather than sharing views.
			return new DataTemplate(() =>
					  {
						  Grid grid = new Grid()
						  {
							  ColumnSpacing = 0,
							  Padding = 0,
							  BackgroundColor = Color.White

						  };
						  grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
						  grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) });
						  // Left padding of 2 keeps the text off the cell's left edge; phone and
						  // tablet sizes differ by 2.
						  Label label = new Label
						  {
							  Text = "Grade",
							  FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
							  FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
							  TextColor = Color.FromRgb(41, 28, 100),
							  VerticalOptions = LayoutOptions.CenterAndExpand,
							  Padding = new Thickness(2, 0, 0, 0)
						  };

						  grid.Children.Add(label);

						  // The shade is offset 5 units to the right of the 2-unit divider, so the
						  // visible shading falls outside the cell's own column.
						  Shadows shadow = new Shadows
						  {
							  CornerRadius = 0,
							  Shades = new SingleShadeExtension
							  {
								  Offset = (Point)new PointTypeConverter().ConvertFromInvariantString("5, 0"),
								  Opacity = 0.9,
								  Color = Color.Gray
							  }.ProvideValue(null)
						  };
						  // Column 1 is the fixed 2-unit column; leaving the shadow in column 0
						  // would overlay it on the label.
						  Grid.SetColumn(shadow, 1);
						  BoxView boxView = new BoxView
						  {
							  BackgroundColor = Color.Gray,
							  WidthRequest = 2,
							  HorizontalOptions = LayoutOptions.EndAndExpand,
							  VerticalOptions = LayoutOptions.FillAndExpand
						  };
						  shadow.Content = boxView;

						  grid.Children.Add(shadow);
						  return grid;
					  });
		}
		DataTemplate LoadLornefenDataTemplate ()
		{
			return new DataTemplate(() =>
						 {
							 Grid grid = new Grid()
							 {
								 ColumnSpacing = 0,
								 Padding = 0,

							 };
							 grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
							 // Fixed 2-unit column holds the divider; the star column takes all
							 // remaining width for the label, so the divider stays at the right
							 // edge whatever the cell width.
							 grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) });
							 Label label = new Label
							 {
								 Padding = new Thickness(2, 0, 0, 0),
								 FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
								 TextColor = Color.FromRgb(41, 28, 100),
								 VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
								 LineBreakMode = LineBreakMode.NoWrap,
								 VerticalOptions = LayoutOptions.CenterAndExpand,

							 };
							 // Text comes from each row's GradeLabel; NoWrap keeps long grades on
							 // one line so row height stays uniform.
							 label.SetBinding(Label.TextProperty, new Binding("GradeLabel"));
							 grid.Children.Add(label);

							 // Same shaded divider as the header template, so row dividers line up
							 // with the "Grade" header's divider in column 1.
							 Shadows shadow = new Shadows
							 {
								 CornerRadius = 0,
								 Shades = new SingleShadeExtension
								 {
									 Offset = (Point)new PointTypeConverter().ConvertFromInvariantString("5, 0"),
									 Opacity = 0.9,
									 Color = Color.Gray
								 }.ProvideValue(null)
							 };
							 Grid.SetColumn(shadow, 1);
							 BoxView boxView = new BoxView
							 {
								 BackgroundColor = Color.Gray,
								 WidthRequest = 2,
								 HorizontalOptions = LayoutOptions.EndAndExpand,
								 VerticalOptions = LayoutOptions.FillAndExpand
							 };
							 shadow.Content = boxView;

							 grid.Children.Add(shadow);
							 return grid;
						 });
		}

		DataTemplate LoadLornefenHasCPGDataTemplate ()
		{
			return new DataTemplate(() =>
						  {
							  Grid grid = new Grid()
							  {
								  BackgroundColor = Color.White
							  };
							  Label label = new Label
							  {
								  Text = "CPG®",
								  FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
								  FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
								  TextColor = Color.FromRgb(41, 28, 100),
								  BackgroundColor = Color.White,
								  VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
								  HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
								  HorizontalOptions = LayoutOptions.CenterAndExpand
							  };
							  // The "CPG®" marker shows only when the bound row's HasMoreThanCpg
							  // is true; with a single price source the cell stays an empty white
							  // grid.
							  label.SetBinding(Label.IsVisibleProperty, new Binding("HasMoreThanCpg"));
							  grid.Children.Add(label);
							  return grid;
						  });
		}
	}
}
