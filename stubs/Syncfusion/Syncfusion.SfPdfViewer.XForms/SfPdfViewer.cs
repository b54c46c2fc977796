// Stand-in for Syncfusion.SfPdfViewer.XForms.SfPdfViewer (paid, not served): holds the PDF stream it is given, counts its pages and keeps the current page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public enum PageViewMode { Continuous, PageByPage }
    public enum AnnotationMode { None, Highlight }

    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs(int oldPageNumber, int newPageNumber)
        {
            OldPageNumber = oldPageNumber;
            NewPageNumber = newPageNumber;
        }

        public int OldPageNumber { get; }
        public int NewPageNumber { get; }
    }

    public class PageViewModeChangedEventArgs : EventArgs
    {
        public PageViewModeChangedEventArgs(PageViewMode currentPageViewMode)
        {
            CurrentPageViewMode = currentPageViewMode;
        }

        public PageViewMode CurrentPageViewMode { get; }
    }

    /// <summary>The viewer's toolbar: which of its named items show.</summary>
    public class PdfViewerToolbar
    {
        readonly Dictionary<string, bool> visibility = new Dictionary<string, bool>();

        public void SetToolbarItemVisibility(string itemName, bool isVisible) => visibility[itemName] = isVisible;

        /// <summary>An item shows unless it was hidden.</summary>
        public bool GetToolbarItemVisibility(string itemName) => !visibility.TryGetValue(itemName, out var visible) || visible;
    }

    /// <summary>
    /// Draws nothing: unlike SfPdfViewer, which renders the pages, this stub only keeps a page
    /// count and the current page. AnnotationMode, EnableDocumentLinkAnnotation, EnableFormFilling
    /// and the Toolbar settings are stored but have no effect.
    /// </summary>
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPdfViewer)bindable).Load((Stream)newValue));
        public static readonly BindableProperty PageViewModeProperty =
            BindableProperty.Create(nameof(PageViewMode), typeof(PageViewMode), typeof(SfPdfViewer), PageViewMode.Continuous,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPdfViewer)bindable).PageViewModeChanged?.Invoke(bindable, new PageViewModeChangedEventArgs((PageViewMode)newValue)));
        public static readonly BindableProperty AnnotationModeProperty =
            BindableProperty.Create(nameof(AnnotationMode), typeof(AnnotationMode), typeof(SfPdfViewer), AnnotationMode.None);
        public static readonly BindableProperty EnableDocumentLinkAnnotationProperty =
            BindableProperty.Create(nameof(EnableDocumentLinkAnnotation), typeof(bool), typeof(SfPdfViewer), true);
        public static readonly BindableProperty EnableFormFillingProperty =
            BindableProperty.Create(nameof(EnableFormFilling), typeof(bool), typeof(SfPdfViewer), true);

        // A page object's dictionary says /Type /Page; the page tree's says /Type /Pages.
        static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![A-Za-z])");

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }
        public PageViewMode PageViewMode { get => (PageViewMode)GetValue(PageViewModeProperty); set => SetValue(PageViewModeProperty, value); }
        public AnnotationMode AnnotationMode { get => (AnnotationMode)GetValue(AnnotationModeProperty); set => SetValue(AnnotationModeProperty, value); }
        public bool EnableDocumentLinkAnnotation { get => (bool)GetValue(EnableDocumentLinkAnnotationProperty); set => SetValue(EnableDocumentLinkAnnotationProperty, value); }
        public bool EnableFormFilling { get => (bool)GetValue(EnableFormFillingProperty); set => SetValue(EnableFormFillingProperty, value); }

        public PdfViewerToolbar Toolbar { get; } = new PdfViewerToolbar();

        /// <summary>The pages of the loaded document; 0 when none is loaded.</summary>
        public int PageCount { get; private set; }

        /// <summary>The page shown, from 1; 0 when no document is loaded.</summary>
        public int PageNumber { get; private set; }

        public event EventHandler<PageChangedEventArgs> PageChanged;
        public event EventHandler<PageViewModeChangedEventArgs> PageViewModeChanged;

        /// <summary>Shows the given page (1 to PageCount) and raises PageChanged.</summary>
        public void GoToPage(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > PageCount || pageNumber == PageNumber)
                return;
            var old = PageNumber;
            PageNumber = pageNumber;
            PageChanged?.Invoke(this, new PageChangedEventArgs(old, pageNumber));
        }

        void Load(Stream stream)
        {
            PageCount = 0;
            PageNumber = 0;
            if (stream == null)
                return;
            if (stream.CanSeek)
                stream.Position = 0;
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            if (stream.CanSeek)
                stream.Position = 0;
            // Counts page dictionaries in the raw bytes instead of parsing the document as
            // SfPdfViewer does. Page objects held in compressed object streams are missed, so the
            // count can be 0, and then GoToPage(1) leaves PageNumber at 0.
            PageCount = PageObject.Matches(Encoding.Latin1.GetString(copy.ToArray())).Count;
            GoToPage(1);
        }
    }
}
