using Xamarin.Forms;

namespace Lornefen.Models
{
    /// <summary>
    /// One coin-date chip on the entry detail page: the entry it opens and its date; the shown
    /// entry's chip has the highlighted border.
    /// </summary>
    public class CoinDateItem
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public Color BorderColor { get; set; }
    }
}
