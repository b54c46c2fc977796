/*
 * Shows a single PDF issue: Init copies the title, links, file name and Banknote Book flag from
 * the item passed by the list page and stores the URL and page 1 in Preferences. ViewIsAppearing
 * then downloads the PDF bytes once by file name and flag and exposes them as a MemoryStream for
 * the view to bind to.
 */
using System;
using System.IO;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Xamarin.Essentials;

namespace Lornefen
{
    public class PdfViewPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;
        
        string title;
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;
                title = value;
                OnPropertyChanged();
            }
        }
        
        Stream _pdfFile;
        public Stream PdfFileStream
        {
            get => _pdfFile;
            set
            {
                if (Equals(_pdfFile, value))
                    return;
                _pdfFile = value;
                OnPropertyChanged();
            }
        }
        
        string fileUrl;
        public string FileUrl
        {
            get => fileUrl;
            set
            {
                if (string.Equals(fileUrl, value, StringComparison.Ordinal))
                    return;
                fileUrl = value;
                OnPropertyChanged();
            }
        }
        
        string filePath;
        public string FilePath
        {
            get => filePath;
            set
            {
                if (string.Equals(filePath, value, StringComparison.Ordinal))
                    return;
                filePath = value;
                OnPropertyChanged();
            }
        }

        string fileName;
        public string FileName
        {
            get => fileName;
            private set
            {
                if (string.Equals(fileName, value, StringComparison.Ordinal))
                    return;
                fileName = value;
                OnPropertyChanged();
            }
        }

        bool isVisble = false;
        public bool IsVisble
        {
            get => isVisble;
            private set { if (isVisble == value) return; isVisble = value; OnPropertyChanged(); }
        }

        bool isBnb;
        public bool IsBankNotebook
        {
            get => isBnb;
            set { if (isBnb == value) return; isBnb = value; OnPropertyChanged(); }
        }
        

        public PdfViewPageModel(IUserProcessor userProcessor) { _userProcessor = userProcessor; }
        
        public override void Init(object initData)
        {
            base.Init(initData);
            var pdf = initData as CustomerMobileProductPdfDto;
            if (pdf != null)
            {
                Title = pdf.IssueName;
                // The web link is not used here, although the list page may have derived FileName
                // from it.
                FileUrl = pdf.MobileLink ?? pdf.BettyLink;
                FilePath = pdf.LocalFilePath;
                FileName = pdf.FileName;
                IsBankNotebook = pdf.IsBankNotebook;
            }

            // Stored so that ViewIsAppearing can read the URL back from Preferences.
            Preferences.Set("PdfUrl", FileUrl);
            Preferences.Set("PdfPage", 1);
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Hides the view's visibility flag whenever the page leaves the screen.
            IsVisble = false;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // A stream that is already loaded is reused, so reappearing does not download the file
            // again.
            if (PdfFileStream != null)
            {
                return;
            }
            try
            {
                // Reads the stored URL back, keeping the current value if the key is absent.
                FileUrl = Preferences.Get("PdfUrl", FileUrl);

                CheckInternet();

                // The download is selected by FileName and the Banknote Book flag, not by FileUrl.
                var response = await _userProcessor.GetPdf(FileName, IsBankNotebook);
                PdfFileStream = new MemoryStream(response.Pdf);
            }
            catch (Exception ex)
            {
                // After a failure PdfFileStream stays null, so the next appearance tries the
                // download again.
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }
    }
}
