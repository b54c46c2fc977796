/*
 * Extends a Syncfusion chart numeric axis so it draws a dark axis line and shows its labels as
 * dollar amounts with k and M suffixes. Each time labels are created, the base labels are copied,
 * cleared and re-added at the same positions with reformatted text.
 */
using System;
using System.Drawing;
using System.Linq;
using Syncfusion.SfChart.XForms;

namespace Lornefen.Controls
{
    public class NumericalAxisExt : NumericalAxis
    {
        protected override void OnCreateLabels()
        {
            
            base.OnCreateLabels();
            // Copied first, because VisibleLabels is emptied below.
            var oldlabels = VisibleLabels.ToList();
            var axisLayout = new ChartLineStyle() { StrokeColor = Xamarin.Forms.Color.FromHex("#292D39") };
            AxisLineStyle = axisLayout;
            
            // You may update or clear the visible labels in previous labels or VisibleLabels.
            VisibleLabels.Clear();
            for (var i = 0; i < oldlabels.Count(); i++)
            {
                VisibleLabels.Add(new ChartAxisLabel(oldlabels[i].Position, "$" + FormatNumber(oldlabels[i].LabelContent)));
            }
        }
        private string FormatNumber(string strnum)
        {
            if (string.IsNullOrWhiteSpace(strnum))
                return "";
            else if (double.TryParse(strnum, out double num))
            {
                // Thresholds set the precision: 250000000 gives 250M, 2500000 gives 2.5M, 250000
                // gives 250k, 12500 gives 12.5k and 9500 gives 9,500.
                if (num >= 100000000)
                    return (num / 1000000).ToString("0.#M");
                if (num >= 1000000)
                    return (num / 1000000).ToString("0.##M");
                if (num >= 100000)
                    return (num / 1000).ToString("0.#k");
                if (num >= 10000)
                    return (num / 1000).ToString("0.##k");

                return num.ToString("#,0");
            }
            else
                return "";
        }
    }
}
