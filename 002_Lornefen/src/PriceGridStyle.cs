/*
 * Gives an SfDataGrid a borderless look with zero-width, transparent borders and a white header
 * whose text uses the color chosen in the constructor.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridStyle : DataGridStyle
    {
        /// <summary>
        /// Header text color, set only in the constructor and returned by GetHeaderForegroundColor.
        /// </summary>
        Color _fg_color;

        public override float GetBorderWidth()
        {
            // Zero width hides cell borders.
            return 0;
        }

        public override float GetHeaderBorderWidth()
        {
            return 0;
        }

        public override Color GetBorderColor()
        {
            return Color.Transparent;
        }

        public override Color GetHeaderBackgroundColor()
        { 
            return Color.White;
        }   

        public override Color GetHeaderForegroundColor()
        {
            return _fg_color;
        }

        public PriceGridStyle()
        {
            this._fg_color = Color.FromRgb(41, 28, 100);
        }
            
    }
}
