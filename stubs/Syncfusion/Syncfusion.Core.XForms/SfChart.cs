// Stand-in for Syncfusion.SfChart.XForms (paid, not served): a chart holding its series, whose axes build their labels from the series' points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public static readonly BindableProperty PrimaryAxisProperty =
            BindableProperty.Create(nameof(PrimaryAxis), typeof(ChartAxis), typeof(SfChart), null, propertyChanged: OnAxisChanged);
        public static readonly BindableProperty SecondaryAxisProperty =
            BindableProperty.Create(nameof(SecondaryAxis), typeof(ChartAxis), typeof(SfChart), null, propertyChanged: OnAxisChanged);

        public SfChart()
        {
            Series = new ChartSeriesCollection();
            Series.CollectionChanged += OnSeriesChanged;
        }

        public ChartSeriesCollection Series { get; }

        /// <summary>The horizontal axis: its labels come from the points' X values.</summary>
        public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }

        /// <summary>The vertical axis: its labels come from the points' Y values.</summary>
        public ChartAxis SecondaryAxis { get => (ChartAxis)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
                SetInheritedBindingContext(series, BindingContext);
            if (PrimaryAxis != null) SetInheritedBindingContext(PrimaryAxis, BindingContext);
            if (SecondaryAxis != null) SetInheritedBindingContext(SecondaryAxis, BindingContext);
        }

        static void OnAxisChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chart = (SfChart)bindable;
            if (newValue is ChartAxis axis) SetInheritedBindingContext(axis, chart.BindingContext);
            chart.UpdateAxes();
        }

        void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var series in Series)
            {
                series.Chart = this;
                SetInheritedBindingContext(series, BindingContext);
            }
            UpdateAxes();
        }

        internal void UpdateAxes()
        {
            var points = Series.SelectMany(s => s.Points()).ToList();
            PrimaryAxis?.SetValues(points.Select(p => p.XValue).ToList());
            SecondaryAxis?.SetValues(points.Select(p => (object)p.YValue).ToList());
        }
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public class ChartDataPoint
    {
        public ChartDataPoint(object xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public object XValue { get; set; }
        public double YValue { get; set; }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries));
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ChartSeries), Color.Default);

        internal SfChart Chart;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        /// <summary>
        /// Only ChartDataPoint items are used and any other items are skipped, whereas the
        /// Syncfusion series can plot any objects through XBindingPath and YBindingPath.
        /// </summary>
        internal IEnumerable<ChartDataPoint> Points() => (ItemsSource as IEnumerable)?.OfType<ChartDataPoint>() ?? Enumerable.Empty<ChartDataPoint>();

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var series = (ChartSeries)bindable;
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= series.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += series.OnItemsChanged;
            series.Chart?.UpdateAxes();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Chart?.UpdateAxes();
    }

    public class LineSeries : ChartSeries
    {
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(double), typeof(LineSeries), 2d);

        public double StrokeWidth { get => (double)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }
    }

    public class ChartLineStyle
    {
        public Color StrokeColor { get; set; } = Color.Default;
    }

    public class ChartAxisLabel
    {
        public ChartAxisLabel(double position, string labelContent)
        {
            Position = position;
            LabelContent = labelContent;
        }

        public double Position { get; set; }
        public string LabelContent { get; set; }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public ChartAxisLabelEventArgs(double position, string labelContent)
        {
            Position = position;
            LabelContent = labelContent;
        }

        public double Position { get; }

        /// <summary>A handler may replace the text the label shows.</summary>
        public string LabelContent { get; set; }
    }

    public abstract class ChartAxis : BindableObject
    {
        public static readonly BindableProperty AxisLineStyleProperty =
            BindableProperty.Create(nameof(AxisLineStyle), typeof(ChartLineStyle), typeof(ChartAxis), null);

        /// <summary>Raised for each label as it is made; the handler may change its text.</summary>
        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;

        /// <summary>The values of the points on this axis, in series order.</summary>
        internal IList<object> Values { get; private set; } = new List<object>();

        public ObservableCollection<ChartAxisLabel> VisibleLabels { get; } = new ObservableCollection<ChartAxisLabel>();

        public ChartLineStyle AxisLineStyle { get => (ChartLineStyle)GetValue(AxisLineStyleProperty); set => SetValue(AxisLineStyleProperty, value); }

        internal void SetValues(IList<object> values)
        {
            Values = values;
            OnCreateLabels();
        }

        /// <summary>Fills VisibleLabels from Values.</summary>
        protected virtual void OnCreateLabels()
        {
        }

        protected void AddLabel(double position, string content)
        {
            var args = new ChartAxisLabelEventArgs(position, content);
            LabelCreated?.Invoke(this, args);
            VisibleLabels.Add(new ChartAxisLabel(position, args.LabelContent));
        }
    }

    /// <summary>Labels at the distinct values, in the order they first appear, at positions 0, 1, 2, ...</summary>
    public class CategoryAxis : ChartAxis
    {
        protected override void OnCreateLabels()
        {
            VisibleLabels.Clear();
            var categories = Values.Select(v => Convert.ToString(v, CultureInfo.CurrentCulture)).Distinct().ToList();
            for (var i = 0; i < categories.Count; i++)
                AddLabel(i, categories[i]);
        }
    }

    /// <summary>Labels at round intervals (1, 2 or 5 times a power of ten) covering the values' range.</summary>
    public class NumericalAxis : ChartAxis
    {
        protected override void OnCreateLabels()
        {
            VisibleLabels.Clear();
            var numbers = Values.Select((v, i) => ToNumber(v, i)).ToList();
            if (numbers.Count == 0)
                return;
            double min = numbers.Min(), max = numbers.Max();
            var range = max - min;
            if (range == 0)
                range = Math.Abs(max) > 0 ? Math.Abs(max) : 1;
            var rough = range / 5;
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            var normal = rough / magnitude;
            var interval = (normal < 1.5 ? 1 : normal < 3 ? 2 : normal < 7 ? 5 : 10) * magnitude;
            var start = Math.Floor(min / interval) * interval;
            var end = Math.Ceiling(max / interval) * interval;
            for (var step = 0; start + step * interval <= end + interval / 1000; step++)
            {
                var position = Math.Round(start + step * interval, 10);
                AddLabel(position, position.ToString("0.##", CultureInfo.CurrentCulture));
            }
        }

        // Numbers and dates keep their value; anything else is placed by its index.
        static double ToNumber(object value, int index)
        {
            switch (value)
            {
                case DateTime date: return date.ToOADate();
                case IConvertible convertible when !(value is string):
                    return convertible.ToDouble(CultureInfo.InvariantCulture);
                default: return index;
            }
        }
    }
}
