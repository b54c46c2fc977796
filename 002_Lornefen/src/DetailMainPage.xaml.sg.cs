namespace Lornefen
{
    public partial class DetailMainPage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Holds the data for the three price-guide lines. Set every field before calling
        /// ShowSeries; a null page or null list throws.
        /// </summary>
        private sealed class ChartSeriesBuilder
        {
            public global::Lornefen.DetailMainPage page;
            public global::System.Collections.Generic.List<Syncfusion.SfChart.XForms.ChartDataPoint> cpgChartData;
            public global::System.Collections.Generic.List<Syncfusion.SfChart.XForms.ChartDataPoint> greyChartData;
            public global::System.Collections.Generic.List<Syncfusion.SfChart.XForms.ChartDataPoint> greenChartData;
            public ChartSeriesBuilder() { }
            internal void ShowSeries()
            {
                // Clearing first lets ShowSeries run again without stacking duplicate lines on the
                // chart.
                page.TopChart.Series.Clear();
                // The CPG® line is always added, even when its list is empty. The series are added
                // in a fixed order: CPG®, Lornefen, Greensheet.
                page.TopChart.Series.Add(new Syncfusion.SfChart.XForms.LineSeries { ItemsSource = cpgChartData, Color = Xamarin.Forms.Color.FromHex("#3700B3"), Label = "CPG®", StrokeWidth = 2.5 });
                // Enumerable.Any throws on a null list, so an empty list, not null, is what hides
                // an optional guide.
                if (System.Linq.Enumerable.Any(greyChartData))
                {
                    page.TopChart.Series.Add(new Syncfusion.SfChart.XForms.LineSeries { ItemsSource = greyChartData, Color = Xamarin.Forms.Color.FromHex("#8D44AD"), Label = "Lornefen", StrokeWidth = 2.5 });
                }

                if (System.Linq.Enumerable.Any(greenChartData))
                {
                    page.TopChart.Series.Add(new Syncfusion.SfChart.XForms.LineSeries { ItemsSource = greenChartData, Color = Xamarin.Forms.Color.FromHex("#8D44AD"), Label = "Greensheet", StrokeWidth = 2.5 });
                }
            }
        }

        private object LoadCoinDateTemplate()
        {
            var parentView = new global::Xamarin.Forms.ViewCell();

            var grid = new global::Xamarin.Forms.Grid();
            grid.BackgroundColor = Xamarin.Forms.Color.FromHex("#F6F7FB");

            var frame = new global::Xamarin.Forms.Frame();
            frame.HasShadow = false;
            frame.BackgroundColor = Xamarin.Forms.Color.FromRgba(1.0, 1.0, 1.0, 1.0);
            // Each item supplies its own BorderColor, so a chip can show a different border
            // without rebuilding the template.
            frame.SetBinding(Xamarin.Forms.Frame.BorderColorProperty, "BorderColor");
            frame.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            frame.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
            frame.MinimumWidthRequest = 150;
            frame.CornerRadius = 12f;
            frame.Padding = new Xamarin.Forms.Thickness(10);

            var tapGesture = new Xamarin.Forms.TapGestureRecognizer();
            // The cell's BindingContext is the list item, so the command is resolved against the
            // page's BindingContext through ThisPage.
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.OnCoinDateTapped", source: ThisPage));
            // "." passes the whole tapped item as the command parameter.
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, ".");
            frame.GestureRecognizers.Add(tapGesture);

            var label = new global::Xamarin.Forms.Label();
            label.SetBinding(Xamarin.Forms.Label.TextProperty, "Text");
            label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            label.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            // Long dates stay on one line and end in an ellipsis, so every chip keeps the same
            // height.
            label.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
            label.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            label.MaxLines = 1;
            label.FontSize = 13d;

            frame.Content = label;
            grid.Children.Add(frame);
            parentView.View = grid;
            return parentView;
        }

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
            // As with the date chips, the command comes from the page's BindingContext, and the
            // tapped item is passed as the parameter.
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.OnImageTapped", source: ThisPage));
            tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, ".");
            parentView.GestureRecognizers.Add(tapGesture);

            var image = new global::Xamarin.Forms.Image();
            // The 95-unit image inside the 110-unit frame leaves 15 units of slack, and AspectFit
            // keeps the picture uncropped.
            image.HeightRequest = 95d;
            image.Aspect = Xamarin.Forms.Aspect.AspectFit;
            image.SetBinding(Xamarin.Forms.Image.SourceProperty, "ImageUrl");

            parentView.Content = image;
            return parentView;
        }
    }
}
