/*
 * Works as a Grid that also carries a plain, non-bindable IsChecked flag.
 */
using Xamarin.Forms;

namespace Lornefen.Controls
{
    public class PriceDataGridRow : Grid
    {
        public bool IsChecked { get; set; }
    }
}
