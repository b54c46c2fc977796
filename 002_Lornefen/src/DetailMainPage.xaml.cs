using Lottie.Forms;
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
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailMainPage : ContentPage
	{
		private int _count = 0;

		public DetailMainPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			On<iOS>().SetUseSafeArea(true);
			dataGrid.GridStyle = new CTCDataGridStyle();
		}

		private async void dataGrid_GridTapped(object sender, GridTappedEventArgs e)
		{
		    await ((DetailMainPageModel) BindingContext).OnRowSelected(e.RowData);
		}

		public void GridDataLoaded(int count)
		{
			// Height covers every data row plus the header, so the grid never scrolls inside its
			// frame; 10 rows at 40 with a 50 header gives 450.
			var heightOfGrid = count * dataGrid.RowHeight + dataGrid.HeaderRowHeight;

			// This may be called off the UI thread, so only the height change is marshalled to the
			// main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				GridFrame.HeightRequest = heightOfGrid;
			});

			_count = count;
		}

		private void dataGrid_GridLoaded(object sender, GridLoadedEventArgs e)
		{
			// Uses the records the view holds once loaded, so the frame fits the grid even before
			// GridDataLoaded is called.
			var heightOfGrid = dataGrid.View.Records.Count * dataGrid.RowHeight + dataGrid.HeaderRowHeight;
			GridFrame.HeightRequest = heightOfGrid;
		}

		public void ScrollTopImageTo(object item)
		{
			secondList.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.MakeVisible, false);
		}

		public void ScollGalItem(object item)
		{
			modalGallery.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, false);
		}

		private void NumericalAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
		{
			// "C2" formats the axis value as currency with two decimals in the current culture, so
			// 12.5 shows as a currency amount like 12.50.
			var labelText = e.Position.ToString("C2");
			e.LabelContent = labelText;
		}

		internal void SetChartData(List<ChartDataPoint> cpgChartData, List<ChartDataPoint> greyChartData, List<ChartDataPoint> greenChartData)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// Clearing first keeps repeated calls from stacking duplicate series.
				TopChart.Series.Clear();

				TopChart.Series.Add(new LineSeries
				{
					ItemsSource = cpgChartData,
					Color = Color.FromHex("#3700B3"),
					Label = "CPG®",
					StrokeWidth = 2.5
				});

				// The CPG series is always added, while the other two appear only when they hold
				// points.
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
	}
}
