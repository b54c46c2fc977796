/*
 * Backs the home dashboard. When the view appears, it loads the user, spot prices and the
 * publication list in parallel. It then fetches recently viewed entries, pricing favorites, the
 * catalog, news, events and sponsored dealers one after another, and publishes each result through
 * change-notifying properties for binding. Any publication category without a matching
 * subscription is added as a placeholder that opens a browser instead of a reader. Tap commands
 * either push a page model onto the current stack or replace the application's main page with a
 * new navigation container, and a free-tier flag kept in preferences links one appearance to the
 * next so an upgrade is announced once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using AutoMapper;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lornefen
{
    public class DashboardPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;
        IValuesProcessor valuesProcessor;
        INewsProcessor _newsProcessor;
        IEventProcessor _eventsProcessor;
        IDealersProcessor _dealersProcessor;


        List<CustomerMobileProductPdfDto> vm;
        /// <summary>
        /// Equals on two lists compares references, so assigning a new list raises the change while
        /// refilling the same list does not; the other collection properties below follow the same
        /// rule.
        /// </summary>
        public List<CustomerMobileProductPdfDto> PdfList
        {
            get => vm;
            set
            {
                if (Equals(vm, value))
                    return;

                vm = value;
                OnPropertyChanged(nameof(PdfList));
            }
        }

        List<Event> vn = new List<Event>();
        public List<Event> Events
        {
            get => vn;
            set
            {
                if (Equals(vn, value))
                    return;

                vn = value;
                OnPropertyChanged(nameof(Events));
            }
        }

        bool vo;
        /// <summary>
        /// Set from the first user record on each appearance and compared with the stored
        /// preference of the same key to detect an upgrade.
        /// </summary>
        public bool UserIsFreeTier
        {
            get => vo;
            set
            {
                if (vo == value)
                    return;

                vo = value;
                OnPropertyChanged(nameof(UserIsFreeTier));
            }
        }

        /// <summary>
        /// Runs on every appearance, so all data is reloaded each time. Because it is an async void
        /// handler, its exceptions must be caught inside; the outer catch does this by showing the
        /// message in an alert.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Preference reads fall back to false and 0 when the key has never been written.
            IsBetaTester = Preferences.Get("IsBetaTester", false);
            SelectedPage = "home";
            var custId = Preferences.Get("custId", 0L);
            try
            {
                var custIdd = Preferences.Get("custId", 0L);
                CheckInternet();
                var userTask = _userProcessor.GetUser(custIdd);
                var resTask = valuesProcessor.GetSnapPrices();
                var listTask = _userProcessor.GetPdfList();

                // The three independent requests start before the await so they overlap. WhenAll
                // faults if any one of them fails, and that exception lands in the catch below.
                await Task.WhenAll(new List<Task> { userTask, resTask, listTask });

                // Cancellation is checked only here, after the parallel requests; a cancellation
                // requested later does not stop the sequential loads that follow.
                if (Cts.IsCancellationRequested)
                    return;

                // Reading Result does not block here, because WhenAll has already completed every
                // task.
                var res = resTask.Result;

                var user = userTask.Result;
                var pdfList = listTask.Result;

                // First throws when the user response has no records, which ends the load in the
                // catch with none of the later properties updated.
                UserIsFreeTier = user.Data.First().FreeTier;

                // Read before the value is overwritten at the end, so it holds the state saved by
                // the previous successful appearance.
                var wasFreeTier = Preferences.Get("UserIsFreeTier", false);


                // The AutoMapper instance held by the App converts the response into the page's
                // own SnapPrices model.
                SnapPrices = ((App)Application.Current).Mapper.Map<SnapPrices>(res);

                List<CustomerMobileProductPdfDto> devPdfs = new List<CustomerMobileProductPdfDto>();

                // Current issues are listed before single issues, and either list may be null or
                // empty.
                if (pdfList.CurrentIssues != null && pdfList.CurrentIssues.Any())
                {
                    devPdfs.AddRange(pdfList.CurrentIssues);
                }
                if (pdfList.SingleIssues != null && pdfList.SingleIssues.Any())
                {
                    devPdfs.AddRange(pdfList.SingleIssues);
                }

                // Filling in missing subscription containers lets the category checks below run on
                // an empty list, in which case every placeholder is added.
                user.Data[0].SubscriptionStatuses ??= new DataAccess.Models.SubscriptionStatuses();
                user.Data[0].SubscriptionStatuses.Subscriptions ??= new List<SubscriptionStatus>();

                var subs = user.Data[0].SubscriptionStatuses.Subscriptions;

                // Each check is a case-sensitive substring match on the category name; when no
                // subscription matches, a placeholder with MustSubscribe set is appended. For
                // example, a user whose only subscription category contains this first keyword
                // gets the other six placeholders.
                if (subs.Count(t => t.ProductCateoryName.Contains("Lornefen")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/lornefen",
                        IssueCoverUrl = "lornefenCover.png",
                        MustSubscribe = true,
                        IssueName = "Lornefen Monthly"
                    });
                }
                if(subs.Count(t => t.ProductCateoryName.Contains("Greensheet")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/greensheet",
                        IssueCoverUrl = "greensheetCover.png",
                        MustSubscribe = true,
                        IssueName = "Greensheet"
                    });
                }
                // From here on the placeholders also carry a WebLink equal to their MobileLink,
                // but OnPublicationTapped reads only MobileLink for items that must be subscribed
                // to.
                if (subs.Count(t => t.ProductCateoryName.Contains("Banknote")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/the-banknote-book-world-paper-money",
                        WebLink = "https://www.publisher.example/publications/the-banknote-book-world-paper-money",
                        IssueCoverUrl = "banknoteCover.png",
                        MustSubscribe = true,
                        IssueName = "The Banknote Book"
                    });
                }
                if (subs.Count(t => t.ProductCateoryName.Contains("Friedberg")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/paper-money-of-the-united-states-by-arthur-ira-friedberg",
                        WebLink = "https://www.publisher.example/publications/paper-money-of-the-united-states-by-arthur-ira-friedberg",
                        IssueCoverUrl = "friedbergCover.png",
                        MustSubscribe = true,
                        IssueName = "Paper Money of the United States"
                    });
                }
                if (subs.Count(t => t.ProductCateoryName.Contains("Chinese")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/modern-chinese-paper-money",
                        WebLink = "https://www.publisher.example/publications/modern-chinese-paper-money",
                        IssueCoverUrl = "chineseCover.png",
                        MustSubscribe = true,
                        IssueName = "Modern Chinese Paper Money"
                    });
                }
                if (subs.Count(t => t.ProductCateoryName.Contains("CAC")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/cac-rare-coin-market-review",
                        WebLink = "https://www.publisher.example/publications/cac-rare-coin-market-review",
                        IssueCoverUrl = "cacCover.png",
                        MustSubscribe = true,
                        IssueName = "CAC Magazine"
                    });
                }
                if (subs.Count(t => t.ProductCateoryName.Contains("CPG")) == 0)
                {
                    devPdfs.Add(new CustomerMobileProductPdfDto
                    {
                        MobileLink = "https://www.publisher.example/publications/cpg-coin-currency-market-review",
                        WebLink = "https://www.publisher.example/publications/cpg-coin-currency-market-review",
                        IssueCoverUrl = "cpgCover.png",
                        MustSubscribe = true,
                        IssueName = "CPG Review"
                    });
                }

                // Computed after the placeholders are appended, so it is true only when the user
                // has no current or single issues and every category check found a subscription.
                NoPublications = !devPdfs.Any();

                // Only current issues are searched, so a matching single issue does not set
                // CanAccessBnB. The replacement name still contains the substring that
                // OnPublicationTapped tests for.
                var bnb = pdfList.CurrentIssues?.FirstOrDefault(t => t.IssueName != null && t.IssueName.Contains("Banknote Book"));
                if (bnb != null)
                {
                    bnb.IssueName = "The Banknote Book";
                }

                PdfList = devPdfs;
                CanAccessBnB = bnb != null;

                // From here each request is awaited in turn, so a failure in one keeps the
                // properties set by earlier steps and skips all later ones.
                var recentItemsResponse = await valuesProcessor.GetCustomerRecentlyViewed(0, 5);
                // A null response or null data becomes an empty list, which makes
                // NoRecentAvailable true.
                var items = recentItemsResponse?.Data ?? new List<RecentlyViewed>();

                items.ForEach(rev =>
                {
                    if (string.IsNullOrEmpty(rev.ImageUrl))
                    {
                        // Entries without an image get a fallback chosen by catalog id: id 12 gets
                        // one image and any other id gets the other.
                        if (rev.XCatalogId == 12)
                        {
                            rev.ImageUrl = "https://images.publisher.example/l/images/bnblogo.png";
                        }
                        else
                        {
                            rev.ImageUrl = "https://images.publisher.example/l/images/Lornefen_Icon_Colour.png";
                        }
                    }
                });

                // At most five entries are kept, matching the take of 5 sent in the request.
                RecentlyViewedItems = new ObservableCollection<RecentlyViewed>(items.Take(5));
                // The pricing row is shown only when there is nothing recently viewed.
                ShowPricingRow = RecentlyViewedItems.Count == 0;

                var favItemsResponse = await valuesProcessor.GetCustomerPricingToolFavorites(0, 5);
                // Uses the same null handling and image fallback as the recently viewed items,
                // keyed on CatalogEntryId instead of the catalog id.
                var favs = favItemsResponse?.Data ?? new List<CustomerPricingToolFavoritesItem>();

                favs.ForEach(fav =>
                {
                    if (string.IsNullOrEmpty(fav.ImageUrl))
                    {
                        if (fav.CatalogEntryId == 12)
                        {
                            fav.ImageUrl = "https://images.publisher.example/l/images/bnblogo.png";
                        }
                        else
                        {
                            fav.ImageUrl = "https://images.publisher.example/l/images/Lornefen_Icon_Colour.png";
                        }
                    }
                });

                // Unlike the recently viewed list, this collection is not trimmed to five after
                // the request.
                FavoriteEntries = new ObservableCollection<CustomerPricingToolFavoritesItem>(favs);

                var allCatItems = await valuesProcessor.GetCatalog();
                var tempCatList = new List<Models.CatalogItem>();

                // Each catalog response item is mapped on its own into the page's CatalogItem
                // model before the finished list is assigned in one step.
                foreach (var added in allCatItems.Data)
                {
                    tempCatList.Add(((App)Application.Current).Mapper.Map<Models.CatalogItem>(added));
                }
                CatalogItems = tempCatList;

                var response = await _newsProcessor.GetFeed(0, 25);
                if (response.Blogs != null && response.Blogs.Any())
                {
                    // Each summary loses every newline, then each pair of spaces becomes one, then
                    // it is trimmed. Replace makes a single pass, so four spaces end up as two.
                    // The Select changes the blog objects in place as it yields them. When the
                    // feed has no blogs, NewsItems keeps its previous value.
                    NewsItems = new ObservableCollection<Blog>(response.Blogs.Select(t => { t.PostSummary = t.PostSummary.Replace("\n", "").Replace("  ", " ").Trim(); return t; }));
                }

                var eventsResponse = await _eventsProcessor.GetEvents(0, 10);
                // At most ten events are kept, even if more come back.
                Events = eventsResponse.Data.Take(10).ToList();

                var dealersResponse = await _dealersProcessor.GetSponsoredDealers(0, 100);
                // Ordering by a fresh Guid for each element shuffles the up to 100 returned
                // dealers, so each appearance shows a different random ten, or fewer when fewer
                // are returned.
                SponsoredDealers = dealersResponse.Data.OrderBy(x => Guid.NewGuid()).Take(10).ToList();

                // True only when the previous successful appearance stored free tier and the user
                // now is not, so the thank-you alert shows once per upgrade.
                if (wasFreeTier && !UserIsFreeTier)
                {
                    await CoreMethods.DisplayAlert("Subscription successful!", "Thank you for subscribing.", "OK");
                }

                // Written only when the whole load succeeds; an exception earlier leaves the old
                // value in place for the next comparison.
                Preferences.Set("UserIsFreeTier", UserIsFreeTier);

            }
            catch (Exception ex)
            {
                // IsBusy is cleared before the alert is awaited, so the busy state does not stay
                // on screen behind it.
                IsBusy = false;
                await CoreMethods.DisplayAlert("LorneFen", ex.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Commands
        /// <summary>
        /// Each read of these expression-bodied properties builds a new command. Replacing MainPage
        /// with a new navigation container discards the current navigation stack, and the tapped
        /// catalog item becomes the init data of the values page.
        /// </summary>
        public FreshAwaitCommand OnCatItemTapped => new FreshAwaitCommand((par, tcs) =>
        {
            var container = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ValuesPageModel>(((Models.CatalogItem)par)));

            Application.Current.MainPage = container;
            tcs?.SetResult(true);
        });

        /// <summary>
        /// The tapped event is passed as init data to the detail page model; the cast throws if the
        /// parameter is of another type.
        /// </summary>
        public FreshAwaitCommand OnEventItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (Event)par;
            await CoreMethods.PushPageModel<EventDetailPageModel>(item);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSnapPriceTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<SpotPricesPageModel>(null);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnPublicationTapped => new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Any parameter that is not a publication only completes the command.
                    if (par is CustomerMobileProductPdfDto dto)
                    {
                        // Placeholders built in ViewIsAppearing have MustSubscribe set, so they
                        // open their MobileLink in the system browser.
                        if (dto.MustSubscribe)
                        {
                            await Browser.OpenAsync(dto.MobileLink);
                            tcs?.SetResult(true);
                        }
                        else
                        {
                            // The Banknote Book is browsed by country rather than read as a PDF.
                            if (dto.IssueName != null && dto.IssueName.Contains("Banknote Book"))
                            {
                                await CoreMethods.PushPageModel<ByCountryPageModel>(true);
                                tcs?.SetResult(true);
                            }
                            else
                            {
                                // The file name is the last path segment of the first non-null
                                // link, so "a/b/issue.pdf" gives "issue.pdf". A non-null
                                // MobileLink always yields a segment, so BettyLink and WebLink are
                                // tried only when MobileLink is null, and a link ending in "/"
                                // gives an empty name.
                                dto.FileName = dto.MobileLink?.Split("/")?.LastOrDefault()
                        ?? dto.BettyLink?.Split("/")?.LastOrDefault()
                        ?? dto.WebLink?.Split("/")?.LastOrDefault();

                                dto.IsBankNotebook = false;
                                await CoreMethods.PushPageModel<PdfViewPageModel>(dto);
                                tcs?.SetResult(true);
                            }

                        }
                    }
                    else
                    {
                        tcs?.SetResult(true);
                    }
                });

        public FreshAwaitCommand OnSeelPublicationsTapped => new FreshAwaitCommand(async (tcs) =>
        {
            // Like OnCatItemTapped, this replaces MainPage and so discards the current stack; the
            // list page model receives true as init data.
            var container = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<RootPdfListPageModel>(true));
            Application.Current.MainPage = container;
        });

        public FreshAwaitCommand OnSearchTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            // The second argument pushes the search page modally.
            await CoreMethods.PushPageModel<SearchPageModel>(null, true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnCameraTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<CameraPageModel>(null, true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSubButtonTapped => new FreshAwaitCommand(async (tcs) =>
        {
            // Opens the subscribe page in the system browser; OnComparePackagesTapped opens the
            // same address.
            await Browser.OpenAsync("https://www.publisher.example/about/subscribe");
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeeAllPricingTapped => new FreshAwaitCommand((tcs) =>
        {
            // Resolves the values page with no init data, unlike OnCatItemTapped, and also
            // replaces the main page.
            var container = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ValuesPageModel>());

            Application.Current.MainPage = container;
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnComparePackagesTapped => new FreshAwaitCommand(async (tcs) =>
        {
            await Browser.OpenAsync("https://www.publisher.example/about/subscribe");
            tcs?.SetResult(true);
        });

        /// <summary>
        /// Fixed offset used by the translation formula in ItemFullScreenWidth; the two translation
        /// fields are written only by that getter.
        /// </summary>
        private double _featured_offset = 75;
        private double _featured_translation_x;
        private double _featured_translation_y;

        /// <summary>
        /// Returns the item width in device-independent units: the pixel width divided by density,
        /// then split by idiom and orientation. Phones get the full width minus 4 in portrait and
        /// half minus 24 in landscape; other idioms get half minus 24 in portrait and a third minus
        /// 32 in landscape. A 1080 by 1920 phone at density 3 gives 360 - 4 = 356.
        /// </summary>
        public double ItemFullScreenWidth
        {
            get
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var screenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;

                if (Device.Idiom != TargetIdiom.Phone)
                {
                    if (mainDisplayInfo.Width < mainDisplayInfo.Height)
                    {
                        screenWidth = (mainDisplayInfo.Width / mainDisplayInfo.Density) / 2 - 24;
                    }
                    else
                    {
                        screenWidth = (mainDisplayInfo.Width / mainDisplayInfo.Density) / 3 - 32;
                    }
                }
                else
                {
                    if (mainDisplayInfo.Width < mainDisplayInfo.Height)
                    {
                        screenWidth = (mainDisplayInfo.Width / mainDisplayInfo.Density) / 1 - 4;
                    }
                    else
                    {
                        screenWidth = (mainDisplayInfo.Width / mainDisplayInfo.Density) / 2 - 24;
                    }
                }

                // With a width of 356, Y is -((356 - 106.05) / 2) / 1.414, about -88.38, and X is
                // 356 - 75 - 88.38, about 192.62.
                _featured_translation_y = -((screenWidth - (_featured_offset * 1.414)) / 2) / 1.414;
                _featured_translation_x = screenWidth - _featured_offset + _featured_translation_y;
                return screenWidth;
            }
        }

        /// <summary>
        /// Returns the value stored by the last ItemFullScreenWidth read, so it is current only
        /// after that getter has run; FeaturedTranslationY behaves the same way.
        /// </summary>
        public double FeaturedTranslationX
        {
            get => _featured_translation_x;
        }

        public double FeaturedTranslationY
        {
            get => _featured_translation_y;
        }


        /// <summary>
        /// Non-phone idioms always get 250; phones get 150 in portrait and 250 in landscape.
        /// </summary>
        public double ComparePackagesWidth
        {
            get
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var screenWidth = 250d;

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    if (mainDisplayInfo.Width < mainDisplayInfo.Height)
                    {
                        screenWidth = 150;
                    }
                    else
                    {
                        screenWidth = 250;
                    }
                }

                return screenWidth;
            }
        }

        /// <summary>
        /// ItemFullScreenWidth is raised first because its getter is the one that recomputes the
        /// stored translation values.
        /// </summary>
        public void OnSizeChanged()
        {
            OnPropertyChanged(nameof(ItemFullScreenWidth));
            OnPropertyChanged(nameof(FeaturedTranslationX));
            OnPropertyChanged(nameof(ComparePackagesWidth));
            OnPropertyChanged("ComparePackagesMargin");
        }

        public FreshAwaitCommand OnSeeAllRecentTapped => new FreshAwaitCommand(async (tcs) =>
        {
            // The recently viewed and favorites lists open the same page model with different init
            // data: 1 here and true for favorites.
            await CoreMethods.PushPageModel<MyCalrebexPageModel>(1);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeeAllFavsTapped => new FreshAwaitCommand(async (tcs) =>
        {
            await CoreMethods.PushPageModel<MyCalrebexPageModel>(true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeeAllNewsTapped => new FreshAwaitCommand(async (tcs) =>
        {
            await CoreMethods.PushPageModel<NewsPageModel>(true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeeAllEventsTapped => new FreshAwaitCommand(async (tcs) =>
        {
            await CoreMethods.PushPageModel<EventsPageModel>(true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeeAllDealersTapped => new FreshAwaitCommand(async (tcs) =>
        {
            await CoreMethods.PushPageModel<DealersPageModel>(true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnNewsItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (Blog)par;
            // Pushes the news item page modally, with the tapped blog as init data.
            await CoreMethods.PushPageModel<NewItemPageModel>(item, true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnRecentItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (RecentlyViewed)par;

            try
            {
                CheckInternet();

                var entryResp = await valuesProcessor.GetEntryItem(item.CatalogEntryId);
                // A lookup with no record throws here, before navigation, and is shown in the alert.
                var entry = entryResp.Data[0];

                // EntryId and ItemId both take the fetched entry's Id. The breadcrumb carries that
                // entry's catalog, group and series to the detail page.
                Breadcrumb breadcrumb = new Breadcrumb()
                {
                    CatalogId = entry.XCatalogId,
                    CatalogName = entry.CatalogName,
                    EntryId = entry.Id,
                    GroupId = entry.GroupId,
                    GroupName = entry.GroupName,
                    ItemId = entry.Id,
                    ItemImageUrl = entry.ImageUrl,
                    ItemName = entry.Title,
                    SeriesId = entry.SeriesId,
                    SeriesName = entry.SeriesName
                };

                await CoreMethods.PushPageModel<DetailMainPageModel>(breadcrumb, true);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
            finally
            {
                // Completing the command in finally lets it finish whether navigation succeeded or
                // an alert was shown.
                tcs?.SetResult(true);
            }
        });

        public FreshAwaitCommand OnFaveItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (CustomerPricingToolFavoritesItem)par;

            try
            {
                CheckInternet();

                var entryResp = await valuesProcessor.GetEntryItem(item.CatalogEntryId);
                var entry = entryResp.Data[0];

                Breadcrumb breadcrumb = new Breadcrumb()
                {
                    CatalogId = entry.XCatalogId,
                    CatalogName = entry.CatalogName,
                    EntryId = entry.Id,
                    GroupId = entry.GroupId,
                    GroupName = entry.GroupName,
                    ItemId = entry.Id,
                    ItemImageUrl = entry.ImageUrl,
                    ItemName = entry.Title,
                    SeriesId = entry.SeriesId,
                    SeriesName = entry.SeriesName
                };

                // Opening a favorite also records it as recently viewed, but only for a positive
                // customer id. A failure there gets its own alert, and navigation still goes
                // ahead.
                if (item.CustomerId > 0)
                {
                    try
                    {
                        await valuesProcessor.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest
                        {
                            CustomerId = item.CustomerId,
                            CatalogEntryId = item.CatalogEntryId
                        });
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                    }
                }

                await CoreMethods.PushPageModel<DetailMainPageModel>(breadcrumb, true);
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

        public FreshAwaitCommand OnDeleteRecentItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (RecentlyViewed)par;

            try
            {
                CheckInternet();

                // The server delete runs first, and the item is removed locally only if it
                // succeeds, so a failed call leaves the list unchanged.
                await valuesProcessor.DeleteCustomerRecentlyViewed(new DeleteRecentlyViewedRequest
                {
                    CatalogEntryId = item.CatalogEntryId,
                    CustomerId = item.CustomerId,
                    Id = item.Id,
                    Skip = 0,
                    Take = 5
                });

                RecentlyViewedItems.Remove(item);
                // Removing from the collection does not go through the RecentlyViewedItems setter,
                // so the derived empty flag is raised here by hand.
                base.RaisePropertyChanged(nameof(NoRecentAvailable));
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

        public FreshAwaitCommand OnDeleteFavoritesItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (CustomerPricingToolFavoritesItem)par;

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

                FavoriteEntries.Remove(item);
                // Follows the same order and manual flag refresh as the recent-item delete,
                // applied to favorites.
                base.RaisePropertyChanged(nameof(NoFavsAvailable));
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

        public FreshAwaitCommand OnDealerItemTapped => new FreshAwaitCommand(async (par, tcs) =>
                {
                    var d = (Dealer)par;
                    // Sponsors open their web address in the browser; other dealers are refreshed
                    // from the detail endpoint first.
                    if (d.IsSponsor)
                    {
                        await Browser.OpenAsync(d.SponsorWebUrl);
                        tcs?.SetResult(true);
                    }
                    else
                    {
                        CheckInternet();

                        var dealersResponse = await _dealersProcessor.GetDealerDetails(d.Id);

                        // When the detail lookup returns nothing, the tapped dealer itself is
                        // passed to the detail page.
                        if (dealersResponse.Data != null && dealersResponse.Data.Any())
                        {
                            d = dealersResponse.Data.FirstOrDefault();
                        }
                        await CoreMethods.PushPageModel<DealersDetailPageModel>(d);
                        tcs?.SetResult(true);
                    }

                });
        #endregion
        /// <summary>
        /// Stores the five processors; every remote call made by this page model goes through them.
        /// </summary>
        public DashboardPageModel(IUserProcessor userProcessor, IValuesProcessor valProcessor, INewsProcessor newsProcessor, IEventProcessor eventsProcessor, IDealersProcessor dealersProcessor)
        {
            _userProcessor = userProcessor;
            valuesProcessor = valProcessor;
            _newsProcessor = newsProcessor;
            _eventsProcessor = eventsProcessor;
            _dealersProcessor = dealersProcessor;
        }

        //Properties

        List<Models.CatalogItem> vw;
        public List<Models.CatalogItem> CatalogItems
        {
            get { return vw; }
            private set
            {
                if (Equals(vw, value))
                    return;

                vw = value;
                OnPropertyChanged(nameof(CatalogItems));
            }
        }

        ObservableCollection<CustomerPricingToolFavoritesItem> vx;
        /// <summary>
        /// NoFavsAvailable is raised along with the collection because it is derived from it and
        /// has no setter of its own.
        /// </summary>
        public ObservableCollection<CustomerPricingToolFavoritesItem> FavoriteEntries
        {
            get { return vx; }
            private set
            {
                if (Equals(vx, value))
                    return;

                vx = value;

                OnPropertyChanged(nameof(NoFavsAvailable));
                OnPropertyChanged(nameof(FavoriteEntries));
            }
        }

        ObservableCollection<RecentlyViewed> vq;
        /// <summary>
        /// Pairs with NoRecentAvailable the same way FavoriteEntries pairs with NoFavsAvailable.
        /// </summary>
        public ObservableCollection<RecentlyViewed> RecentlyViewedItems
        {
            get { return vq; }
            private set
            {
                if (Equals(vq, value))
                    return;

                vq = value;

                OnPropertyChanged(nameof(NoRecentAvailable));
                OnPropertyChanged(nameof(RecentlyViewedItems));
            }
        }

        bool vr;
        public bool ShowPricingRow
        {
            get => vr;
            private set
            {
                if (vr == value)
                    return;

                vr = value;
                OnPropertyChanged(nameof(ShowPricingRow));
            }
        }

        /// <summary>
        /// False while the collection is still null before the first load, so the empty state shows
        /// only after a load has produced no items.
        /// </summary>
        public bool NoRecentAvailable => RecentlyViewedItems != null && !RecentlyViewedItems.Any();

        public bool NoFavsAvailable => FavoriteEntries != null && !FavoriteEntries.Any();


        bool vs;
        /// <summary>
        /// Set from the current-issue search in ViewIsAppearing and true only when that search
        /// found a match.
        /// </summary>
        public bool CanAccessBnB
        {
            get => vs;
            private set
            {
                if (vs == value)
                    return;

                vs = value;
                OnPropertyChanged(nameof(CanAccessBnB));
            }
        }

        bool vt;
        public bool NoPublications
        {
            get => vt;
            private set
            {
                if (vt == value)
                    return;

                vt = value;
                OnPropertyChanged(nameof(NoPublications));
            }
        }

        /// <summary>
        /// Fixed heights: 290 on non-phone idioms and 260 on phones.
        /// </summary>
        public int PublicationsListHeight
        {
            get
            {
                if (Device.Idiom != TargetIdiom.Phone)
                    return 290;
                else
                    return 260;
            }
        }

        SnapPrices vu;
        public SnapPrices SnapPrices
        {
            get => vu;
            set
            {
                if (Equals(vu, value))
                    return;

                vu = value;
                OnPropertyChanged(nameof(SnapPrices));
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings see a non-null list before the feed loads; an
        /// empty feed leaves it as it was.
        /// </summary>
        ObservableCollection<Blog> vv = new ObservableCollection<Blog>();
        public ObservableCollection<Blog> NewsItems
        {
            get => vv;
            set
            {
                if (Equals(vv, value))
                    return;

                vv = value;
                OnPropertyChanged(nameof(NewsItems));
            }
        }

        List<Dealer> vp;
        /// <summary>
        /// Holds the shuffled selection of at most ten dealers made in ViewIsAppearing.
        /// </summary>
        public List<Dealer> SponsoredDealers
        {
            get => vp;
            set
            {
                if (Equals(vp, value))
                    return;

                vp = value;
                OnPropertyChanged(nameof(SponsoredDealers));
            }
        }
    }
}
