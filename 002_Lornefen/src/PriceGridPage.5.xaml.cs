/*
 * Code-behind for a XAML content page showing a price grid. It holds a lazily created scroll
 * synchroniser, collapse-animation settings, data-grid toggle flags, and four header opacity
 * values stored in device preferences rather than in fields.
 */
using DataAccess.Models;
using FreshMvvm;
using Syncfusion.SfDataGrid.XForms;
using System;
using Syncfusion.SfDataGrid.XForms;

using Syncfusion.SfListView.XForms;

using Syncfusion.SfListView.XForms.Control;
using Syncfusion.DataSource;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Drawing;
using Sharpnado.Presentation.Forms.RenderedViews;
using Color = Xamarin.Forms.Color;
using Page = Xamarin.Forms.Page;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using Microsoft.AppCenter.Analytics;
using Sharpnado.Presentation.Forms;
using Syncfusion.Pdf.Graphics;
using Enum = System.Enum;
using System.Reflection;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        #region Fields and Properties
        private PriceGridPageModel vm = null;

        SynchedScroller _synchedScroller = null;

        /// <summary>
        /// The scroller is created on first read and given this page, and later reads return that
        /// same instance.
        /// </summary>
        protected SynchedScroller SynchedScroller =>
                        _synchedScroller ?? (_synchedScroller = new SynchedScroller(this));

        /// <summary>
        /// Read once when the page is constructed, with 350 passed to the settings lookup as the
        /// fallback value.
        /// </summary>
        private  int _priceGridCollapseAnimationDuration = Settings.GetProperty<int>(Settings.PriceGridCollapseAnimationDuration, 350);
        private int _animationOffset;

        /// <summary>
        /// The toggle starts off, and toggling starts enabled.
        /// </summary>
        private bool _isDataGridButtonToggled = false;
        private bool _isDataGridButtonToggleEnabled = true;

        #endregion

        public BoundProperty CompanyType { get; set; }
        /// <summary>
        /// Each opacity is stored under its property name in Preferences, so it outlives the page.
        /// It reads 0.0, fully transparent, until a value is set.
        /// </summary>
        public double HeaderRow1Opacity { get => Preferences.Get(nameof(HeaderRow1Opacity), 0.0d); set => Preferences.Set(nameof(HeaderRow1Opacity), value); }
        public double SubHeaderRow1Opacity { get => Preferences.Get(nameof(SubHeaderRow1Opacity), 0.0d); set => Preferences.Set(nameof(SubHeaderRow1Opacity), value); }
        public double HeaderRow2Opacity { get => Preferences.Get(nameof(HeaderRow2Opacity), 0.0d); set => Preferences.Set(nameof(HeaderRow2Opacity), value); }
        public double SubHeaderRow2Opacity { get => Preferences.Get(nameof(SubHeaderRow2Opacity), 0.0d); set => Preferences.Set(nameof(SubHeaderRow2Opacity), value); }
        
        public PriceGridPage()
        {
            // Field initializers have already run, so the settings values exist before the XAML
            // tree is built.
            InitializeComponent();
        }
    }

}
