// Stand-in for Syncfusion.SfDataGrid.XForms.SfDataGrid (paid, not served): realises a header row and one view per cell (record × visible column).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public enum ColumnSizer { None, Star }
    public enum SortingMode { None, Single }

    public class GridTappedEventArgs : EventArgs
    {
        public GridTappedEventArgs(object rowData)
        {
            RowData = rowData;
        }

        public object RowData { get; }
    }

    public class GridLoadedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Unlike SfDataGrid, which realises only the rows in view and scrolls, this stub builds a view
    /// for every record in a StackLayout with no scrolling. SortingMode, AllowGroupExpandCollapse,
    /// SelectedItem and SelectedItems are stored but never read here, so no sorting, grouping or
    /// selection happens.
    /// </summary>
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfDataGrid)bindable).OnItemsSourceChanged(oldValue, newValue));
        public static readonly BindableProperty GridStyleProperty =
            BindableProperty.Create(nameof(GridStyle), typeof(DataGridStyle), typeof(SfDataGrid), null, propertyChanged: Rerealise);
        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(SfDataGrid), 48d, propertyChanged: Rerealise);
        public static readonly BindableProperty HeaderRowHeightProperty =
            BindableProperty.Create(nameof(HeaderRowHeight), typeof(double), typeof(SfDataGrid), 48d, propertyChanged: Rerealise);
        public static readonly BindableProperty ColumnSizerProperty =
            BindableProperty.Create(nameof(ColumnSizer), typeof(ColumnSizer), typeof(SfDataGrid), ColumnSizer.None, propertyChanged: Rerealise);
        /// <summary>
        /// AutoGenerateColumns has no effect in this stub, which never makes columns from the
        /// records; SfDataGrid generates them when the flag is true.
        /// </summary>
        public static readonly BindableProperty AutoGenerateColumnsProperty =
            BindableProperty.Create(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid), true);
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfDataGrid), null, BindingMode.TwoWay);
        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfDataGrid), null,
                defaultValueCreator: bindable => new ObservableCollection<object>());
        public static readonly BindableProperty SortingModeProperty =
            BindableProperty.Create(nameof(SortingMode), typeof(SortingMode), typeof(SfDataGrid), SortingMode.None);
        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfDataGrid), false);

        readonly List<View> headerCells = new List<View>();
        readonly List<IReadOnlyList<View>> rowCells = new List<IReadOnlyList<View>>();
        bool loaded;

        public SfDataGrid()
        {
            Columns = new ObservableCollection<GridColumn>();
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public ObservableCollection<GridColumn> Columns { get; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataGridStyle GridStyle { get => (DataGridStyle)GetValue(GridStyleProperty); set => SetValue(GridStyleProperty, value); }
        public double RowHeight { get => (double)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public double HeaderRowHeight { get => (double)GetValue(HeaderRowHeightProperty); set => SetValue(HeaderRowHeightProperty, value); }
        public ColumnSizer ColumnSizer { get => (ColumnSizer)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }
        public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ObservableCollection<object> SelectedItems { get => (ObservableCollection<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public SortingMode SortingMode { get => (SortingMode)GetValue(SortingModeProperty); set => SetValue(SortingModeProperty, value); }
        public bool AllowGroupExpandCollapse { get => (bool)GetValue(AllowGroupExpandCollapseProperty); set => SetValue(AllowGroupExpandCollapseProperty, value); }

        /// <summary>Raised with the record of the tapped row.</summary>
        public event EventHandler<GridTappedEventArgs> GridTapped;

        /// <summary>Raised once, when the grid first shows the records of an ItemsSource.</summary>
        public event EventHandler<GridLoadedEventArgs> GridLoaded;

        /// <summary>The records shown; null until ItemsSource is set.</summary>
        public ICollectionViewAdv View { get; private set; }

        /// <summary>One realised header view per visible column.</summary>
        public IReadOnlyList<View> HeaderCells => headerCells;

        /// <summary>Per record, one realised cell view per visible column; each has the record as BindingContext.</summary>
        public IReadOnlyList<IReadOnlyList<View>> RowCells => rowCells;

        /// <summary>Realises the header and cells again.</summary>
        public void Refresh() => Realise();

        /// <summary>A tap on the data row at rowIndex (0 is the first record): raises GridTapped.</summary>
        public void TapRow(int rowIndex)
        {
            GridTapped?.Invoke(this, new GridTappedEventArgs(View.Records[rowIndex]));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var column in Columns)
                SetInheritedBindingContext(column, BindingContext);
        }

        static void Rerealise(BindableObject bindable, object oldValue, object newValue) => ((SfDataGrid)bindable).Realise();

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in Columns)
            {
                column.Grid = this;
                SetInheritedBindingContext(column, BindingContext);
            }
            Realise();
        }

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += OnItemsChanged;
            Realise();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Realise();

        internal void Realise()
        {
            if (Content is Layout<View> oldPanel)
            {
                foreach (var row in oldPanel.Children.OfType<Grid>())
                    row.Children.Clear();
                oldPanel.Children.Clear();
            }
            headerCells.Clear();
            rowCells.Clear();
            View = ItemsSource == null ? null : new RecordsView(ItemsSource.Cast<object>().ToList());

            var style = GridStyle ?? new DataGridStyle();
            var lines = style.GetGridLinesVisibility();
            var columns = Columns.Where(c => !c.IsHidden).ToList();
            var panel = new StackLayout
            {
                Spacing = lines == GridLinesVisibility.Both || lines == GridLinesVisibility.Horizontal ? style.GetBorderWidth() : 0,
                BackgroundColor = style.GetBorderColor()
            };

            var header = NewRow(columns, HeaderRowHeight, style.GetHeaderBackgroundColor(),
                lines == GridLinesVisibility.None ? 0 : style.GetHeaderBorderWidth());
            foreach (var column in columns)
                headerCells.Add(column.CreateHeader(style));
            AddCells(header, headerCells);
            panel.Children.Add(header);

            if (View != null)
            {
                for (var i = 0; i < View.Records.Count; i++)
                {
                    var record = View.Records[i];
                    var background = i % 2 == 1 ? style.GetAlternatingRowBackgroundColor() : style.GetRecordBackgroundColor();
                    var row = NewRow(columns, RowHeight, background,
                        lines == GridLinesVisibility.Both || lines == GridLinesVisibility.Vertical ? style.GetBorderWidth() : 0);
                    var cells = columns.Select(column => column.CreateCell(record)).ToList();
                    AddCells(row, cells);
                    rowCells.Add(cells);
                    panel.Children.Add(row);
                }
            }
            Content = panel;

            if (View != null && !loaded)
            {
                loaded = true;
                GridLoaded?.Invoke(this, new GridLoadedEventArgs());
            }
        }

        Grid NewRow(List<GridColumn> columns, double height, Color background, double columnSpacing)
        {
            var row = new Grid { HeightRequest = height, BackgroundColor = background, ColumnSpacing = columnSpacing, RowSpacing = 0 };
            foreach (var column in columns)
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = ColumnSizer == ColumnSizer.Star ? GridLength.Star : GridLength.Auto });
            return row;
        }

        static void AddCells(Grid row, IList<View> cells)
        {
            for (var i = 0; i < cells.Count; i++)
            {
                Xamarin.Forms.Grid.SetColumn(cells[i], i);
                row.Children.Add(cells[i]);
            }
        }

        class RecordsView : ICollectionViewAdv
        {
            public RecordsView(IReadOnlyList<object> records)
            {
                Records = records;
            }

            public IReadOnlyList<object> Records { get; }
        }
    }
}
