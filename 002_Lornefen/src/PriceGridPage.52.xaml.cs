/*
 * Page code that handles a "refreshdatagrid" message from PriceGridPageModel by reading the grid's
 * generated rows, plus a shared grid text colour and a font-size picker by device type.
 */
using System;
using DataAccess.Models;
using FreshMvvm;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<PriceGridPageModel>(this, "refreshdatagrid", (sender) =>
            {
                
                // Index 0 means at least one row must already be generated when the message
                // arrives.
                DataGridRow r = grid.GetRowGenerator().Items[0];

                double rowHeight = r.Height;

_          = grid.GetRowGenerator().GetRecordFromRowIndex(1);

            });

        }

        private static readonly Color GridTextColor = Color.FromRgb(41, 28, 100);

        private static double IdiomFontSize(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    // Idioms other than phone or tablet ignore both arguments and use Label's
                    // default font size.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }


    }
}
