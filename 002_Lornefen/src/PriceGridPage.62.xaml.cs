using System.Linq;
using DataAccess;
using DataAccess.Models;
using Lornefen.Converters;
using Lornefen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage(int PriceID)
        {
            InitializeComponent();

            // Price ID is the initial price opened.  Referred from as PriceID (Capital "ID") in this code.
            _initialPriceID = PriceID;
            _currentPriceID = _initialPriceID;
            // Discarded on purpose so the constructor returns at once; exceptions from the load
            // aren't observed here.
            _ = LoadScreenDataAsync();
        }

    }
}
