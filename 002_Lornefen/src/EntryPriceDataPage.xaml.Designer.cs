using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Lornefen
{
    /// <summary>
    /// The page has no XAML: its views are built here.
    /// </summary>
    public partial class EntryPriceDataPage
    {
        SfListView modalGallery;
        ContentView Popover;

        void InitializeComponent()
        {
            modalGallery = new SfListView();
            Popover = new ContentView { IsVisible = false };
            Content = new Grid { Children = { modalGallery, Popover } };
        }
    }
}
