using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Helper;
using DataAccess.Models;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Xamarin.Forms;
using DataAccess;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Syncfusion.XForms.PopupLayout;
using FreshMvvm;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        /// <summary>
        /// Must be assigned before Load, which attaches the tap handler to it.
        /// </summary>
        public SfDataGrid dataGrid;

        // note exceptions may need to change if multiple labels in column header
        //   right now we assume it's the last row of a 3 row column header
        //  If the number of rows changes we may need to update the logic
        //  that SendToFoot checks
        //
        HashSet<string> exceptions = new HashSet<string>(new string[] { "Set", "CAC", "CAC Symb"}); // columns to always output this to the foot of the page
        HashSet<string> formatted = new HashSet<string>(new string[] { "Mintage", "Pop Higher" }); // columns to show as whole numbers with commas

        //  isInit is a global that indicates we are initializing the page
        //  we use this to skip calling update the Ebay button since it calls out to 
        //  the backend.  We don't want that when we initialize.
        protected bool isInit = true;

        public PriceGridPage()
        {
            // Runs before InitializeComponent so the list view is initialised before the XAML
            // builds the page.
            SfListViewXForms.Init();
            InitializeComponent();
        }

        public async Task Load( )
        {
            // BindingContext must already be a SearchData before Load; otherwise data is null
            // here.
            SearchData data = this.BindingContext as SearchData; // this is the search data

            // testing the price grid page
            await this.AddColumns( data, false); // false says add the columns to open PriceGridPage
            await this.LoadData( data );
            this.UpdateEbayButton();

            // The tap handler is attached only after columns and data are loaded, so no tap can
            // reach Send2Foot before then.
            this.dataGrid.GridTouchUp += ( sender, e ) =>
            {
                this.Send2Foot( e.Column );
            };

            // Cleared only after the first UpdateEbayButton call, so that call still sees isInit
            // as true.
            isInit = false;
        }

        // Called when a new column is selected to get moved to the footer
        void Send2Foot( GridColumn column)
        {
            // never move first column to foot
            if( dataGrid.Columns.IndexOf(column) == 0 )
            {
                return;
            }

            SearchData data = this.BindingContext as SearchData;
            List<UIColumn> list = data.Columns;

            bool didMove = false;
            
            // freeze the headers so that we can move the Columns
            //
            this.dataGrid.FrozenColumnCount = 1;
            // A snapshot is walked, since the loop moves columns within dataGrid.Columns.
            foreach ( GridColumn c in dataGrid.Columns.ToList() )
            {
                // Model and grid columns are matched by ToString() against HeaderText. The first
                // match wins, and a header with no match is never moved.
                UIColumn fromList = list.Where( e => e.ToString() == c.HeaderText ).FirstOrDefault();
                if( c.IsFrozen )
                {
                    // two ways to get here -
                    //
                    //  1) The user keeps selecting new columns to move to the footer
                    //   and we need to put already frozen columns to the region between the end of the
                    //   mapped columns and the start of the frozen columns
                    //   frozen columns get moved to frozenIndex, which is the end of the mapped columns
                    //
                    //  2) The user selects a column that was already in the footer
                    //   to move it back to the main part of the grid
                    //   unfrozen columns get moved to unfrozenIndex, which is at the end of the frozen columns
                    //
                    if( fromList != null && fromList.Frozen == false )
                    {
                        // unfrozen scenario 2
                        // frozenIndex is the start of the unfrozen columns, which is the
                        // end of the frozen columns
                        int frozenIndex = data.Columns.FindIndex(e => e.Frozen == false);
                        
                        fromList.Frozen = true;
                        c.IsFrozen = true;
                        this.dataGrid.Columns.Move( dataGrid.Columns.IndexOf(c), frozenIndex);
                        didMove = true;
                    }
                } 
                else
                {
                    // not frozen at top of loop
                    // and 
                    // have the selected column
                    // note exceptions holds column names to always send to the bottom
                    //  (for example, always move the Set name to the foot)
                    if( fromList != null &&
                        ( c == column || exceptions.Contains( c.HeaderText) )
                    )
                    {
                        // seek to the position of the unfrozen column at the end of the
                        // frozen columns
                        // this had two stipulations -
                        //
                        // 1) don't move the Set name to the foot, as it's huge and hogs the whole
                        //      screen
                        //
                        // 2) Only go up to the last frozen column.  We don't want the Set name
                        //    messing up the order by being moved in front.
                        int i = data.Columns.Count - 1;
                        for(; i >= 0; --i)
                        {
                            if( data.Columns[i].Frozen == true &&
                                data.Columns[i].ToString() != "Set"
                            )
                            {
                                break;
                            }
                        }
                        int unfrozenIndex = i + 1;

                        fromList.Frozen = false;
                        c.IsFrozen = false;
                        // Only the Frozen flag changes in data.Columns and its order is never
                        // moved here, yet indexes taken from it are applied to dataGrid.Columns.
                        // Both lists must start in the same order for these positions to line up.
                        this.dataGrid.Columns.Move( dataGrid.Columns.IndexOf(c), unfrozenIndex);
                        didMove = true;
                    }
                }
            }

            // Refresh runs only when something moved, so taps that match nothing cause no redraw.
            if( didMove )
            {
                this.RefreshGrid();
            }
        }


        // return a DataTemplate for the given price for grading
        protected DataTemplate SeriesDataFormat()
        {
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                BoxView view = new BoxView();
                view.HeightRequest = 12;
                // The colour comes from the row's Name through SeriesToColorConverter.
                view.SetBinding(BoxView.ColorProperty, new Binding("Name", stringFormat: "{0}", converter: new SeriesToColorConverter()));

                return view;
            });

            return dataTemplate;
        }


    }
}
