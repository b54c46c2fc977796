// Stand-in for Syncfusion.DataSource.DataSource: the filtered view of a list's source that the list shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        IEnumerable source;
        List<object> displayItems = new List<object>();

        /// <summary>Raised after DisplayItems was rebuilt (source set or changed, filter refreshed).</summary>
        public event EventHandler DisplayItemsChanged;

        public IEnumerable Source
        {
            get => source;
            set
            {
                if (source is INotifyCollectionChanged oldSource)
                    oldSource.CollectionChanged -= OnSourceChanged;
                source = value;
                if (source is INotifyCollectionChanged newSource)
                    newSource.CollectionChanged += OnSourceChanged;
                Refresh();
            }
        }

        /// <summary>Items for which this returns false are left out of DisplayItems at the next refresh.</summary>
        public Predicate<object> Filter { get; set; }

        public IReadOnlyList<object> DisplayItems => displayItems;

        public void RefreshFilter() => Refresh();

        void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            displayItems = source == null
                ? new List<object>()
                : source.Cast<object>().Where(item => Filter == null || Filter(item)).ToList();
            DisplayItemsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
