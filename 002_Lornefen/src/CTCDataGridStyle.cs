/*
 * Grid style for Syncfusion data grids that gives alternate rows a fixed light background and
 * draws both horizontal and vertical grid lines.
 */
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Lornefen
{
    public class CTCDataGridStyle : DataGridStyle
    {
        public override Color GetAlternatingRowBackgroundColor()
        {
            // Customize alternate row background color
            return Color.FromHex("#F6F7FB");
        }

        public override GridLinesVisibility GetGridLinesVisibility()
        {
            return GridLinesVisibility.Both;
        }
    }
}
