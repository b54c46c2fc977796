/*
 * Fetches spot prices whenever the page appears and exposes them for binding. ViewIsAppearing
 * checks connectivity, asks the values processor for prices, and maps the response to SnapPrices
 * through the app's mapper. Any failure shows an alert instead. The back command pops the page,
 * modal or not depending on IsModal, and is disabled while IsBusy is set.
 */
using System;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Xamarin.Forms;

namespace Lornefen
{
    public class SpotPricesPageModel : BasePageModel
    {
        private IValuesProcessor _valuesProcessor;
        
        private SnapPrices _snapPrices;
        public SnapPrices SnapPrices
        {
            get => _snapPrices;
            set
            {
                if (Equals(_snapPrices, value)) return;
                _snapPrices = value;
                OnPropertyChanged(nameof(SnapPrices));
            }
        }
        public SpotPricesPageModel(
            IValuesProcessor valuesProcessor)
        {
            _valuesProcessor = valuesProcessor;
        }
        
        public FreshAwaitCommand OnBackButton => new FreshAwaitCommand(
            async (tcs) =>
            {
                await CoreMethods.PopPageModel(IsModal());
                tcs?.SetResult(true);
            },
            (tcs) => !IsBusy);
        
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            try
            {
                CheckInternet();
                var result = await _valuesProcessor.GetSnapPrices();
                // The cast needs Application.Current to be App; if it is not, the exception is
                // caught below and shown as an alert.
                SnapPrices = ((App)Application.Current).Mapper.Map<SnapPrices>(result);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
            }
        }
    }
}
