/*
 * Loads the signed-in customer's PDF issues when the page appears, merges current and
 * single-purchase issues into one deduplicated list, and routes taps to other pages.
 * ViewIsAppearing fetches only while PdfList is empty and a customer id is stored, then sets
 * NoData, PdfList and CanAccessBnB from the response. A tapped "Banknote Book" issue opens
 * ByCountryPageModel, and any other issue is handed to PdfViewPageModel with a derived FileName.
 * It shares the "PdfPage" Preferences key with PdfViewPageModel, which sets it, while this page
 * clears it on each appearance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class PdfListPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;

        bool noData;
        public bool NoData { get => noData; private set { if (noData == value) return; noData = value; OnPropertyChanged(); } }

        List<CustomerMobileProductPdfDto> pdfList;
        public List<CustomerMobileProductPdfDto> PdfList
        {
            get => pdfList;
            set
            {
                if (Equals(pdfList, value))
                    return;
                pdfList = value;
                OnPropertyChanged();
            }
        }

        bool canAccessBnB;
        public bool CanAccessBnB
        {
            get => canAccessBnB;
            private set
            {
                if (canAccessBnB == value) return;
                canAccessBnB = value;
                OnPropertyChanged();
            }
        }

        public PdfListPageModel(IUserProcessor userProcessor) { _userProcessor = userProcessor; }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Hides the cover overlay each time the page reappears, for example on returning from
            // the by-country page.
            ShowBankNoteBookCover = false;

            Preferences.Remove("PdfPage");

            // A stored customer id of 0, or none at all, means there is nothing to load, so no
            // request is made.
            if (Preferences.Get("custId", 0L) == 0)
            {
                NoData = true;
                return;
            }

            // The list is kept across appearances, so only the first successful non-empty load
            // hits the server; an empty result is fetched again next time.
            if (PdfList != null && PdfList.Any())
            {
                return;
            }

            // Any exception in this block, including from CheckInternet or the request, ends as an
            // alert and leaves PdfList unchanged.
            try
            {
                CheckInternet();

                var response = await _userProcessor.GetPdfList();

                var all = new List<CustomerMobileProductPdfDto>();

                if (response.CurrentIssues != null && response.CurrentIssues.Any())
                    all.AddRange(response.CurrentIssues);
                if (response.SingleIssues != null && response.SingleIssues.Any())
                    all.AddRange(response.SingleIssues);

                // NoData is taken before deduplication, which is safe because grouping a non-empty
                // list never yields an empty one.
                NoData = !all.Any();
                if (all.Any())
                {
                    // Issues present in both current and single purchases share their links; only
                    // the first of each group is kept, so current issues win over single ones.
                    all = all.GroupBy(t => t.WebLink ?? t.MobileLink ?? t.BettyLink).Select(g => g.FirstOrDefault()).ToList();
                }

                // Only current issues are searched, so a Banknote Book bought as a single issue
                // does not enable CanAccessBnB. The renamed object is the same one kept in the
                // merged list, and the new name still contains "Banknote Book", so later tap
                // checks still match it.
                var bnb = response.CurrentIssues?
                    .FirstOrDefault(t => t.IssueName != null && t.IssueName.Contains("Banknote Book"));
                if (bnb != null)
                {
                    bnb.IssueName = "The Banknote Book";
                }
                PdfList = all;
                CanAccessBnB = bnb != null;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }

        /// <summary>
        /// Each read of this property builds a new command.
        /// </summary>
        public FreshAwaitCommand OnBankNoteIconTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // The cover is shown for 500 ms before navigation and hidden once the pushed
                    // page's navigation call returns.
                    BnBCover = PdfList.FirstOrDefault(t => t.IssueName != null && t.IssueName.Contains("Banknote Book"))?.IssueCoverUrl;
                    ShowBankNoteBookCover = true;
                    
                    await Task.Delay(500);
                    await CoreMethods.PushPageModel<ByCountryPageModel>(true);
                    ShowBankNoteBookCover = false;

                    // Completing the task source tells the command that the action has finished.
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnSearchTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    await CoreMethods.PushPageModel<EventSearchPageModel>(null, true, true);

                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnCameraTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);

                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    if (par is CustomerMobileProductPdfDto pdf)
                    {
                        if (pdf.IssueName != null && pdf.IssueName.Contains("Banknote Book"))
                        {
                            await CoreMethods.PushPageModel<ByCountryPageModel>(true);
                        }
                        else
                        {
                            // FileName is the last path segment of the first non-null link, taken
                            // in the order mobile, then Betty, then web; for "a/b/issue.pdf" it is
                            // "issue.pdf".
                            pdf.FileName = pdf.MobileLink?.Split("/")?.LastOrDefault() ??
                                           pdf.BettyLink?.Split("/")?.LastOrDefault() ?? pdf.WebLink?.Split("/")?.LastOrDefault();
                            // The viewer passes this flag to GetPdf, so ordinary issues are always
                            // requested as non-Banknote-Book files.
                            pdf.IsBankNotebook = false;

                            await CoreMethods.PushPageModel<PdfViewPageModel>(pdf, false, true);
                        }
                    }

                    tcs?.SetResult(true);
                });
            }
        }

        string bnbCover;
        public string BnBCover
        {
            get => bnbCover;
            private set { if (string.Equals(bnbCover, value, StringComparison.Ordinal)) return; bnbCover = value; OnPropertyChanged(); }
        }

        bool showBnbCover;
        public bool ShowBankNoteBookCover
        {
            get => showBnbCover;
            private set { if (showBnbCover == value) return; showBnbCover = value; OnPropertyChanged(); }
        }
    }
}
