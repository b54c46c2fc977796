/*
 * Binds the page to its view model and hands it page methods as delegates, letting the view model
 * read and drive the list and grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeriesResultsPage : ContentPage
    {
        private readonly ISeriesResultsViewModel _viewModel;

        public SeriesResultsPage(ISeriesResultsViewModel viewModel)
        {
            BindingContext = viewModel;
            _viewModel = viewModel;
            // Set before InitializeComponent, so the callback already exists while the XAML loads.
            _viewModel.OnFirstRenderComplete = OnFirstRenderComplete;

            InitializeComponent();

            // Copied once rather than bound, so later PageTitle changes don't reach Title.
            Title = _viewModel.PageTitle;
            Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);

            _viewModel.GetSeriesName = GetSeriesName;
            _viewModel.ReloadGridItems = ReloadGridItems;
            _viewModel.ResetGridItems = ResetGridItems;
            _viewModel.ScrollToTop = ScrollToTop;
            _viewModel.GetListView = GetListview;
            _viewModel.UnselectCurrentItem = UnselectCurrentItem;
        }
    }
}
