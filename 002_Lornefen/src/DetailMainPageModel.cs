/*
 * Loads and holds one catalog entry for DetailMainPage. Init takes the entry id and title from a
 * Breadcrumb; when the view appears, LoadData fetches details and grade prices together through
 * IDetailsProcessor, then the price history of the first grade row. Results land in bindable
 * properties, and LoadData also calls the page directly to size the grid and fill the chart.
 * entryId is the shared state: a coin-date tap replaces it and reloads, and a row tap copies it
 * into the Breadcrumb handed to the price data page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace Lornefen
{
    /// <summary>
    /// Page model for one catalog entry: its grade table, the price history of its first grade
    /// row, its pictures and the coin dates of its series. It is built from the Breadcrumb passed
    /// to Init, whose ItemId is the entry shown.
    /// </summary>
    public class DetailMainPageModel : BasePageModel
    {
        #region Properties

        /// <summary>
        /// This is the Breadcrumb instance passed to Init. OnRowSelected and OnCoinDateTapped
        /// change it in place, so the next page receives the same object carrying the chosen grade
        /// and date.
        /// </summary>
        private Breadcrumb _initData;
        public Breadcrumb InitData
        {
            get => _initData;
            private set
            {
                if (Equals(_initData, value))
                    return;
                _initData = value;
                OnPropertyChanged(nameof(InitData));
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            private set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                    return;
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        private EntryDetail _entry;
        public EntryDetail Entry
        {
            get => _entry;
            private set
            {
                if (Equals(_entry, value))
                    return;
                _entry = value;
                OnPropertyChanged(nameof(Entry));
            }
        }

        /// <summary>
        /// The grade rows of the table.
        /// </summary>
        private List<PriceDetail> _prices = new List<PriceDetail>();
        public List<PriceDetail> Prices
        {
            get => _prices;
            private set
            {
                // List<T> compares by reference, so a new list instance raises the notification
                // even when its items match the old ones.
                if (Equals(_prices, value))
                    return;
                _prices = value;
                OnPropertyChanged(nameof(Prices));
            }
        }

        private List<PriceDataImage> _images = new List<PriceDataImage>();
        public List<PriceDataImage> Images
        {
            get => _images;
            private set
            {
                if (Equals(_images, value))
                    return;
                _images = value;
                OnPropertyChanged(nameof(Images));
            }
        }

        private List<CoinDateItem> _coinDates = new List<CoinDateItem>();
        public List<CoinDateItem> CoinDates
        {
            get => _coinDates;
            private set
            {
                if (Equals(_coinDates, value))
                    return;
                _coinDates = value;
                OnPropertyChanged(nameof(CoinDates));
            }
        }

        private bool _gallaryIsVisible;
        public bool GallaryIsVisible
        {
            get => _gallaryIsVisible;
            private set
            {
                if (_gallaryIsVisible == value)
                    return;
                _gallaryIsVisible = value;
                OnPropertyChanged(nameof(GallaryIsVisible));
            }
        }

        private PriceDataImage _galItem;
        public PriceDataImage GalItem
        {
            get => _galItem;
            private set
            {
                if (Equals(_galItem, value))
                    return;
                _galItem = value;
                OnPropertyChanged(nameof(GalItem));
            }
        }

        #endregion

        public DetailMainPageModel(IDetailsProcessor detailsProcessor)
        {
            _detailsProcessor = detailsProcessor;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Any other kind of init data leaves InitData null and entryId at its default of 0.
            if (initData is Breadcrumb bc)
            {
                InitData = bc;
                entryId = bc.ItemId;
                PageTitle = bc.ItemName;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // As an async void handler it has nothing to report failures to; LoadData catches its
            // own exceptions and shows them as an alert.
            await LoadData();
        }

        /// <summary>
        /// Called by the page when a grade row is tapped: opens that grade's price data.
        /// </summary>
        public async Task OnRowSelected(object row)
        {
            // Tapped rows that are not PriceDetail items are ignored.
            if (row is PriceDetail price)
            {
                // The price data page reads the entry from EntryId, which not every caller sets.
                InitData.EntryId = entryId;
                InitData.ItemGrade = price.Grade;
                InitData.ItemGradeLabel = price.GradeLabel;
                InitData.ItemIsCac = price.IsCac;
                // The second argument pushes the price data page modally.
                await CoreMethods.PushPageModel<EntryPriceDataPageModel>(InitData, true);
            }
        }

        public FreshAwaitCommand OnImageTapped
        {
            get
            {
                // The getter builds a new command on every read. The parameter must be a
                // PriceDataImage, or the cast below throws.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    var image = (PriceDataImage) par;
                    GalItem = image;
                    GallaryIsVisible = true;
                    // The gallery is shown first and scrolled to the tapped picture after a pause.
                    await Task.Delay(150);
                    DetailPage.ScollGalItem(image);
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnCloseGallary
        {
            get
            {
                return new FreshAwaitCommand((tcs) =>
                {
                    GallaryIsVisible = false;
                    // The strip of pictures at the top shows the picture last seen in the gallery.
                    DetailPage.ScrollTopImageTo(GalItem);
                    GalItem = null;
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnCoinDateTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Another date of the series is shown on this page, and the breadcrumb follows it.
                    var coinDate = (CoinDateItem) par;
                    // The parameter must be a CoinDateItem. Its Id becomes the entry shown, and
                    // the breadcrumb is updated so later pages follow the new date.
                    entryId = coinDate.Id;
                    InitData.ItemId = coinDate.Id;
                    await LoadData();
                    tcs?.SetResult(true);
                });
            }
        }

        #region Private

        /// <summary>
        /// The model must be paired with DetailMainPage, or this cast throws on first use.
        /// </summary>
        private DetailMainPage DetailPage => (DetailMainPage) CurrentPage;

        private async Task LoadData()
        {
            // Appearing and a coin-date tap can overlap; the second caller returns without loading.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                CheckInternet();
                var detailsTask = _detailsProcessor.GetEntryDatails(entryId);
                var pricesTask = _detailsProcessor.GetPrices(entryId);
                // Both requests run concurrently. If either fails, the await rethrows its
                // exception into the catch below.
                await Task.WhenAll(detailsTask, pricesTask);

                var details = detailsTask.Result;
                Entry = details.Data;
                // When the details carry no entry, the title from the breadcrumb stays.
                PageTitle = Entry?.Title ?? PageTitle;
                Images = details.Images ?? new List<PriceDataImage>();
                // Coin dates come from the breadcrumb's dictionary, not from the server, and the
                // one matching entryId gets the highlight border. Example: {12: "1921", 13:
                // "1922"} with entryId 13 gives the "1922" chip the #50CDD0 border and "1921" the
                // #ECECF5 one.
                CoinDates = (InitData?.CoinDateList ?? new Dictionary<long, string>())
                    .Select(d => new CoinDateItem
                    {
                        Id = d.Key,
                        Text = d.Value,
                        BorderColor = d.Key == entryId ? Color.FromHex("#50CDD0") : Color.FromHex("#ECECF5")
                    }).ToList();

                Prices = pricesTask.Result.Data ?? new List<PriceDetail>();
                // The page is told the row count right after Prices is set, before the history
                // request.
                DetailPage.GridDataLoaded(Prices.Count);

                // The chart shows the history of the first grade row.
                var first = Prices.FirstOrDefault();
                if (first != null)
                {
                    // The history is requested only after the table is filled, so the grid can
                    // show while the chart data is still loading.
                    var history = await _detailsProcessor.GetEntryPriceHistoryData(entryId, first.Grade, first.IsCac);
                    DetailPage.SetChartData(Points(history.CpgPrices), Points(history.GreyPrices), Points(history.GreenPrices));
                }
            }
            catch (Exception e)
            {
                // Any failure, whether from details, prices or history, ends the load with an
                // alert showing the exception message.
                await CoreMethods.DisplayAlert("Lornefen", e.Message, "Dismiss");
            }
            finally
            {
                // Clearing the flag in finally lets a later appearance or coin-date tap load
                // again, even after an error.
                IsBusy = false;
            }
        }

        private static List<ChartDataPoint> Points(List<PriceDate> prices)
        {
            // A null list gives an empty series. Each PriceDate becomes one point, with its Date
            // as the category and its Price as the value.
            return (prices ?? new List<PriceDate>()).Select(p => new ChartDataPoint(p.Date, p.Price)).ToList();
        }

        #region Fields

        private IDetailsProcessor _detailsProcessor;
        private long entryId;

        #endregion

        #endregion
    }
}
