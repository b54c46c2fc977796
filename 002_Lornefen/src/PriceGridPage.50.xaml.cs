/*
 * Handles drop-down edits in a price grid whose records are PriceForSeries rows. When a cell's
 * drop-down selection changes, the chosen item's ID selects one PriceList entry of the edited
 * record. That entry's eleven values are copied into eleven fixed GradeItems positions. The
 * record's Ratio is then recomputed, and the icons at those positions are cleared. The constructor
 * enables multiple row selection on the grid.
 */
using AutoMapper;
using DataAccess.Models;
using Lottie.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Data.Extensions;
using Syncfusion.Data;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

        public PriceGridPage()
        {
            InitializeComponent();
            // The grid exists only after InitializeComponent has built the XAML tree, so this has
            // to come after it.
            sfGrid.SelectionMode = GridSelectionMode.Multiple;
        }


        private void sfGrid_CurrentCellDropDownSelectionChanged(object sender, CurrentCellDropDownSelectionChangedEventArgs e)
        {
            var selectedIndex = ((DataAccess.Models.DropDownListItem)(e.NewValue)).ID;
            // The event gives a grid row index, which counts header rows, so it is resolved to a
            // record row index before the record is looked up.
            var currentRowIndex = sfGrid.ResolveToRowIndex(e.RowColumnIndex.RowIndex);

            var currentItem = (PriceForSeries)this.sfGrid.GetRecordAtRowIndex(currentRowIndex);
            // IDs are treated as 1-based: ID 3 reads PriceList[2], whose Value[0] through
            // Value[10] fill GradeItems 0, 10, 18 … 48 in order.
            currentItem.GradeItems[0].Value = currentItem.PriceList[selectedIndex - 1].Value[0];
            currentItem.GradeItems[10].Value = currentItem.PriceList[selectedIndex - 1].Value[1];
            currentItem.GradeItems[18].Value = currentItem.PriceList[selectedIndex - 1].Value[2];
            currentItem.GradeItems[23].Value = currentItem.PriceList[selectedIndex - 1].Value[3];
            currentItem.GradeItems[28].Value = currentItem.PriceList[selectedIndex - 1].Value[4];
            currentItem.GradeItems[32].Value = currentItem.PriceList[selectedIndex - 1].Value[5];
            currentItem.GradeItems[37].Value = currentItem.PriceList[selectedIndex - 1].Value[6];
            currentItem.GradeItems[42].Value = currentItem.PriceList[selectedIndex - 1].Value[7];
            currentItem.GradeItems[45].Value = currentItem.PriceList[selectedIndex - 1].Value[8];
            currentItem.GradeItems[47].Value = currentItem.PriceList[selectedIndex - 1].Value[9];
            currentItem.GradeItems[48].Value = currentItem.PriceList[selectedIndex - 1].Value[10];

            // For "upgrade" the ratio compares the previous entry's last value with the selected
            // one's, e.g. ID 3 gives PriceList[1].Value[10] / PriceList[2].Value[10]; otherwise it
            // is GradeItems[48] / GradeItems[47].
            if (currentItem.M67_Icon == "upgrade")
                currentItem.Ratio = Convert.ToDouble(currentItem.PriceList[selectedIndex - 2].Value[10]) / Convert.ToDouble(currentItem.PriceList[selectedIndex - 1].Value[10]);
            else
                currentItem.Ratio = Convert.ToDouble(currentItem.GradeItems[48].Value) / Convert.ToDouble(currentItem.GradeItems[47].Value);

            // Clears the icons on the same eleven positions that were just overwritten.
            currentItem.GradeItems[0].Icon = "";
            currentItem.GradeItems[10].Icon = "";
            currentItem.GradeItems[18].Icon = "";
            currentItem.GradeItems[23].Icon = "";
            currentItem.GradeItems[28].Icon = "";
            currentItem.GradeItems[32].Icon = "";
            currentItem.GradeItems[37].Icon = "";
            currentItem.GradeItems[42].Icon = "";
            currentItem.GradeItems[45].Icon = "";
            currentItem.GradeItems[47].Icon = "";
            currentItem.GradeItems[48].Icon = "";
            currentItem.M63_Index = 1;
        }

    }
}
