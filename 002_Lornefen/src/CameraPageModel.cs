/*
 * Drives a photo search. After a photo is accepted, OnCamera schedules a one-shot timer that sends
 * ImageData to the coin or note image search, depending on IsCoinSearch. The results fill
 * ImageSearchResults, the per-catalog FilterCategories and a ResultsCount label. Repeated accepts
 * cancel earlier pending searches through the shared timerStates queue, so a superseded callback
 * returns before searching. Category taps filter against the kept full list allImageSearchResults,
 * and item taps optionally log a recently viewed entry for the stored customer id before pushing
 * the detail page. ResetTakePhoto restores the camera view and clears what the search filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class CameraPageModel : BasePageModel
    {
        #region Members

        IValuesProcessor _valuesProcessor;
        /// <summary>
        /// Holds the most recent one-shot search timer; OnCamera disposes it before creating the
        /// next.
        /// </summary>
        private Timer timer;

        private long _custId;
        private bool _showTakePhoto;
        private bool _isNewPhoto;
        /// <summary>
        /// Starts true so the camera view is visible before any photo is taken.
        /// </summary>
        private bool _showCameraView = true;
        private bool _showImageSearchResults;
        /// <summary>
        /// Defaults to coin search; false routes TimerTask to the note search instead.
        /// </summary>
        private bool _isCoinSearch = true;
        private ImageSource _imageSource;
        private byte[] _imageData;
        /// <summary>
        /// Unfiltered results of the last search, kept so category taps can narrow
        /// ImageSearchResults and later restore it.
        /// </summary>
        private List<ImageSearchResults> allImageSearchResults;
        private ObservableCollection<ImageSearchResults> _imageSearchResults;
        private bool _hasNoResults;
        private List<SearchResultCategory> _filterCategories;
        private string _resultsCount;
        /// <summary>
        /// Customer id read from preferences on each appearance, separate from _custId behind
        /// CustId; a value of 0 skips the recently-viewed call.
        /// </summary>
        private long custId;
        /// <summary>
        /// States of scheduled searches not yet superseded; OnCamera cancels and drains every entry
        /// before enqueuing the new one, so it holds a single entry afterwards.
        /// </summary>
        private Queue<TimerState> timerStates = new Queue<TimerState>();
        /// <summary>
        /// Initial button label; OnAcceptClicked changes it and ResetTakePhoto sets it back.
        /// </summary>
        private string _takePhotoText = "TAKE PHOTO";

        #endregion

        #region Constructor

        public CameraPageModel(IValuesProcessor valuesProcessor)
        {
            _valuesProcessor = valuesProcessor;
        }

        #endregion

        #region Properties

        public long CustId
        {
            get => _custId;
            private set
            {
                if (_custId == value)
                    return;
                _custId = value;
                OnPropertyChanged();
            }
        }

        public bool ShowTakePhoto
        {
            get => _showTakePhoto;
            set
            {
                if (_showTakePhoto == value)
                    return;
                _showTakePhoto = value;
                OnPropertyChanged();
            }
        }

        public bool IsNewPhoto
        {
            get => _isNewPhoto;
            set
            {
                if (_isNewPhoto == value)
                    return;
                _isNewPhoto = value;
                OnPropertyChanged();
            }
        }

        public bool ShowCameraView
        {
            get => _showCameraView;
            set
            {
                if (_showCameraView == value)
                    return;
                _showCameraView = value;
                OnPropertyChanged();
            }
        }

        public bool ShowImageSearchResults
        {
            get => _showImageSearchResults;
            set
            {
                if (_showImageSearchResults == value)
                    return;
                _showImageSearchResults = value;
                OnPropertyChanged();
            }
        }

        public bool IsCoinSearch
        {
            get => _isCoinSearch;
            set
            {
                if (_isCoinSearch == value)
                    return;
                _isCoinSearch = value;
                OnPropertyChanged();
            }
        }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                if (Equals(_imageSource, value))
                    return;
                _imageSource = value;
                OnPropertyChanged();
            }
        }

        public byte[] ImageData
        {
            get => _imageData;
            set
            {
                if (Equals(_imageData, value))
                    return;
                _imageData = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ImageSearchResults> ImageSearchResults
        {
            get => _imageSearchResults;
            private set
            {
                if (Equals(_imageSearchResults, value))
                    return;
                _imageSearchResults = value;
                OnPropertyChanged();
            }
        }

        public bool HasNoResults
        {
            get => _hasNoResults;
            private set
            {
                if (_hasNoResults == value)
                    return;
                _hasNoResults = value;
                OnPropertyChanged();
            }
        }

        public List<SearchResultCategory> FilterCategories
        {
            get => _filterCategories;
            private set
            {
                if (Equals(_filterCategories, value))
                    return;
                _filterCategories = value;
                OnPropertyChanged(nameof(OnFilterCategoriesTapped));
                OnPropertyChanged();
            }
        }

        public string ResultsCount
        {
            get => _resultsCount;
            private set
            {
                if (string.Equals(_resultsCount, value, StringComparison.Ordinal))
                    return;
                _resultsCount = value;
                OnPropertyChanged();
            }
        }

        public string TakePhotoText
        {
            get => _takePhotoText;
            set
            {
                if (string.Equals(_takePhotoText, value, StringComparison.Ordinal))
                    return;
                _takePhotoText = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Methods

        public void OnCamera()
        {
            // The label is cleared at once so the previous count does not show while the next
            // search is pending.
            ResultsCount = string.Empty;
            timer?.Dispose();
            var timerState = new TimerState
            {
                Counter = 0,
                CancellationToken = new CancellationTokenSource()
            };
            // Cancelling each queued state marks earlier searches as superseded; a callback that
            // has not yet reached its cancellation check will then return without searching.
            while (timerStates.Count > 0)
            {
                var tmp = timerStates.Dequeue();
                tmp.CancellationToken.Cancel();
            }

            timerStates.Enqueue(timerState);
            // A due time of 250 ms with period Timeout.Infinite fires TimerTask once on a
            // thread-pool thread with this state; an accept repeated within 250 ms disposes this
            // timer before it fires.
            timer = new Timer(TimerTask, timerState, 250, Timeout.Infinite);
        }

        /// <summary>
        /// Any exception from the search or from processing its results is caught and sent to App
        /// Center Crashes with the current button label attached, so nothing escapes this async
        /// void callback.
        /// </summary>
        private async void TimerTask(object timerState)
        {
            try
            {
                IsBusy = true;
                // A state cancelled by a newer OnCamera call stops here, before any network work.
                if (((TimerState)timerState).CancellationToken.IsCancellationRequested)
                    return;

                CheckInternet();

                ImageSearchResultsResponse results;
                if (IsCoinSearch)
                    results = await _valuesProcessor.CoinCamera(ImageData);
                else
                    results = await _valuesProcessor.NoteCamera(ImageData);
                
                // A null or empty Data yields an empty collection, which makes HasNoResults true;
                // otherwise the results are copied into a new observable collection.
                ImageSearchResults = results.Data == null || !results.Data.Any() ? new ObservableCollection<ImageSearchResults>() : new ObservableCollection<ImageSearchResults>(results.Data.ToList());
                HasNoResults = !ImageSearchResults.Any();
                allImageSearchResults = results.Data;
                // Each result maps to a category holding its catalog id and name, then the
                // categories are grouped by name, keeping the first id and the group size. For
                // example, results in catalogs named X, X and Y give two categories: X with Count
                // 2 and Y with Count 1.
                FilterCategories = results.Data.Select(t => new SearchResultCategory { Id = t.XCatalogId, Name = t.CatalogName }).GroupBy(t => t.Name).Select(t => new SearchResultCategory
                {
                    Count = t.Count(),
                    Id = t.First().Id,
                    Name = t.First().Name
                }).ToList();
                
                // With three results this reads "3 results found", and a null collection counts as
                // 0.
                ResultsCount = $"{ImageSearchResults?.Count ?? 0} results found";
            
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(TakePhotoText), TakePhotoText ?? "NULL" } });
            }

            IsBusy = false;
        }

        public void ResetTakePhoto()
        {
            // New instances are assigned rather than cleared in place, so each setter sees a
            // different reference and raises its change notification.
            ImageSearchResults = new ObservableCollection<ImageSearchResults>();
            allImageSearchResults = new List<ImageSearchResults>();
            FilterCategories = new List<SearchResultCategory>();
            ResultsCount = string.Empty;
            IsNewPhoto = false;
            ShowCameraView = true;
            ShowImageSearchResults = false;
            TakePhotoText = "TAKE PHOTO";
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Reads the stored customer id with a default of 0, refreshing it each time the page
            // appears.
            custId = Preferences.Get(nameof(custId), 0L);
        }

        #endregion

        #region Commands

        public FreshAwaitCommand OnFilterCategoriesTapped => new FreshAwaitCommand((par, tcs) =>
        {
            var cat = (SearchResultCategory)par;
            // Tapping the currently selected category toggles it off; tapping any other category
            // moves the selection to it.
            if (FilterCategories.Any(t => t.IsSelected))
            {
                if (cat.Id == FilterCategories.First(t => t.IsSelected).Id)
                {
                    // already selected so remove selection
                    // show full filter
                    if (allImageSearchResults != null && allImageSearchResults.Any())
                    {
                        ImageSearchResults = new ObservableCollection<ImageSearchResults>(allImageSearchResults);
                    }

                    foreach (var filterCategory in FilterCategories)
                        filterCategory.IsSelected = false;

                    tcs?.SetResult(true);
                    return;
                }
            }

            // Marks each category whose Id equals the tapped one and clears the rest; IsSelected
            // changes on the existing items, so the FilterCategories list itself is not replaced.
            foreach (var filterCategory in FilterCategories)
                filterCategory.IsSelected = cat.Id == filterCategory.Id;

            // Filters the full list by catalog id, so a category shows the results whose
            // XCatalogId equals its stored Id.
            ImageSearchResults = new ObservableCollection<ImageSearchResults>(allImageSearchResults.Where(t => t.XCatalogId == cat.Id));
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnEntryItemTapped =>
            new FreshAwaitCommand(async (par, tcs) =>
            {
                var item = (ImageSearchResults)par;

                // Recently-viewed logging happens only for a stored customer id above 0; a failure
                // is shown as an alert, but navigation to the detail page still follows.
                if (custId > 0)
                {
                    try
                    {
                        CheckInternet();
                        await _valuesProcessor.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest
                        {
                            CustomerId = custId,
                            CatalogEntryId = item.Id
                        });
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                }

                // The breadcrumb carries the item's catalog, group and series identifiers and
                // names, and both EntryId and ItemId take item.Id.
                var breadcrumb = new Breadcrumb
                {
                    EntryId = item.Id,
                    SeriesName = item.SeriesName,
                    CatalogId = item.XCatalogId,
                    CatalogName = item.CatalogName,
                    GroupId = item.GroupId,
                    GroupName = item.GroupName,
                    ItemId = item.Id,
                    ItemImageUrl = item.ImageUrl,
                    SeriesId = item.SeriesId,
                    ItemName = item.Title
                };
                await CoreMethods.PushPageModel<DetailMainPageModel>(breadcrumb, true);
                tcs?.SetResult(true);
            });

        public FreshAwaitCommand OnAcceptClicked => new FreshAwaitCommand(tcs =>
        {
            // Switches from the camera view to the results, relabels the button and starts the
            // delayed search on the current ImageData; the command completes without waiting for
            // the search.
            IsNewPhoto = true;
            ShowTakePhoto = false;
            ShowCameraView = false;
            ShowImageSearchResults = true;
            TakePhotoText = "NEW PHOTO";
            OnCamera();
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnCancelClicked => new FreshAwaitCommand(async tcs =>
        {
            // Only hides the take-photo prompt; ImageData and any results stay as they are.
            ShowTakePhoto = false;
            tcs?.SetResult(true);
        });

        #endregion

        #region Internal

        /// <summary>
        /// Per-search state passed to the timer callback; its CancellationTokenSource lets a later
        /// OnCamera call supersede this search.
        /// </summary>
        private class TimerState
        {
            public int Counter;
            public CancellationTokenSource CancellationToken;
        }

        #endregion
    }
}
