/*
 * Shows a price grid page whose text cells open a detail popup for the tapped row, taking
 * category, series, line item and margin data from a LineItemParameter binding context. Grid taps
 * and tap gestures both go through DetailPageNavigation, which stores the selected row and calls
 * DetailPopupNavigation. Two shared flags on AppUtils.DataMangagerInstance, IsDataGridTapEnabled
 * and IsDetailPageOpen, gate the popup so only one opens at a time. Exceptions are reported to App
 * Center Analytics as events and not rethrown, and two buttons scroll the grid columns.
 */
using System;
using System.Collections.Generic;
using DataAccess.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            string methodName = "PriceGridPage";
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A failure in InitializeComponent is swallowed and logged, so the page is still
                // built, possibly without its XAML elements.
                Analytics.TrackEvent(methodName, new Dictionary<string, string>
                {
                    { "Method Name", methodName },
                    { "exception Message", ex.Message },
                    { "exception Source", ex.Source },
                    { "exception Stack Trace", ex.StackTrace },
                });
            }
        }


        private void GoToDetailPageHandler(object sender, EventArgs e)
        {
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DetailPageNavigation();
        }

        private void DetailPageNavigation()
        {
            string methodName = "DetailPageNavigation";
            try
            {
                // The cast throws if BindingContext is not a LineItemParameter; the catch below
                // then logs it and nothing opens.
                BindingContext = (LineItemParameter)BindingContext;

                if (PriceGrids.SelectedItem != null && AppUtils.DataMangagerInstance.IsDataGridTapEnabled == true)
                {
                    (BindingContext as LineItemParameter).SelectedPriceForSeries = PriceGrids.SelectedItem as PriceForSeries;

                    // DetailPopupNavigation reads SelectedItem, so it is cleared only after the call.
                    DetailPopupNavigation();
                    // DetailPopupNavigation is async void, so its checks and reads of SelectedItem
                    // run synchronously up to its first await before control returns to this line.
                    PriceGrids.SelectedItem = null;
                }
            }
            catch(Exception ex)
            {
                Analytics.TrackEvent(methodName, new Dictionary<string, string>
                {
                { "Method Name", methodName },
                { "exception Message", ex.Message },
                { "exception Source", ex.Source },
                { "exception Stack Trace", ex.StackTrace },
                });                
              }

        }

        private void ScrollLeftButton_Clicked(object sender, EventArgs e)
        {
            PriceGrids.ScrollInfo.NotificationSubscriptionMode = NotificationSubscriptionMode.StateChange;
            // With FreezeColumnCount 4 the grid scrolls to column 2; with a larger count, for
            // example 6, it scrolls to 6 - 2 = 4. Counts of 3 or less do nothing.
            if (FreezeColumnCount > 3 && FreezeColumnCount == 4)
            {
                PriceGrids.ScrollColumnToIndex(2, DataGridScrollToPosition.Start);
            }
            else if (FreezeColumnCount > 3)
            {
                PriceGrids.ScrollColumnToIndex(FreezeColumnCount - 2, DataGridScrollToPosition.Start);

            }
        }
        private void ScrollRightButton_Clicked(object sender, EventArgs e)
        {
            PriceGrids.ScrollInfo.NotificationSubscriptionMode = NotificationSubscriptionMode.StateChange;
            // The target index keeps some columns in view at the end: 20 columns gives 20 - 6 =
            // 14, while 10 columns gives 10 - 2 = 8.
            PriceGrids.ScrollColumnToIndex(PriceGrids.Columns.Count - (PriceGrids.Columns.Count > 16 ? 6 : 2), DataGridScrollToPosition.End);
        }
        private void DataGrid_GridTapped(object sender, DataGridTappedEventArgs e)
        {
            // Only plain text columns other than "Item" open details; taps where e.Column is null
            // are ignored.
            if (e.Column != null && e.Column.GridColumn.MappingName != "Item" && e.Column.GridColumn.GetType() == typeof(GridTextColumn))
            {
                DetailPageNavigation();
            }
        }

        private void Click_StarNumismaticTypes(object sender, EventArgs e)
        {
            AppUtils.PopupPageNavigation();
        }

        #region new methods for DetailPopup page
        private async void DetailPopupNavigation()
        {
            string methodName = "DetailPopupNavigation";
            try
            {
                if (BindingContext is LineItemParameter itemParams)
                {
                    // These flags block repeated taps while a popup is pending. In this file they
                    // are reset only in the catch block below.
                    if (PriceGrids.SelectedItem != null && AppUtils.DataMangagerInstance.IsDataGridTapEnabled == true && AppUtils.DataMangagerInstance.IsDetailPageOpen == false)
                    {
                        AppUtils.DataMangagerInstance.IsDataGridTapEnabled = false;
                        AppUtils.DataMangagerInstance.IsDetailPageOpen = true;
                        string category = itemParams.Category;
                        string CurrentSelectedCategory = itemParams.CurrentSelectedCategory;
                        int SeriesId = itemParams.SeriesID;
                        var CurrentLineItem = itemParams.CurrentLineItem;
                        (BindingContext as LineItemParameter).SelectedPriceForSeries = PriceGrids.SelectedItem as PriceForSeries;
                        PriceForSeries tappedItem = PriceGrids.SelectedItem as PriceForSeries;
                        // The first selected row goes to the popup as FirstTapItem, separately
                        // from the row just tapped.
                        PriceForSeries firstTappedItem = (BindingContext as LineItemParameter).FirstSelectedPriceForSeries;
                        Grade PriceMargin = itemParams.PriceMargins;

                        // Copies the categories into the shared data manager before the popup is
                        // shown.
                        AppUtils.DataMangagerInstance.CategoriesData = itemParams.CategoriesData;

                        // The selection is cleared before the first await, so the tapped row is
                        // already captured in tappedItem.
                        PriceGrids.SelectedItem = null;
                        await AppUtils.HidePreloader();
                        ((AppShell)AppUtils.AppShellInstance).DetailPagePopup.DetailPageType = DetailPageType.Info;
                        ((AppShell)AppUtils.AppShellInstance).DetailPagePopup.FirstTapItem = firstTappedItem;
                        await AppUtils.ShowPopup(((AppShell)AppUtils.AppShellInstance).DetailPagePopup);
                        // The popup is filled only if it became visible after ShowPopup. Otherwise
                        // the flags stay set as they were above.
                        if (((AppShell)AppUtils.AppShellInstance).DetailPagePopup.IsVisible == true)
                        {
                            await ((AppShell)AppUtils.AppShellInstance).DetailPagePopup.UpdateInfoInPopup(
                                  category,
                                  CurrentSelectedCategory,
                                  SeriesId,
                                  CurrentLineItem,
                                  tappedItem,
                                  PriceMargin
                                  );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores both flags and clears the popup type so a failed attempt does not block
                // later taps.
                AppUtils.DataMangagerInstance.IsDataGridTapEnabled = true;
                AppUtils.DataMangagerInstance.IsDetailPageOpen = false;
                ((AppShell)AppUtils.AppShellInstance).DetailPagePopup.DetailPageType = DetailPageType.None;
                Analytics.TrackEvent(methodName, new Dictionary<string, string>
                    {
                        { "Method Name", methodName },
                        { "exception Message", ex.Message },
                        { "exception Source", ex.Source },
                        { "exception Stack Trace", ex.StackTrace },
                    });                
            }
        }
        #endregion
    }
}
