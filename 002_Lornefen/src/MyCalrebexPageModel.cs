/*
 * Backs a page with two tabs of the customer's saved items, favourites (tab 0) and recently viewed
 * entries (tab 1), each loaded from IValuesProcessor five at a time. Init picks the starting tab,
 * and ViewIsAppearing loads whichever list is visible. OnTabSelected switches the tab and reloads.
 * The visibility flags and SelectedTab are shared state: the two flags are always set as an
 * opposing pair, so only one list loads and shows. Tapping an item fetches its full catalog entry
 * and pushes the detail page with a breadcrumb built from it. The delete commands remove the item
 * on the server first and then from the bound collection.
 */
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class MyCalrebexPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;
        IValuesProcessor valuesProcessor;

        /// <summary>
        /// Read from preferences on every appearance, defaulting to 0 when no value has been
        /// stored.
        /// </summary>
        long custId;
        string bodyText;
        public string BodyText
        {
            get { return bodyText; }
            set
            {
                if (string.Equals(bodyText, value, StringComparison.Ordinal)) return;
                bodyText = value;
                OnPropertyChanged(nameof(BodyText));
            }
        }


        string emailText;
        public string EmailText
        {
            get { return emailText; }
            set
            {
                if (string.Equals(emailText, value, StringComparison.Ordinal)) return;
                emailText = value;
                OnPropertyChanged(nameof(EmailText));
            }
        }


        bool showSentModal;
        public bool ShowSentModal
        {
            get { return showSentModal; }
            set
            {
                if (showSentModal == value) return;
                showSentModal = value;
                OnPropertyChanged(nameof(ShowSentModal));
            }
        }


        /// <summary>
        /// True only when the favourites collection exists and is empty, so it stays false until
        /// the first load has assigned a collection.
        /// </summary>
        public bool NoFavsAvailable
        {
            get
            {
                return FavoriteEntries != null && !FavoriteEntries.Any();
            }
        }


        /// <summary>
        /// True only for an existing empty collection; before the first load of the recent tab it
        /// is false.
        /// </summary>
        public bool NoRecentAvailable
        {
            get
            {
                return RecentlyViewedItems != null && !RecentlyViewedItems.Any();
            }
        }


        private int selectedTab;
        /// <summary>
        /// The setter also raises change notices for both empty-state flags, so bindings that
        /// combine the tab with an empty message re-evaluate on every tab change.
        /// </summary>
        public int SelectedTab
        {
            get { return selectedTab; }
            private set
            {
                if (selectedTab == value) return;
                selectedTab = value;

                OnPropertyChanged(nameof(NoFavsAvailable));
                OnPropertyChanged(nameof(NoRecentAvailable));
                OnPropertyChanged(nameof(SelectedTab));
            }
        }


        UserResponse user;
        public UserResponse User
        {
            get { return user; }
            private set
            {
                if (Equals(user, value)) return;
                user = value;
                OnPropertyChanged(nameof(User));
            }
        }

        private bool favsIsVisible;

        public bool FavsIsVisible
        {
            get { return favsIsVisible; }
            private set
            {
                if (favsIsVisible == value) return;
                favsIsVisible = value;
                OnPropertyChanged(nameof(FavsIsVisible));
            }
        }

        private bool recentIsVisible;

        public bool RecentIsVisible
        {
            get { return recentIsVisible; }
            private set
            {
                if (recentIsVisible == value) return;
                recentIsVisible = value;
                OnPropertyChanged(nameof(RecentIsVisible));
            }
        }

        /// <summary>
        /// Grid column count from device idiom and orientation. A phone gives 2 in portrait and 4
        /// in landscape. Any other idiom gives 4 in portrait and 6 otherwise. For example, a tablet
        /// held sideways gives 6. An Unknown orientation falls to 2 on a phone and to 6 elsewhere.
        /// The value is read only when a binding asks for it; nothing here raises a change notice
        /// for it.
        /// </summary>
        public int SpanCount
        {
            get
            {
                var count = 2;
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                    {
                        count = 4;
                    }
                }
                else
                {
                    if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait)
                    {
                        count = 4;
                    }
                    else
                    {
                        count = 6;
                    }
                }
                return count;
            }
        }


        ObservableCollection<CustomerPricingToolFavoritesItem> favoriteEntires;
        /// <summary>
        /// Assigning a new collection also raises NoFavsAvailable, because the empty state depends
        /// on which collection is bound.
        /// </summary>
        public ObservableCollection<CustomerPricingToolFavoritesItem> FavoriteEntries
        {
            get { return favoriteEntires; }
            set
            {
                if (Equals(favoriteEntires, value)) return;

                favoriteEntires = value;

                OnPropertyChanged("NoFavsAvailable");

                OnPropertyChanged(nameof(FavoriteEntries));
            }
        }

        ObservableCollection<RecentlyViewed> recentlyViewedItems;
        /// <summary>
        /// Assigning a new collection also raises NoRecentAvailable for the same reason as
        /// FavoriteEntries.
        /// </summary>
        public ObservableCollection<RecentlyViewed> RecentlyViewedItems
        {
            get { return recentlyViewedItems; }
            set
            {
                if (Equals(recentlyViewedItems, value)) return;

                recentlyViewedItems = value;

                OnPropertyChanged("NoRecentAvailable");

                OnPropertyChanged(nameof(RecentlyViewedItems));
            }
        }


        /// <summary>
        /// Starts on the favourites tab; Init may switch to the recent tab before the view appears.
        /// </summary>
        public MyCalrebexPageModel(IUserProcessor userProcessor, IValuesProcessor valProcessor)
        {
            _userProcessor = userProcessor;
            valuesProcessor = valProcessor;
            FavsIsVisible = true;
            RecentIsVisible = false;
        }

        /// <summary>
        /// Only an int 1 switches to the recent tab. Any other value, or a non-int, keeps the
        /// favourites defaults set in the constructor.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is int index)
            {
                if (index == 1)
                {
                    SelectedTab = index;
                    FavsIsVisible = false;
                    RecentIsVisible = true;
                }
            }
        }

        /// <summary>
        /// Reloads on every appearance, so returning from the detail page refreshes the visible
        /// list. Any load failure is shown as an alert rather than thrown out of this async void
        /// handler.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            custId = Preferences.Get("custId", 0L);

            try
            {
                // The flags are mutually exclusive, so at most one list is fetched here.
                if (FavsIsVisible)
                {
                    await SetFavItems();
                }
                else if (RecentIsVisible)
                {
                    await SetRecentlyViewed();
                }
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }


        /// <summary>
        /// Requests the first five recently viewed entries (skip 0, take 5); a null response
        /// becomes an empty list so the tab shows its empty state.
        /// </summary>
        private async Task SetRecentlyViewed()
        {
            CheckInternet();

            var res = await valuesProcessor.GetCustomerRecentlyViewed(0, 5);

            var list = res?.Data ?? new List<RecentlyViewed>();

            // Entries with no image get one of two fallback image URLs, chosen by whether
            // XCatalogId is 12. The items are changed in place before being wrapped.
            list.ForEach(rev =>
            {
                if (string.IsNullOrEmpty(rev.ImageUrl))
                {
                    if (rev.XCatalogId == 12)
                    {
                        rev.ImageUrl = "https://images.lornefen.example/l/images/bnblogo.png";
                    }
                    else
                    {
                        rev.ImageUrl = "https://images.lornefen.example/l/images/Lornefen_Icon_Colour.png";
                    }
                }
            });

            // Take(5) caps the bound list at five even if the response holds more.
            RecentlyViewedItems = new ObservableCollection<RecentlyViewed>(list.Take(5));

            RaisePropertyChanged("SetRecentlyViewed");
        }

        /// <summary>
        /// Same flow as SetRecentlyViewed: fetch five, fill missing images, replace the collection.
        /// The result is not capped locally, so every returned favourite is bound.
        /// </summary>
        private async Task SetFavItems()
        {
            CheckInternet();

            var res = await valuesProcessor.GetCustomerPricingToolFavorites(0, 5);

            var list = res?.Data ?? new List<CustomerPricingToolFavoritesItem>();

            list.ForEach(fav =>
            {
                if (string.IsNullOrEmpty(fav.ImageUrl))
                {
                    if (fav.XCatalogId == 12)
                    {
                        fav.ImageUrl = "https://images.lornefen.example/l/images/bnblogo.png";
                    }
                    else
                    {
                        fav.ImageUrl = "https://images.lornefen.example/l/images/Lornefen_Icon_Colour.png";
                    }
                }
            });

            FavoriteEntries = new ObservableCollection<CustomerPricingToolFavoritesItem>(list);
            RaisePropertyChanged("SetFavItems");
        }

        /// <summary>
        /// Each get builds a new command. The parameter must be a string holding the tab index,
        /// such as "1".
        /// </summary>
        public FreshAwaitCommand OnTabSelected
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {

                    if (par is string value)
                    {
                        // Any parsed number updates SelectedTab, but only 0 and 1 change
                        // visibility and load data. For example, "2" changes the tab value and
                        // leaves both lists as they are.
                        if (Int32.TryParse(value, out int index))
                        {
                            SelectedTab = index;
                            try
                            {
                                switch (SelectedTab)
                                {
                                    case 0:
                                        FavsIsVisible = true;
                                        RecentIsVisible = false;
                                        await SetFavItems();
                                        break;

                                    case 1:
                                        FavsIsVisible = false;
                                        RecentIsVisible = true;
                                        await SetRecentlyViewed();
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                            }
                        }
                    }

                    // Completes the awaitable command on every path, including a non-string or
                    // unparseable parameter.
                    tcs?.SetResult(true);
                });
            }
        }


        /// <summary>
        /// Opens a tapped favourite. Every failure, from the cast through the fetch to navigation,
        /// ends in the outer catch as an alert, and the command is completed in finally.
        /// </summary>
        public FreshAwaitCommand OnEntryItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    try
                    {
                        CustomerPricingToolFavoritesItem entryFav = (CustomerPricingToolFavoritesItem)par;

                        CheckInternet();

                        var res = await valuesProcessor.GetEntryItem(entryFav.CatalogEntryId);

                        // Uses the first returned entry; an empty Data list throws here and is
                        // reported by the outer catch.
                        var item = res.Data[0];

                        // The breadcrumb uses the same entry Id for both EntryId and ItemId.
                        Models.Breadcrumb bc = new Models.Breadcrumb()
                        {
                            CatalogId = item.XCatalogId,
                            CatalogName = item.CatalogName,
                            EntryId = item.Id,
                            GroupId = item.GroupId,
                            GroupName = item.GroupName,
                            ItemId = item.Id,
                            ItemImageUrl = item.ImageUrl,
                            ItemName = item.Title,
                            SeriesId = item.SeriesId,
                            SeriesName = item.SeriesName
                        };

                        // Adds the entry to recently viewed only for a positive customer id. It
                        // has its own try, so a failure here shows an alert but still lets
                        // navigation go ahead.
                        if (entryFav.CustomerId > 0)
                        {
                            try
                            {
                                await valuesProcessor.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest
                                {
                                    CustomerId = entryFav.CustomerId,
                                    CatalogEntryId = entryFav.CatalogEntryId
                                });
                            }
                            catch (Exception ex)
                            {
                                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                            }
                        }

                        // Pushes the detail page with the breadcrumb as init data, modally and
                        // animated.
                        await CoreMethods.PushPageModel<Lornefen.DetailMainPageModel>(bc, true, true);
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                    finally
                    {
                        tcs?.SetResult(true);
                    }
                });
            }
        }


        /// <summary>
        /// Works like OnEntryItemTapped but for a recently viewed item, and does not record another
        /// view.
        /// </summary>
        public FreshAwaitCommand OnRecentItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    RecentlyViewed rev = (RecentlyViewed)par;

                    try
                    {
                        CheckInternet();

                        var res = await valuesProcessor.GetEntryItem(rev.CatalogEntryId);

                        var item = res.Data[0];

                        Models.Breadcrumb bc = new Models.Breadcrumb()
                        {
                            CatalogId = item.XCatalogId,
                            CatalogName = item.CatalogName,
                            EntryId = item.Id,
                            GroupId = item.GroupId,
                            GroupName = item.GroupName,
                            ItemId = item.Id,
                            ItemImageUrl = item.ImageUrl,
                            ItemName = item.Title,
                            SeriesId = item.SeriesId,
                            SeriesName = item.SeriesName
                        };

                        await CoreMethods.PushPageModel<Lornefen.DetailMainPageModel>(bc, true, true);
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                    finally
                    {
                        tcs?.SetResult(true);
                    }
                });
            }
        }

        /// <summary>
        /// The server delete must succeed before the local removal runs, so a failed request leaves
        /// the item showing and raises an alert.
        /// </summary>
        public FreshAwaitCommand OnDeleteEntryItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    CustomerPricingToolFavoritesItem item = (CustomerPricingToolFavoritesItem)par;

                    try
                    {
                        CheckInternet();

                        await valuesProcessor.DeleteCustomerPricingToolFavorites(new DeleteCustomerPricingToolFavoritesRequest
                        {
                            CatalogEntryId = item.CatalogEntryId,
                            CustomerId = item.CustomerId,
                            Id = item.Id,
                            Skip = 0,
                            Take = 5
                        });

                        // Removing from the collection does not reassign FavoriteEntries, so the
                        // empty-state flag is raised by hand on the next line.
                        FavoriteEntries.Remove(item);

                        RaisePropertyChanged(nameof(NoFavsAvailable));
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                    finally
                    {
                        tcs?.SetResult(true);
                    }
                });
            }
        }

        /// <summary>
        /// Mirrors OnDeleteEntryItemTapped for the recent tab, with the same server-first order and
        /// a manual NoRecentAvailable notice.
        /// </summary>
        public FreshAwaitCommand OnDeleteRecentItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    RecentlyViewed item = (RecentlyViewed)par;

                    try
                    {
                        CheckInternet();

                        await valuesProcessor.DeleteCustomerRecentlyViewed(new DeleteRecentlyViewedRequest()
                        {
                            CatalogEntryId = item.CatalogEntryId,
                            CustomerId = item.CustomerId,
                            Id = item.Id,
                            Skip = 0,
                            Take = 5
                        });

                        RecentlyViewedItems.Remove(item);

                        RaisePropertyChanged(nameof(NoRecentAvailable));
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                    finally
                    {
                        tcs?.SetResult(true);
                    }
                });
            }
        }
    }
}
