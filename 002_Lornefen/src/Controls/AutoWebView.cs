/*
 * A WebView carrying a GridRow integer whose changes raise property-change notifications.
 */
using Xamarin.Forms;

namespace Lornefen.Controls
{
    public class AutoWebView : WebView
    {
        public int GridRow
        {
            get => dez;
            set
            {
                // Equal assignments return early and raise no notification.
                if (dez == value)
                    return;

                dez = value;
                OnPropertyChanged(nameof(GridRow));
            }
        }

        int dez = 0;
    }
}
