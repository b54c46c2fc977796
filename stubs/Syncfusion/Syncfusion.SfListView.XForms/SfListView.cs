// Stand-in for Syncfusion.ListView.XForms.SfListView (paid, not served): realises one view per shown item from ItemTemplate, with the item as its BindingContext.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }
    public enum AutoFitMode { None, Height, DynamicHeight }
    public enum Orientation { Vertical, Horizontal }
    public enum ScrollToPosition { MakeVisible, Start, Center }
    public enum LoadMoreOption { None, AutoOnScroll }
    public enum LoadMorePosition { Top, Bottom }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    /// <summary>How a list places its item views; a list with none stacks them.</summary>
    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView;
    }

    /// <summary>Places the item views in rows of SpanCount columns.</summary>
    public class GridLayout : LayoutBase
    {
        public static readonly BindableProperty SpanCountProperty =
            BindableProperty.Create(nameof(SpanCount), typeof(int), typeof(GridLayout), 1,
                propertyChanged: (bindable, oldValue, newValue) => ((GridLayout)bindable).ListView?.Arrange());

        public int SpanCount { get => (int)GetValue(SpanCountProperty); set => SetValue(SpanCountProperty, value); }
    }

    /// <summary>A Grid, as the real control is (pages set Grid.RowSpacing on it); it holds one panel of the item views.</summary>
    public class SfListView : Grid
    {
        View Content { get => Children.Count > 0 ? Children[0] : null; set { Children.Clear(); Children.Add(value); } }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Realise());
        public static readonly BindableProperty RightSwipeTemplateProperty =
            BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView));
        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnLayoutManagerChanged((LayoutBase)oldValue, (LayoutBase)newValue));
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Arrange());
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);
        /// <summary>
        /// In this stub ItemSize, ItemSpacing, AutoFitMode, SelectionMode and IsScrollBarVisible
        /// are stored but never read, so they change neither layout nor selection, unlike in
        /// SfListView.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d);
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));
        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);
        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView));
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView));
        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView));
        public static readonly BindableProperty LoadMoreOptionProperty =
            BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None);
        public static readonly BindableProperty LoadMorePositionProperty =
            BindableProperty.Create(nameof(LoadMorePosition), typeof(LoadMorePosition), typeof(SfListView), LoadMorePosition.Bottom);

        /// <summary>
        /// This stub makes a view for every shown item, with no scrolling or virtualisation.
        /// SfListView realises only the items in view.
        /// </summary>
        readonly List<View> itemViews = new List<View>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>A DataTemplate, or a DataTemplateSelector that picks one per item.</summary>
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public LayoutBase LayoutManager { get => (LayoutBase)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }

        /// <summary>Executed on a tap with the ItemTappedEventArgs as its parameter.</summary>
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public LoadMorePosition LoadMorePosition { get => (LoadMorePosition)GetValue(LoadMorePositionProperty); set => SetValue(LoadMorePositionProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>The shown items (ItemsSource less what DataSource.Filter leaves out); null until ItemsSource is set.</summary>
        public DataSource.DataSource DataSource { get; private set; }

        /// <summary>One realised view per shown item, in order; each has its item as BindingContext.</summary>
        public IReadOnlyList<View> ItemViews => itemViews;

        /// <summary>The item that the last ScrollTo brought into view.</summary>
        public object ScrolledToItem { get; private set; }

        /// <summary>The view realised from RightSwipeTemplate by the last SwipeItem.</summary>
        public View SwipeView { get; private set; }

        public void ScrollTo(object item, ScrollToPosition position, bool disableAnimation)
        {
            // Only records the item; position and disableAnimation are ignored and nothing
            // scrolls, whereas SfListView brings the item into view.
            ScrolledToItem = item;
        }

        /// <summary>A tap on an item: raises ItemTapped, then executes TapCommand.</summary>
        public void TapItem(object item)
        {
            var args = new ItemTappedEventArgs(item);
            ItemTapped?.Invoke(this, args);
            if (TapCommand != null && TapCommand.CanExecute(args))
                TapCommand.Execute(args);
        }

        /// <summary>A swipe that reveals the item's RightSwipeTemplate view (null when swiping is off).</summary>
        public View SwipeItem(object item)
        {
            SwipeView = AllowSwiping && RightSwipeTemplate != null ? CreateView(RightSwipeTemplate, item) : null;
            return SwipeView;
        }

        /// <summary>The list reached its end: executes LoadMoreCommand with LoadMoreCommandParameter.</summary>
        public void LoadMore()
        {
            // LoadMoreOption and LoadMorePosition are not consulted here, so the command runs even
            // with LoadMoreOption.None; in SfListView, load more happens only when that option is
            // not None.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (LayoutManager != null)
                SetInheritedBindingContext(LayoutManager, BindingContext);
        }

        void OnItemsSourceChanged()
        {
            if (DataSource != null)
            {
                DataSource.DisplayItemsChanged -= OnDisplayItemsChanged;
                DataSource.Source = null;
            }
            DataSource = null;
            if (ItemsSource != null)
            {
                DataSource = new DataSource.DataSource();
                DataSource.DisplayItemsChanged += OnDisplayItemsChanged;
                DataSource.Source = ItemsSource;
            }
            else
            {
                Realise();
            }
        }

        void OnDisplayItemsChanged(object sender, EventArgs e) => Realise();

        void OnLayoutManagerChanged(LayoutBase oldLayout, LayoutBase newLayout)
        {
            if (oldLayout != null) oldLayout.ListView = null;
            if (newLayout != null)
            {
                newLayout.ListView = this;
                SetInheritedBindingContext(newLayout, BindingContext);
            }
            Arrange();
        }

        void Realise()
        {
            ClearPanel();
            itemViews.Clear();
            if (ItemTemplate != null && DataSource != null)
            {
                foreach (var item in DataSource.DisplayItems)
                    itemViews.Add(CreateView(ItemTemplate, item));
            }
            Arrange();
        }

        View CreateView(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View
                ?? throw new InvalidOperationException("An SfListView template must make a View or a ViewCell.");
            view.BindingContext = item;
            return view;
        }

        internal void Arrange()
        {
            ClearPanel();
            var span = Math.Max(1, (LayoutManager as GridLayout)?.SpanCount ?? 1);
            if (span > 1)
            {
                var grid = new Grid();
                for (var column = 0; column < span; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                for (var i = 0; i < itemViews.Count; i++)
                {
                    Grid.SetRow(itemViews[i], i / span);
                    Grid.SetColumn(itemViews[i], i % span);
                    grid.Children.Add(itemViews[i]);
                }
                Content = grid;
            }
            else
            {
                var stack = new StackLayout
                {
                    Orientation = Orientation == Orientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical
                };
                foreach (var view in itemViews)
                    stack.Children.Add(view);
                Content = stack;
            }
        }

        void ClearPanel()
        {
            if (Content is Layout<View> panel)
                panel.Children.Clear();
        }
    }
}
