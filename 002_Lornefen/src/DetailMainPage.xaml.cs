/*
 * Code-behind for a Xamarin.Forms detail page that hides the navigation bar, shows a Syncfusion
 * data grid, line chart and two list views, and builds many cell templates in code. The
 * constructor styles the grid. The grid's loaded handler and GridDataLoaded size GridFrame to fit
 * every row, and grid taps go to the page's DetailMainPageModel. Callers outside the page feed it
 * through GridDataLoaded, SetChartData and the two scroll methods; those that change layout from
 * possibly non-UI threads queue the change on the main thread. The template factories read row
 * values only through bindings, so each cell takes its data from whatever binding context the
 * hosting control gives it.
 */
using Lottie.Forms;
using Sharpnado.Shades;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using VisualElement = Xamarin.Forms.VisualElement;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailMainPage : ContentPage
	{
		/// <summary>
		/// Row count last passed to GridDataLoaded; it stays zero until that method is called.
		/// </summary>
		private int _count = 0;

		public DetailMainPage()
		{
			// Must run before anything below, because it creates the named XAML elements such as
			// dataGrid; before this call they are still null.
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			On<iOS>().SetUseSafeArea(true);
			dataGrid.GridStyle = new CTCDataGridStyle();
            // Only UWP gets this extra 20-unit side padding and 5-unit top and bottom padding;
            // other platforms keep the page's default padding.
            if (Device.RuntimePlatform == Device.UWP)
            {
                this.Padding = new Thickness(20, 5, 20, 5);
            }
		}

		private async void dataGrid_GridTapped(object sender, GridTappedEventArgs e)
		{
		    // The cast requires the binding context to be a DetailMainPageModel; a null or
		    // differently typed context makes this line throw instead of handling the tap.
		    await ((DetailMainPageModel) BindingContext).OnRowSelected(e.RowData);
		}

		public void GridDataLoaded(int count)
		{
			// Height is rows times row height plus one header row, so the frame fits every row.
			// For example, 10 rows at 40 with a 50 header gives 450.
			var heightOfGrid = count * dataGrid.RowHeight + dataGrid.HeaderRowHeight;

			// Callers may be off the UI thread, so the resize is queued on the main thread. It
			// runs after this method returns, while _count below is updated at once.
			Device.BeginInvokeOnMainThread(() =>
			{
				GridFrame.HeightRequest = heightOfGrid;
			});

			_count = count;
		}

		private void dataGrid_GridLoaded(object sender, GridLoadedEventArgs e)
		{
			// Same height formula as GridDataLoaded, but it counts the records in the grid's own
			// view. This handler already runs on the UI thread, so the height is set directly.
			var heightOfGrid = dataGrid.View.Records.Count * dataGrid.RowHeight + dataGrid.HeaderRowHeight;
			GridFrame.HeightRequest = heightOfGrid;
		}

		public void ScrollTopImageTo(object item)
		{
			// Scrolls secondList just far enough for the item to be visible, without animation.
			secondList.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.MakeVisible, false);
		}

		public void ScollGalItem(object item)
		{
			// Centres the item in modalGallery without animation.
			modalGallery.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, false);
		}

		private void NumericalAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
		{
			// Formats each numeric axis label as currency with two decimals under the current
			// culture; under en-US, 1234.5 becomes "$1,234.50".
			var labelText = e.Position.ToString("C2");
			e.LabelContent = labelText;
		}

		/// <summary>
		/// Rebuilds the chart's series on the main thread. The three lists are captured by
		/// reference, so changes a caller makes before the queued action runs are what the chart
		/// gets. A null grey or green list makes Any() throw inside that action.
		/// </summary>
		internal void SetChartData(List<ChartDataPoint> cpgChartData, List<ChartDataPoint> greyChartData, List<ChartDataPoint> greenChartData)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// Clearing first keeps series from earlier calls from piling up, since each call
				// adds new LineSeries objects.
				TopChart.Series.Clear();

				TopChart.Series.Add(new LineSeries
				{
					ItemsSource = cpgChartData,
					Color = Color.FromHex("#3700B3"),
					Label = "CPG®",
					StrokeWidth = 2.5
				});

				// The CPG series above is added even when empty; the grey and green series are
				// added only when they have points, and both use the same colour.
				if (greyChartData.Any())
				{
					TopChart.Series.Add(new LineSeries
					{
						ItemsSource = greyChartData,
						Color = Color.FromHex("#8D44AD"),
						Label = "Lornefen",
						StrokeWidth = 2.5,
					});
				}
				if (greenChartData.Any())
				{
					TopChart.Series.Add(new LineSeries
					{
						ItemsSource = greenChartData,
						Color = Color.FromHex("#8D44AD"),
						Label = "Greensheet",
						StrokeWidth = 2.5,
					});
				}
			});
		}

		/// <summary>
		/// Fixed "Grade" header cell. It has a star column with a bold label and a 2-unit column
		/// holding a gray 2-wide BoxView inside a Sharpnado shadow, which draws a shaded divider on
		/// the cell's right edge.
		/// </summary>
		DataTemplate LoadDataTemplate ()
		{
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
						  Label label = new Label
						  {
							  Text = "Grade",
							  FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
							  FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
							  TextColor = Color.FromRgb(41, 28, 100),
							  VerticalOptions = LayoutOptions.CenterAndExpand,
							  Padding = new Thickness(2, 0, 0, 0)
						  };

						  // The label sets no column, so it lands in column 0, the star column.
						  grid.Children.Add(label);

						  // The markup extension is called directly so that code gets the same
						  // shade collection XAML would produce.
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
						  // Puts the divider in the 2-unit column so it sits at the cell's right
						  // edge.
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
		/// <summary>
		/// Body version of the grade cell: same divider layout, but the label text is bound to the
		/// row's GradeLabel and kept to one line with NoWrap.
		/// </summary>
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
							 label.SetBinding(Label.TextProperty, new Binding("GradeLabel"));
							 grid.Children.Add(label);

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

		/// <summary>
		/// Bold, centred "CPG®" header that is only visible while the binding context's
		/// HasMoreThanCpg is true.
		/// </summary>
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
							  label.SetBinding(Label.IsVisibleProperty, new Binding("HasMoreThanCpg"));
							  grid.Children.Add(label);
							  return grid;
						  });
		}

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // pop this page.
            return true;
        }

        private static DataTemplate CreateCpgTemplate()
        {
            // The CPG and Grey columns share one builder and differ only in the property names
            // they bind to.
            return CreateValueTemplate("CpgIsVisible", "CpgIcon", "CPG");
        }

        private static DataTemplate CreateGreyTemplate()
        {
            return CreateValueTemplate("GreyIsVisible", "GreyIcon", "Grey");
        }

        /// <summary>
        /// Builds a value cell: a 125-wide right-aligned horizontal stack with a 14x15 icon and
        /// then a bold, right-aligned label. All three paths are read from each cell's binding
        /// context when the template is used.
        /// </summary>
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
                // When the visibility property is false, the whole cell hides, icon included.
                layout.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 4, 0)
                };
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
                // Phone gets 13 and tablet 15. Other idioms keep the Label's default size, because
                // SetByIdiom only handles those two.
                SetByIdiom(label, Label.FontSizeProperty, 13d, 15d);
                layout.Children.Add(label);

                return layout;
            });
        }

        /// <summary>
        /// Grey column header: the text is "Grey" on phones and "Lornefen" on tablets; on any other
        /// idiom no text is set.
        /// </summary>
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
                SetByIdiom(label, Label.TextProperty, "Grey", "Lornefen");
                SetByIdiom(label, Label.FontSizeProperty, 14d, 16d);
                return label;
            });
        }

        /// <summary>
        /// Sets a property only for Phone or Tablet; any other idiom leaves it untouched. Values
        /// arrive as object, so callers pass values of the property's type, such as 13d for
        /// FontSize.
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

		/// <summary>
		/// Shared header text colour, used by the green and PCGS header builders.
		/// </summary>
		private static readonly Color HeaderTextColor = Color.FromHex("#291C64");

		/// <summary>
		/// Returns one Label, not a DataTemplate, so each call makes a single view. The OnIdiom
		/// values give "Green" at size 14 on phones and "Greensheet" at size 16 on tablets.
		/// </summary>
		private static Label CreateGreenHeaderTemplate()
		{
			Label label = new Label
			{
				Text = new OnIdiom<string> { Phone = "Green", Tablet = "Greensheet" },
				FontSize = new OnIdiom<double> { Phone = 14.0, Tablet = 16.0 },
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = HeaderTextColor
			};
			return label;
		}

		/// <summary>
		/// Same layout as CreateValueTemplate, but built once as a single StackLayout bound to
		/// GreenIsVisible, GreenIcon and Green on whatever binding context it inherits.
		/// </summary>
		private static StackLayout CreateGreenValueTemplate()
		{
			StackLayout stackLayout = new StackLayout
			{
				Padding = new Thickness(0.0, 0.0, 2.0, 0.0),
				WidthRequest = 125.0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0.0
			};
			stackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GreenIsVisible"));

			Image image = new Image
			{
				WidthRequest = 14.0,
				HeightRequest = 15.0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0.0, 0.0, 4.0, 0.0)
			};
			image.SetBinding(Image.SourceProperty, new Binding("GreenIcon"));
			stackLayout.Children.Add(image);

			Label label = new Label
			{
				FontSize = new OnIdiom<double> { Phone = 13.0, Tablet = 15.0 },
				VerticalOptions = LayoutOptions.Fill,
				FontAttributes = FontAttributes.Bold,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.End
			};
			label.SetBinding(Label.TextProperty, new Binding("Green"));
			stackLayout.Children.Add(label);
			return stackLayout;
		}

		/// <summary>
		/// PCGS header label; like the green header, this is one view instance, not a template.
		/// </summary>
		private static Label CreateBlueHeaderTemplate()
		{
			Label label = new Label
			{
				Text = "Blue (PCGS)",
				FontSize = new OnIdiom<double> { Phone = 14.0, Tablet = 16.0 },
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = HeaderTextColor
			};
			return label;
		}

        private DataTemplate CreateBluePlusTemplate()
        {
            // Bluep value cell with a 4-unit gap between icon and text; the NGC cell below uses 2.
            return CreateBlueValueTemplate("BluePIsVisible", "BlueIcon", "BlueP", 4);
        }

        private DataTemplate CreateBlueNgcHeaderTemplate()
        {
            // Each use of this template makes a new "Blue (NGC)" header label.
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "Blue (NGC)",
                    FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                    BackgroundColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                return header;
            });
        }

        private DataTemplate CreateBlueNTemplate()
        {
            return CreateBlueValueTemplate("BlueNIsVisible", "BlueNIcon", "BlueN", 2);
        }

        private DataTemplate CreateWhiteCellTemplate()
        {
            // Blank white cell with no bindings.
            return new DataTemplate(() => new Grid { BackgroundColor = Color.White });
        }

        private DataTemplate CreateArrowTemplate()
        {
            // Cell showing only a 9x10 right.png image, pushed to the right end with 2 units of
            // right padding.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 2, 0)
                };
                layout.Children.Add(new Image
                {
                    Source = "right.png",
                    WidthRequest = 9,
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                });
                return layout;
            });
        }

        /// <summary>
        /// Like CreateValueTemplate, but the caller sets the icon's right margin and the font size
        /// comes from OnIdiom, not SetByIdiom.
        /// </summary>
        private static DataTemplate CreateBlueValueTemplate(string visiblePath, string iconPath, string valuePath, double iconRightMargin)
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 2, 0),
                    WidthRequest = 125,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                // When the visibility property is false, the whole cell hides, icon included.
                layout.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, iconRightMargin, 0)
                };
                icon.SetBinding(Image.SourceProperty, iconPath);
                layout.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    VerticalOptions = LayoutOptions.Fill,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End
                };
                value.SetBinding(Label.TextProperty, valuePath);
                layout.Children.Add(value);

                return layout;
            });
        }

		/// <summary>
		/// Gallery item: a star row with a 300-wide aspect-fit image bound to ImageUrl, and an
		/// auto-height row with a centred white caption bound to GalItemDescription, inset 25 on
		/// each side.
		/// </summary>
		private static DataTemplate CreateGalleryItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(25.0, 0.0, 25.0, 0.0)
				};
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
				// Puts the caption stack in the auto-height second row, so the image keeps the
				// rest of the height.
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

        /// <summary>
        /// Builds one ViewCell for a date chip, returned as object. The chip is a rounded white
        /// frame at least 150 wide with a per-item border colour, holding a single-line label on a
        /// light grey grid.
        /// </summary>
        private object LoadCoinDateTemplate()
        {
            var parentView = new global::Xamarin.Forms.ViewCell();

            var grid = new global::Xamarin.Forms.Grid();
            grid.BackgroundColor = Xamarin.Forms.Color.FromHex("#F6F7FB");

            var frame = new global::Xamarin.Forms.Frame();
            frame.HasShadow = false;
            // Red, green, blue and alpha all 1.0 give opaque white.
            frame.BackgroundColor = Xamarin.Forms.Color.FromRgba(1.0, 1.0, 1.0, 1.0);
            frame.SetBinding(Xamarin.Forms.Frame.BorderColorProperty, "BorderColor");
            frame.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            frame.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
            frame.MinimumWidthRequest = 150;
            frame.CornerRadius = 12f;
            frame.Padding = new Xamarin.Forms.Thickness(10);

            var tapGesture = new Xamarin.Forms.TapGestureRecognizer();
            // The command is resolved through ThisPage, so it comes from the page's binding
            // context rather than the item's. The item itself is passed as the parameter through
            // the "." path on the next line.
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.OnCoinDateTapped", source: ThisPage));
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, ".");
            frame.GestureRecognizers.Add(tapGesture);

            var label = new global::Xamarin.Forms.Label();
            label.SetBinding(Xamarin.Forms.Label.TextProperty, "Text");
            label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            label.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            label.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
            label.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            // Long text stays on one line and is cut at the end rather than wrapping.
            label.MaxLines = 1;
            label.FontSize = 13d;

            frame.Content = label;
            grid.Children.Add(frame);
            parentView.View = grid;
            return parentView;
        }

        /// <summary>
        /// Builds a 110x110 transparent tile, offset 12 from the left, showing a 95-high aspect-fit
        /// image bound to ImageUrl.
        /// </summary>
        private object LoadImageTemplate()
        {
            var parentView = new global::Xamarin.Forms.Frame();
            parentView.Padding = new Xamarin.Forms.Thickness(0);
            parentView.Margin = new Xamarin.Forms.Thickness(12, 0, 0, 0);
            parentView.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
            parentView.HasShadow = false;
            parentView.WidthRequest = 110d;
            parentView.HeightRequest = 110d;

            var tapGesture = new Xamarin.Forms.TapGestureRecognizer();
            // Same pattern as the date chip: the page's OnImageTapped command, with the tapped
            // item as its parameter.
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.OnImageTapped", source: ThisPage));
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, ".");
            parentView.GestureRecognizers.Add(tapGesture);

            var image = new global::Xamarin.Forms.Image();
            image.HeightRequest = 95d;
            image.Aspect = Xamarin.Forms.Aspect.AspectFit;
            image.SetBinding(Xamarin.Forms.Image.SourceProperty, "ImageUrl");

            parentView.Content = image;
            return parentView;
        }
	}
}
