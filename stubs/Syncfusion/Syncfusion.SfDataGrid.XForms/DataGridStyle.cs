// Stand-in for Syncfusion.SfDataGrid.XForms.DataGridStyle: the colours and lines a grid realises its rows with; apps override the Get* methods.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public enum GridLinesVisibility { None, Horizontal, Vertical, Both }

    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() => Color.FromHex("#F5F5F5");
        public virtual Color GetHeaderForegroundColor() => Color.Black;
        public virtual Color GetRecordBackgroundColor() => Color.White;

        /// <summary>The background of every second record row.</summary>
        public virtual Color GetAlternatingRowBackgroundColor() => GetRecordBackgroundColor();
        public virtual Color GetBorderColor() => Color.FromHex("#E0E0E0");
        public virtual float GetBorderWidth() => 1;
        public virtual float GetHeaderBorderWidth() => 1;
        public virtual GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.Horizontal;
    }
}
