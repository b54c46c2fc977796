/*
 * Loads the signed-in customer's PDF issues when the view appears, merges current and single
 * issues into one list without duplicate links, and flags whether a Banknote Book issue is
 * present. Tapping an item opens either the by-country page or the PDF viewer. Tapping the
 * banknote icon shows the book's cover briefly, then opens the by-country page. The icon command
 * reads PdfList, which only ViewIsAppearing fills.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FreshMvvm;
using System.Collections.Generic;
using DataAccess.Models;
using DataAccess.BusinessLogic;
using Xamarin.Essentials;

namespace Lornefen
{
    public class RootPdfListPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;

        bool _noData;

        public bool NoData
        {
            get
            {
                return _noData;
            }
            private set
            {
                if (_noData == value)
                    return;
                _noData = value;
                OnPropertyChanged();

            }
        }
        private List<CustomerMobileProductPdfDto> _pdfList;
        public List<CustomerMobileProductPdfDto> PdfList
        {
            get { return _pdfList; }
            set
            {
                if (Object.Equals(_pdfList, value))
                    return;

                _pdfList = value;
                OnPropertyChanged();
            }
        }

        bool _canAccessBnB;
        public bool CanAccessBnB
        {
            get
            {
                return _canAccessBnB;
            }
            private set
            {
                if (_canAccessBnB == value)
                    return;

                _canAccessBnB = value;
                OnPropertyChanged();
            }
        }

        public RootPdfListPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }

        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            IsBetaTester = Preferences.Get("IsBetaTester", false);
            ShowBankNoteBookCover = false;

            // The stored "PdfPage" preference is cleared every time this page appears, before any
            // other check.
            Preferences.Remove("PdfPage");
            // Without a stored customer id there is nothing to fetch, so the page shows the empty
            // state and stops.
            if (Preferences.Get("custId", 0l) == 0)
            {
                NoData = true;
                return;
            }

            // An already loaded, non-empty list is kept, so returning to this page does not fetch
            // again.
            if (PdfList != null && PdfList.Any())
                return;

            // Any exception thrown in this block, including from the fetch, is shown to the user
            // in the alert below.
            try
            {
                CheckInternet();

                CustomerActivePdfsResponse response = await _userProcessor.GetPdfList();
                List<CustomerMobileProductPdfDto> pdfs = new List<CustomerMobileProductPdfDto>();

                if (response.CurrentIssues != null && response.CurrentIssues.Any())
                {
                    pdfs.AddRange(response.CurrentIssues);
                }

                if (response.SingleIssues != null && response.SingleIssues.Any())
                {
                    pdfs.AddRange(response.SingleIssues);
                }

                // NoData is set before duplicates are removed; removal keeps one item per group,
                // so a non-empty list stays non-empty.
                NoData = !pdfs.Any();

                // Items are grouped by the first non-null of WebLink, MobileLink and BettyLink,
                // and only the first of each group is kept. Current issues are added before single
                // issues, so a current issue wins a clash. Items with all three links null share
                // one null key and collapse to a single entry.
                if (pdfs.Any())
                {
                    //Trick to check the duplicates
                    pdfs = pdfs.GroupBy(t => t.WebLink ?? t.MobileLink ?? t.BettyLink)
                            .Select(g => g.FirstOrDefault()).ToList();
                }

                //Check Bank Note Book
                var bnb = response.CurrentIssues?.FirstOrDefault(t => t.IssueName != null && t.IssueName.Contains("Banknote Book"));
                // Only current issues are searched. The new name still contains "Banknote Book",
                // so OnItemTapped still routes it to the by-country page.
                if (bnb != null)
                {
                    bnb.IssueName = "The Banknote Book";
                }

                PdfList = pdfs;

                // Set after PdfList, so access is granted only when a current issue's name
                // contains the phrase.
                CanAccessBnB = bnb != null;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public FreshAwaitCommand OnItemTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    var obj = par as CustomerMobileProductPdfDto;

                    if (obj != null)
                    {
                        if (obj.IssueName != null && obj.IssueName.Contains("Banknote Book"))
                        {
                            await CoreMethods.PushPageModel<ByCountryPageModel>(true);
                        }
                        else
                        {
                            // The file name is the text after the last "/" of MobileLink, else
                            // BettyLink, else WebLink. For example, "a/b/issue.pdf" gives
                            // "issue.pdf". This order differs from the duplicate key order used
                            // above.
                            obj.FileName = obj.MobileLink?.Split("/")?.LastOrDefault() ?? obj.BettyLink?.Split("/")?.LastOrDefault() ?? obj.WebLink?.Split("/")?.LastOrDefault();
                            obj.IsBankNotebook = false;
                            await CoreMethods.PushPageModel<PdfViewPageModel>(obj);
                        }
                    }
                    // Completed even when the tapped parameter is not a PDF item, so the command
                    // is never left waiting.
                    tcs?.SetResult(true);
                });
            }
        }

        string _bnbCover;
        public string BnBCover
        {
            get
            {
                return _bnbCover;
            }
            private set
            {
                if (string.Equals(_bnbCover, value, StringComparison.Ordinal))
                    return;
                _bnbCover = value;
                OnPropertyChanged();
            }
        }

        bool _showBankNoteBookCover;
        public bool ShowBankNoteBookCover
        {
            get
            {
                return _showBankNoteBookCover;
            }
            private set
            {
                if (_showBankNoteBookCover == value)
                    return;
                _showBankNoteBookCover = value;
                OnPropertyChanged();
            }
        }

        public FreshAwaitCommand OnBankNoteIconTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Null when no listed issue has the phrase in its name.
                    BnBCover = PdfList.FirstOrDefault(t => t.IssueName != null && t.IssueName.Contains("Banknote Book"))?.IssueCoverUrl;
                    ShowBankNoteBookCover = true;
                    // The half-second pause lets the cover show before navigation. The cover is
                    // hidden again after the push finishes.
                    await Task.Delay(500);

                    await CoreMethods.PushPageModel<ByCountryPageModel>(true);

                    ShowBankNoteBookCover = false;
                    tcs?.SetResult(true);
                });
            }
        }
    }
}
