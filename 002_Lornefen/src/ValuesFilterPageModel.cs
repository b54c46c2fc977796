/*
 * Page model that takes a series id as navigation data and exposes it, with a list of series
 * items, as bindable properties that raise change notifications only when the stored value
 * actually changes.
 */
using System.Collections.Generic;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Forms;

namespace Lornefen
{
    public class ValuesFilterPageModel : BasePageModel
    {
        private int _seriesId;
        public int SeriesId
        {
            get => _seriesId;
            // The setter is private, so in this class the id comes only from Init, and setting the
            // same id again raises no notification.
            private set
            {
                if (_seriesId == value)
                {
                    return;
                }

                _seriesId = value;
                OnPropertyChanged();
            }
        }

        private IEnumerable<SeriesItem> _seriesItems;
        public IEnumerable<SeriesItem> SeriesItems
        {
            get => _seriesItems;
            set
            {
                if (object.Equals(_seriesItems, value))
                {
                    return;
                }

                _seriesItems = value;
                OnPropertyChanged();
            }
        }

        private IValuesProcessor _valuesProcessor;

        public ValuesFilterPageModel(IValuesProcessor valuesProcessor)
        {
            _valuesProcessor = valuesProcessor;
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Init data of any other type, including null, leaves SeriesId at its current value,
            // which starts at 0.
            if (initData is int numData)
            {
                SeriesId = numData;
            }
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }
    }
}
