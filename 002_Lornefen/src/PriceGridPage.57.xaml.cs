/*
 * Shows a price table for one coin series on a Syncfusion data grid. The series comes from a grade
 * label passed to the constructor or from the service name selected in the picker, and a switch
 * maps either one to a Build* method. Each series builder runs SetPossibleSortOrder, which builds
 * the columns once and records a sort order in PriceDataModel. It then fetches rows with
 * GetPriceData, puts a disabled title label across the grid's top cell, binds the rows to
 * collectionView and finishes with SortColumns. A series with too few rows falls back to the
 * standard table, and that one falls back to the empty grid. State is shared through
 * PriceDataModel members (current, previous and next service names, sortOrder, gradeNumberMapping)
 * and through the currentGrade field, which holds off picker-driven rebuilds while a constructor
 * build runs.
 */
using DataAccess.Models;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Plugin.StoreReview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Data;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
       
        /// <summary>
        /// The grade passed to this page instance, held only while its constructor builds the grid.
        /// While it holds a value, ComboBoxIndexChanged skips the rebuild switch.
        /// </summary>
        string currentGrade;
        /// <summary>
        /// Builds no grid and leaves currentGrade unset, so the first change that reaches
        /// ComboBoxIndexChanged goes straight to its rebuild switch.
        /// </summary>
        public PriceGridPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the table for one grade label such as "Pitch". These labels differ from the
        /// picker's service names ("PCGS Pitch"). SetPreviousAndNextGradingService joins the two
        /// forms by prefixing "PCGS " while currentGrade is set.
        /// </summary>
        public PriceGridPage(string gradeType)
        {
            // Loads the page's XAML. The builders below work on page elements, so this has to come
            // first.
            InitializeComponent();

             // Runs once for this page instance, before any grid is built.
             AdHelper.DisplayInterstitialAd();


            // A null label goes straight to the standard table with currentGrade still null, so
            // ComboBoxIndexChanged is free to rebuild if the picker raises its change event during
            // this build.
            if(gradeType == null)
            {
                BuildStandardGrid();
            }
            else
            {
                // Set before the switch. If BuildColumns' assignment of the picker's SelectedItem
                // raises the index-changed event mid-build, ComboBoxIndexChanged then skips its
                // own rebuild, and the neighbour lookup derives the service name from this label.
                currentGrade = gradeType;

                // Exact, case-sensitive match on the label. Anything not listed here, including an
                // empty string, reaches the default branch and gets the standard table.
                switch (gradeType)
                {
                    case "Pitch":
                        BuildPitchGrid();
                        break;
                    case "Bob":
                        BuildBobGrid();
                        break;
                    case "BU Roll":
                        BuildBURollGrid();
                        break;
                    case "BU Bag":
                        BuildBUBagGrid();
                        break;
                    case "+ Rolls":
                        BuildPlusRollGrid();
                        break;
                    case "1/2 Rolls":
                        BuildHalfRollGrid();
                        break;
                    case "PL Rolls":
                        BuildPLrollGrid();
                        break;
                    case "Prf Rolls":
                        BuildPrfRollGrid();
                        break;
                    case "PF Rolls":
                        BuildPFrollGrid();
                        break;
                    case "Roll A":
                        BuildRollA();
                        break;
                    case "Roll B":
                        BuildRollB();
                        break;
                    case "Roll C":
                        BuildRollC();
                        break;
                    case "Roll D":
                        BuildRollD();
                        break;
                    case "Roll E":
                        BuildRollE();
                        break;
                    case "Bu Cash Box":
                        BuildBUCashBox();
                        break;
                    case "+ Cash Box":
                        BuildPlusCashBox();
                        break;
                    case "PL Cash Box":
                        BuildPLCashBox();
                        break;
                    case "Prf Cash Box":
                        BuildPrfCashBox();
                        break;
                    case "PF Cash Box":
                        BuildPFCashBox();
                        break;
                    // The bag cases are not in numeric order. Order has no effect in a switch, and
                    // each label selects exactly one builder.
                    case "Bag Of 750":
                        BuildBag750();
                        break;
                    case "Bag Of 900":
                        BuildBag900();
                        break;
                    case "Bag Of 1,000":
                        BuildBag1000();
                        break;
                    case "Bag Of 2,000":
                        BuildBag2000();
                        break;
                    case "Bag Of 1,200":
                        BuildBag1200();
                        break;
                    case "Bag Of 1,500":
                        BuildBag1500();
                        break;
                    case "Bag Of 1,800":
                        BuildBag1800();
                        break;
                    case "Bag Of 2,500":
                        BuildBag2500();
                        break;
                    case "Bag Of 3,000":
                        BuildBag3000();
                        break;
                    case "Bag Of 5,000":
                        BuildBag5000();
                        break;


                    // An unrecognised label produces the standard table rather than an error.
                    default:
                        BuildStandardGrid();
                        break;


                }
                // The grade has served this build; later picker choices rebuild the grid.
                currentGrade = null;
            }


        }




        /// <summary>
        /// Ignores sender and args and passes control to ComboBoxIndexChanged, so the same reaction
        /// can be run by calling that method directly.
        /// </summary>
        private void onIndexChangedForCombo(object sender, EventArgs args)
        {
            ComboBoxIndexChanged();
        }

        /// <summary>
        /// Reacts to a series choice in three steps. It prepares sort metadata if the grid has no
        /// sort list yet, refreshes the previous and next neighbours of the current service name,
        /// and then rebuilds the grid for that name unless a constructor build is in progress.
        /// </summary>
        void ComboBoxIndexChanged()
        {
            // An empty sort list on PriceGrid triggers SetPossibleSortOrder, so columns exist and
            // sortOrder is filled before a builder reads them.
            if (PriceGrid.SortColumnDescriptions.Count == 0)
            {
                SetPossibleSortOrder();
            }

            // Runs before the switch, so the neighbour names in PriceDataModel already match the
            // selected service when the builder runs.
            SetPreviousAndNextGradingService();


         

            // A rebuild happens only when no constructor is building for a passed-in grade and a
            // service name is selected. The name is matched exactly, and unmatched names get the
            // standard grid.
            if (string.IsNullOrEmpty(currentGrade) && !string.IsNullOrEmpty(PriceDataModel.currentGradingServiceName) )
            {
                switch (PriceDataModel.currentGradingServiceName)
                {
                    // Picker names carry a "PCGS " prefix and in several cases other wording than
                    // the constructor labels. For example, "PCGS Bust Old Holder" here and "Bob"
                    // in the constructor both reach BuildBobGrid.
                    case "PCGS Pitch":
                        BuildPitchGrid();
                        break;
                    case "PCGS Bust Old Holder":
                        BuildBobGrid();
                        break;
                    case "PCGS BU Bust Roll":
                        BuildBURollGrid();
                        break;
                    case "PCGS BU Bust Bag":
                        BuildBUBagGrid();
                        break;
                    case "PCGS + Bust Roll":
                        BuildPlusRollGrid();
                        break;
                    case "PCGS 1/2 Bust Roll":
                        BuildHalfRollGrid();
                        break;
                    case "PCGS PL Bust Roll":
                        BuildPLrollGrid();
                        break;
                    case "PCGS Prf Bust Roll":
                        BuildPrfRollGrid();
                        break;
                    case "PCGS PF Bust Roll":
                        BuildPFrollGrid();
                        break;
                    case "PCGS Roll A":
                        BuildRollA();
                        break;
                    case "PCGS Roll B":
                        BuildRollB();
                        break;
                    case "PCGS Roll C":
                        BuildRollC();
                        break;
                    case "PCGS Roll D":
                        BuildRollD();
                        break;
                    case "PCGS Roll E":
                        BuildRollE();
                        break;
                    case "PCGS BU Cash Box":
                        BuildBUCashBox();
                        break;
                    case "PCGS + Cash Box":
                        BuildPlusCashBox();
                        break;
                    case "PCGS PL Cash Box":
                        BuildPLCashBox();
                        break;
                    case "PCGS Prf Cash Box":
                        BuildPrfCashBox();
                        break;
                    case "PCGS Final Cash Box":
                        BuildPFCashBox();
                        break;
                    case "PCGS Bag Of 750":
                        BuildBag750();
                        break;
                    case "PCGS Bag Of 900":
                        BuildBag900();
                        break;
                    case "PCGS Bag Of 1,000":
                        BuildBag1000();
                        break;
                    case "PCGS Bag Of 2,000":
                        BuildBag2000();
                        break;
                    case "PCGS Bag Of 1,200":
                        BuildBag1200();
                        break;
                    case "PCGS Bag Of 1,500":
                        BuildBag1500();
                        break;
                    case "PCGS Bag Of 1,800":
                        BuildBag1800();
                        break;
                    case "PCGS Bag Of 2,500":
                        BuildBag2500();
                        break;
                    case "PCGS Bag Of 3,000":
                        BuildBag3000();
                        break;
                    case "PCGS Bag Of 5,000":
                        BuildBag5000();
                        break;

                    // Any other non-empty name, including one in ComboNames that has no case here,
                    // shows the standard table.
                    default:
                        BuildStandardGrid();
                        break;

                }
            }
        }


        /// <summary>
        /// Finds where the current service name sits in ComboNames and stores the names at the keys
        /// just before and after it as previous and next, writing each neighbour it finds to
        /// Preferences. Keys are looked up as 0 to Count-1, so lookups only line up when ComboNames
        /// is keyed by consecutive integers from 0.
        /// </summary>
        void SetPreviousAndNextGradingService()
        {
            // During a constructor build the label becomes a service name, for example "Roll A"
            // becomes "PCGS Roll A", the form the picker switch matches.
            if (!string.IsNullOrEmpty(currentGrade))
            {
                // Plain concatenation. An empty label cannot reach here, since the surrounding
                // check needs a non-empty currentGrade.
                var currentCombo = "PCGS " + currentGrade;

            
                PriceDataModel.currentGradingServiceName = currentCombo;
             
            }

            // Index stays 0 when no entry matches, so an unknown name gets the neighbours of key
            // 0: no previous, because key -1 is absent, and key 1 as next.
            var index = 0;
            // ElementAt(0) throws on an empty collection, so ComboNames must hold at least one
            // entry before this runs. The value fetched here only gates the search, and
            // TryGetValue overwrites it.
            var search = PriceDataModel.ComboNames.ElementAt(index).Value;

            if (search != null)
            {


                // Linear scan over keys 0 to Count-1, where the first key whose value equals the
                // current name wins. Example: {0:"PCGS Pitch", 1:"PCGS Roll A", 2:"PCGS Roll B"}
                // with current "PCGS Roll A" gives index 1.
                for (var i = 0; i < PriceDataModel.ComboNames.Count; i++)
                    if (PriceDataModel.ComboNames.TryGetValue(i, out search))
                    {
                        if (search == PriceDataModel.currentGradingServiceName)
                        {
                            index = i;
                            break;
                        }
                    }



                // Cleared first, so a name with no earlier neighbour ends with an empty previous
                // name in memory. Preferences is only written when a neighbour is found, so its
                // stored value stays whatever was last written.
                PriceDataModel.previousGradingServiceName = "";

                // In the example, index 1 looks up key 0 and finds "PCGS Pitch". With index 0, key
                // -1 does not exist and nothing is stored.
                if (PriceDataModel.ComboNames.TryGetValue(index - 1, out string previous))
                {
                    // Skips a neighbour with the same text as the current name, so a repeated name
                    // in ComboNames is not stored as its own neighbour.
                    if (previous != PriceDataModel.currentGradingServiceName)
                    {
                        PriceDataModel.previousGradingServiceName = previous;

                        // The preference key matches the field name, so the neighbour can be read
                        // back by that key later.
                        Preferences.Set("previousGradingServiceName", PriceDataModel.previousGradingServiceName);
                      

                    }
                }

                // Reset the same way as the previous name before index + 1 is looked at.
                PriceDataModel.nextGradingServiceName = "";


                // For the last key, index + 1 equals Count and is absent, so next stays empty. In
                // the example, index 1 gives "PCGS Roll B".
                if (PriceDataModel.ComboNames.TryGetValue(index + 1, out string next))
                    {
                        if (next != PriceDataModel.currentGradingServiceName)
                        {
                            PriceDataModel.nextGradingServiceName = next;

                            Preferences.Set("nextGradingServiceName", PriceDataModel.nextGradingServiceName);
                            

                        }
                    }
            }
        }


        /// <summary>
        /// Returns the header text shown for a grade column. When the grade has a nickname, it is
        /// added as a second line, for example "MS65" becomes "MS65\n(Gem)". OnSortClick
        /// splits on '\n' to get the bare grade back.
        /// </summary>
        String GetGradeName(String headerText)
        {
            String result = headerText;

            // Takes the first row of receiveListData whose GradeName equals the header exactly.
            // This local shadows the currentGrade field and leaves the field untouched.
            var currentGrade = receiveListData.Where(w => w.GradeName == headerText).FirstOrDefault();

            // No matching row, or a row with an empty nickname, returns the header unchanged, for
            // example "MS63" stays "MS63".
            if(currentGrade != null && !string.IsNullOrEmpty(currentGrade.GradeNickName))
            {
                result= headerText + "\n(" + currentGrade.GradeNickName + ")";
            }




            return result;
        }


        /// <summary>
        /// Prepares sorting. It builds the grid columns (only the first call adds any), then walks
        /// PriceGrid's columns and appends to PriceDataModel.sortOrder the MappingName of each
        /// column whose first header word counts as a recognised grade. It also ranks that grade
        /// text in gradeNumberMapping. Every builder calls this first, and each call appends again.
        /// </summary>
        void SetPossibleSortOrder()
        {
            PriceGrid.AllowSorting = true;

            _fullData = receiveListData;

            // BuildColumns returns early once the grid holds 128 columns, so only the first call
            // made while the grid has fewer adds columns.
            BuildColumns(_fullData);


            // Each series row supplies an ID and a comma-separated ListOfKeys used to recognise
            // grade headers below.
            var seriesList = GetSeriesTables();

            var keyDictionary = new Dictionary<int, List<string>>();


            // Keeps the first series per ID, and a later row with the same ID is ignored rather
            // than merged. Entries are not trimmed: "MS63,MS64" gives ["MS63","MS64"], but "MS63,
            // MS64" keeps a leading space on the second entry.
            foreach (var series in seriesList)
            {
                if (!keyDictionary.ContainsKey(series.ID))
                {
                    var list = series.ListOfKeys.Split(',').ToList();

                    keyDictionary.Add(series.ID, list);
                }
            }

            var columns = PriceGrid.Columns.ToList();


            // Counter shared across all columns: the n-th matching column gets rank n, so ranks
            // follow column order, not key-list order.
            var gradeNumber = 0.0;

            foreach (var column in columns)
            {
                // Only the text before the first space counts, and a header without spaces is
                // taken whole. A header built by GetGradeName keeps its "\n(nickname)" part in
                // split[0] unless the nickname itself contains a space.
                var split = column.HeaderText?.Split(' ');

                // Each column is tested against the key lists in dictionary order and stops at the
                // first list that matches, so one call appends a column to sortOrder at most once.
                foreach (var key in keyDictionary)
                {
                    var inList = false;


                    // Headers containing 63, 64 or 65 match without reading any key list, for
                    // example "MS64" or "MS65\n(Gem)". This test sits inside the key loop, so with
                    // no series loaded no column is recorded at all.
                    if (split[0].Contains("65") || split[0].Contains("64") || split[0].Contains("65") || split[0].Contains("63"))
                    {
                        inList = true;
                    }
                    else
                    {
                        // Substring test where the entry contains the header: header "MS6" matches
                        // entry "MS63". A blank header (the columns from key 56 up) matches any
                        // entry, because every string contains the empty string.
                        foreach (var entry in key.Value)
                        {
                            if (entry.Contains(split[0]))
                            {
                                inList = true;
                                break;
                            }
                        }
                    }



                    if (inList)
                    {

                        gradeNumber += 1;

                        // The first rank recorded for a grade text is kept, and later columns or
                        // calls with the same text do not overwrite it. Example: the first
                        // matching columns "MS63" and "MS64" get 1 and 2.
                        if(PriceDataModel.gradeNumberMapping.ContainsKey(split[0]) == false)
                        {
                            PriceDataModel.gradeNumberMapping.Add(split[0],gradeNumber);
                        }

                        // sortOrder only grows here, so repeated calls leave the same MappingName
                        // in it several times. SortColumns uses IndexOf, which returns the first
                        // occurrence, so the position from the first call decides the order.
                        PriceDataModel.sortOrder.Add(column.MappingName);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds grid.SortColumnDescriptions from PriceDataModel.sortOrder, all ascending:
        /// Column2 first, then every recorded column by its recorded position. It then resets the
        /// sizer's cached widths.
        /// </summary>
        void SortColumns(string mad)
        {
            var columns = PriceGrid.Columns.ToList();

            List<Tuple<int, string>> columnAndKeys = new List<Tuple<int, string>>();


            foreach (var column in columns)
            {
                // SetPossibleSortOrder records mapping names in sortOrder, so only columns whose
                // MappingName appears there take part.
                if (PriceDataModel.sortOrder.Contains(column.MappingName))
                {
                    var target = column.MappingName;

                    // Position in sortOrder becomes the sort key. Example: sortOrder
                    // ["Column2","Column7","Column5"] yields pairs (0,Column2), (1,Column7),
                    // (2,Column5).
                    var order = PriceDataModel.sortOrder.IndexOf(target);

                    columnAndKeys.Add(Tuple.Create(order, column.MappingName));


                }
            }

            // Orders the pairs by recorded position, so the grid's own column order has no effect.
            // Positions are distinct because IndexOf maps each name to a single index.
            columnAndKeys.Sort((t1, t2) => t1.Item1.CompareTo(t2.Item1));

            var sortColumn = columnAndKeys.Select(w => w.Item2).ToList();


            // Clearing first means each call replaces the grid's sort descriptions instead of
            // adding to them.
            grid.SortColumnDescriptions.Clear();

            foreach (var col in sortColumn)
            {
                // Column2 is the key-2 column from BuildColumns, the one with the nickname header
                // and image template. It is added first so it is the primary sort key wherever it
                // sits in sortOrder.
                if (col == "Column2")
                {
                    grid.SortColumnDescriptions.Add(new SortColumnDescription
                    {
                        ColumnName = col,
                        SortDirection = ListSortDirection.Ascending
                    });
                }
            }

            // Each recorded column follows in sortOrder position as a further ascending key.
            foreach (var col in sortColumn)
            {
                grid.SortColumnDescriptions.Add(new SortColumnDescription
                {
                    ColumnName = col,
                    SortDirection = ListSortDirection.Ascending
                });


            }


            // Drops the sizer's computed widths so ColumnSizer.Auto measures again against the
            // newly sorted rows.
            PriceGrid.GridColumnSizer.ResetPreviewAutoComputedWidth();
            PriceGrid.GridColumnSizer.ResetAutoCalculationforAllColumns();
            PriceGrid.GridColumnSizer.ResetCache();

           
        }

        /// <summary>
        /// Shows the 1,000-coin bag table using the common builder sequence: sort setup, fetch,
        /// title label, bind, sort. Bag builders up to 2,500 fall back only on an empty result, so
        /// a single row is still shown.
        /// </summary>
        void BuildBag1000()
        {
            SetPossibleSortOrder();

            // Rows for this series come from GetPriceData with its names list from PriceDataModel
            // and the matching update category.
            var actual = GetPriceData(PriceDataModel.Bag1000Names, PCGSUpdateCategories.Bag1000);

            // Disabled so it serves as a title rather than a control. The "\n" puts "Current
            // Prices" on a second line.
            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 1,000\nCurrent Prices",
                IsEnabled = false
            };



            // Fill with Expands lets the label stretch across the whole span set below.
            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            // Placed at row 0, column 0 and spanned over 128 columns, the same count BuildColumns
            // treats as a complete grid. This adds a new label on each call without removing
            // earlier ones from the cell.
            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            // An empty result falls back to the standard table, which can fall back again to the
            // empty grid. Each of those also runs sort setup and SortColumns.
            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                // A new ObservableCollection replaces whatever collectionView showed before.
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }




            // The argument is read before SortColumns clears the list. Indexing [0] throws on an
            // empty list, so at least one sort description must already be on the grid when this
            // runs.
            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Same sequence for 2,000-coin bags. Only an empty result triggers the standard fallback.
        /// </summary>
        void BuildBag2000()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag2000Names, PCGSUpdateCategories.Bag2000);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 2,000\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);



            // Zero rows falls back, and one row or more is bound.
            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }
        /// <summary>
        /// Same sequence for 750-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag750()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag750Names, PCGSUpdateCategories.Bag750);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 750\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);



            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);


            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Same sequence for 900-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag900()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag900Names, PCGSUpdateCategories.Bag900);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 900\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);



            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Same sequence for 1,200-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag1200()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag1200Names, PCGSUpdateCategories.Bag1200);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 1,200\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);



            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Same sequence for 1,500-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag1500()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag1500Names, PCGSUpdateCategories.Bag1500);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 1,500\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Same sequence for 1,800-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag1800()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag1800Names, PCGSUpdateCategories.Bag1800);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 1,800\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Same sequence for 2,500-coin bags, with the empty-only fallback.
        /// </summary>
        void BuildBag2500()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag2500Names, PCGSUpdateCategories.Bag2500);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 2,500\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            if (actual.Count() == 0)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Same sequence for 3,000-coin bags, but this size needs at least two rows.
        /// </summary>
        void BuildBag3000()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag3000Names, PCGSUpdateCategories.Bag3000);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 3,000\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            // One row sends the build to BuildStandardGrid, and two rows are bound, unlike the
            // smaller bag sizes, which bind a single row.
            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Same sequence for 5,000-coin bags, also needing at least two rows before binding.
        /// </summary>
        void BuildBag5000()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.Bag5000Names, PCGSUpdateCategories.Bag5000);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Bag Of 5,000\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);

        }

        /// <summary>
        /// Shows the pitch series table with the common sequence. Like the roll and cash box
        /// builders, it needs at least two rows.
        /// </summary>
        void BuildPitchGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PitchNames, PCGSUpdateCategories.Pitch);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Proof Minus -SILVER PITCH CENT SERIES-\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            // Zero or one row falls back to the standard table, and two or more are bound.
            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }



            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Shows the series the picker calls "PCGS Bust Old Holder" and the constructor calls
        /// "Bob". It needs at least two rows.
        /// </summary>
        void BuildBobGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.BobNames, PCGSUpdateCategories.Bob);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Proof Minus -SILVER BOB CENT SERIES-\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

         

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the BU roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildBURollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.BURollNames, PCGSUpdateCategories.BURoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "BU -ROLL SERIES-\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

          

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Shows the BU bag series, falling back to the standard table below two rows.
        /// </summary>
        void BuildBUBagGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.BUBagNames, PCGSUpdateCategories.BUBag);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "BU -BAG SERIES-\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Shows the "+" roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPlusRollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PlusRollNames, PCGSUpdateCategories.PlusRoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Mint -+ ROLL SERIES-\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }

         

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the half roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildHalfRollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.HalfRollNames, PCGSUpdateCategories.HalfRoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Mint - 1/2 ROLL SERIES-\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Shows the PL roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPLrollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PLRollNames, PCGSUpdateCategories.PLRoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PL ROLL SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);

        }


        /// <summary>
        /// Shows the Prf roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPrfRollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PRFRollNames, PCGSUpdateCategories.PRFRoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PRoF ROLL SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the PF roll series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPFrollGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PFRollNames, PCGSUpdateCategories.PFRoll);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PF ROLL SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


          

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }




        /// <summary>
        /// Shows roll series A, falling back to the standard table below two rows. Builders B to E
        /// differ only in names list, category and title.
        /// </summary>
        void BuildRollA()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.RollANames, PCGSUpdateCategories.RollA);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT ROLL - A SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }





        /// <summary>
        /// Roll series B, with the same two-row threshold.
        /// </summary>
        void BuildRollB()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.RollBNames, PCGSUpdateCategories.RollB);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT ROLL - B SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


          

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Roll series C, with the same two-row threshold.
        /// </summary>
        void BuildRollC()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.RollCNames, PCGSUpdateCategories.RollC);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT ROLL - C SERIES\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


          

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Roll series D, with the same two-row threshold.
        /// </summary>
        void BuildRollD()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.RollDNames, PCGSUpdateCategories.RollD);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT ROLL - D SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


        

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }


        /// <summary>
        /// Roll series E, with the same two-row threshold.
        /// </summary>
        void BuildRollE()
        {
            SetPossibleSortOrder();


            var actual = GetPriceData(PriceDataModel.RollENames, PCGSUpdateCategories.RollE);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT ROLL - E SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


          

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the BU cash box series, falling back to the standard table below two rows.
        /// </summary>
        void BuildBUCashBox()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.BUCashBoxNames, PCGSUpdateCategories.BUCash);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "MINT  -CASH BOX-  SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Shows the "+" cash box series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPlusCashBox()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.PlusCashNames, PCGSUpdateCategories.PlusCash);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Mint - +CASH BOX- SERIES\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }




           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Shows the PL cash box series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPLCashBox()
        {
            SetPossibleSortOrder();


            var actual = GetPriceData(PriceDataModel.PLCashNames, PCGSUpdateCategories.PLCash);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PL CASH BOX SERIES\nCurrent Prices",
                IsEnabled = false
            };


            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the Prf cash box series, falling back to the standard table below two rows.
        /// </summary>
        void BuildPrfCashBox()
        {
            SetPossibleSortOrder();


            var actual = GetPriceData(PriceDataModel.PRFCashNames, PCGSUpdateCategories.PRFCash);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PRF CASH BOX SERIES\nCurrent Prices",
                IsEnabled = false
            };

            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Shows the PF cash box series, reached from the picker name "PCGS Final Cash Box" or the
        /// label "PF Cash Box". It falls back below two rows.
        /// </summary>
        void BuildPFCashBox()
        {
            SetPossibleSortOrder();
            var actual = GetPriceData(PriceDataModel.PFCashNames, PCGSUpdateCategories.PFCash);

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "PROOF - PF CASH BOX SERIES\nCurrent Prices",
                IsEnabled = false
            };



            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);





            if (actual.Count() < 2)
            {
                BuildStandardGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }



        /// <summary>
        /// Shows the standard table, the fallback for every series builder. It adds no title of its
        /// own: the "Standard Series" label comes from BuildColumns, so after a fallback the series
        /// title added just before stays in the top cell.
        /// </summary>
        void BuildStandardGrid()
        {
            SetPossibleSortOrder();

            // The standard and empty tables both pass the "XXXX" category, with different names
            // lists.
            var actual = GetPriceData(PriceDataModel.standardNames, "XXXX");



     

            // Needs at least three rows: two rows go on to BuildEmptyGrid, and three are bound.
            if (actual.Count() < 3)
            {
                BuildEmptyGrid();
            }
            else
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


           

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }

        /// <summary>
        /// Last step of the fallback chain, which calls no further builder. It titles the grid
        /// "Series Not Found" and binds rows only if the emptyGrid names yield any.
        /// </summary>
        void BuildEmptyGrid()
        {
            SetPossibleSortOrder();

            var actual = GetPriceData(PriceDataModel.emptyGrid, "XXXX");

            SfButtonLabel shortSheetButton = new SfButtonLabel()
            {
                Color = Color.White,
                FontSize = 13,
                Text = "Series Not Found",
                IsEnabled = false
            };




            shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


            grid.Children.Add(shortSheetButton, 0, 0);
            Grid.SetColumnSpan(shortSheetButton, 128);


            // With no rows, ItemsSource is left as it was, so previously bound rows stay under the
            // new title.
            if (actual.Count() >= 1)
            {
                collectionView.ItemsSource = new ObservableCollection<PriceForSeries>(actual);
            }


        

            SortColumns(grid.SortColumnDescriptions[0].ColumnName);
        }




        private void OnTapped(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Builds the grid's columns from PriceDataModel.priceColumnDictionary, then sets up
        /// sorting, sizing, collectionView and the standard title label. It finally points the
        /// picker at ComboNames and the current name.
        /// </summary>
        void BuildColumns(List<PriceForSeries> data)
        {
            // A grid with exactly 128 columns counts as built, and the method returns before
            // adding columns, subscribing SortClick or touching the picker.
            if (grid.Columns.Count == 128)
                return;
            else
            {
                String gradeName = "";



              
                // One column per dictionary entry, named "Column" + key (key 2 gives "Column2").
                // The key picks one of three column styles.
                foreach (var grader in PriceDataModel.priceColumnDictionary)
                {
                    // Key 2 gets the nickname-aware header from GetGradeName and the
                    // PriceImageLabelTemplate cells. SortColumns puts this column first.
                    if (grader.Key == 2)
                    {
                        gradeName = GetGradeName(grader.Value);

                        grid.Columns.Add(new GridTextColumn()
                        {
                            MappingName = "Column" + grader.Key,
                            HeaderText = gradeName,
                            TextAlignment = TextAlignment.Center,
                            HeaderTextAlignment = TextAlignment.Center,
                            Padding = new Thickness(2, 0, 0, 7),


                            CellTemplate = PriceImageLabelTemplate()



                        }); ;


                    }
                    else if (grader.Key >= 56)
                    {
                        // Keys 56 and above become blank-headed columns drawn with
                        // LoadNumberTemplate and wider left padding.
                        grid.Columns.Add(new GridTextColumn()
                        {
                            MappingName = "Column" + grader.Key,
                            HeaderText = "",
                            TextAlignment = TextAlignment.Center,
                            HeaderTextAlignment = TextAlignment.Center,
                            Padding = new Thickness(15, 0, 0, 0),

                            CellTemplate = LoadNumberTemplate()

                        });

                    }
                    else
                    {


                        gradeName = GetGradeName(grader.Value);

                        // The other keys use the raw dictionary value as their header, without a
                        // nickname line.
                        grid.Columns.Add(new GridTextColumn()
                        {
                            MappingName = "Column" + grader.Key,

                            HeaderText = grader.Value,
                            HorizontalHeaderContentAlignment = GridHorizontalAlignment.Center,

                            TextAlignment = TextAlignment.Center,
                            Padding=new Thickness(4,0,2,7)
                        });

                    }
                }


                // Subscribed inside the build branch, so the handler is attached when columns are
                // added, not on every SetPossibleSortOrder call.
                grid.SortClick += OnSortClick;


                grid.ColumnSizer = ColumnSizer.Auto;
                // A tall header row leaves room for two-line headers such as "MS65\n(Gem)".
                grid.HeaderRowHeight = 96;
                // With generation off, only the columns added above appear.
                grid.AutoGenerateColumns = false;

                grid.HorizontalOptions = LayoutOptions.CenterAndExpand;

                // MeasureFirstItem sizes every item from the first one, so rows are laid out at a
                // single height.
                collectionView.ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem;
                collectionView.VerticalOptions = LayoutOptions.Center;
                collectionView.HorizontalOptions = LayoutOptions.CenterAndExpand;
                collectionView.SelectionMode = SelectionMode.None;


                // LoadDataTemplate is called to create each item view.
                collectionView.ItemTemplate = new DataTemplate(LoadDataTemplate);



                SfButtonLabel shortSheetButton;
                shortSheetButton = new SfButtonLabel()
                {
                    Color = Color.White,
                    FontSize = 13,
                    Text = "Standard Series\nCurrent Prices",
                    IsEnabled = false


                };

                shortSheetButton.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };


                // The standard title goes in the same top cell and span as the series builders'
                // titles.
                grid.Children.Add(shortSheetButton, 0, 0);
                Grid.SetColumnSpan(shortSheetButton, 128);
            }

            // Reached only when columns were just built. Setting SelectedItem can raise the
            // picker's change event, which is what currentGrade guards against during a
            // constructor build.
            pickerSeriesNames.ItemsSource = PriceDataModel.ComboNames;

            pickerSeriesNames.SelectedItem = PriceDataModel.currentGradingServiceName;
        }






        #region Template


        #endregion



        /// <summary>
        /// Handles a header click by rebuilding the grid's sort list. When the column's
        /// BindingContext is the row list, PriceListOrder ascending goes first. The clicked column
        /// then follows in the direction opposite its current one.
        /// </summary>
        void OnSortClick(object sender, Syncfusion.SfDataGrid.XForms.SortClickEventArgs e)
        {
            // True when the column is descending or unsorted, that is, when this click will make
            // it ascending.
            var status = e.Column.SortDirection != ListSortDirection.Ascending;

            // Indexing [0] needs at least one sort description on the grid when the header is
            // clicked.
            var sortColumn = grid.SortColumnDescriptions[0].ColumnName;


            // Cleared before rebuilding, so keys from SortColumns, including the leading Column2,
            // are dropped.
            grid.SortColumnDescriptions.Clear();


            // Lookups and the PriceListOrder key happen only when the column carries the row list
            // as its BindingContext.
            if (e.Column.BindingContext is List<PriceForSeries> data)
            {
                try
                {


                    // Headers with a nickname line are cut at '\n' ("MS65\n(Gem)" gives "MS65").
                    // Others split on whitespace, so "MS 65" gives "MS". split[0] is the text used
                    // for dictionary lookups.
                    var split = e.Column.HeaderText.Contains('\n') ? e.Column.HeaderText?.Split('\n') : e.Column.HeaderText?.Split();
                    var keyExists = PriceDataModel.descriptiveSortDictionary.TryGetValue(split[0], out var key);
                    // A missing entry leaves combined at its default, null.
                    var combinedExists = PriceDataModel.combinedDictionary.TryGetValue(split[0], out var combined);




                    if (status)
                    {
                        // Enumerable.OrderBy checks its key selector when called, so a null
                        // combined throws ArgumentNullException here and control moves to the
                        // catch block.
                        IEnumerable<PriceForSeries> orderBy =


                            data.OrderBy(combined);



                    }
                    else
                    {
                        IEnumerable<PriceForSeries> orderByDescending =
                            from d in data
                            orderby e.Column.MappingName descending
                            select d;

                        var items = new ObservableCollection<PriceForSeries>(orderByDescending);
                    }
                }
                catch (Exception _)
                {


                    // Repeats the ascending or descending choice using only combinedDictionary for
                    // the lookup.
                    if (status)
                    {
                        // Same header split as in the try block, recomputed because that local is
                        // out of scope here.
                        var split = e.Column.HeaderText.Contains('\n') ? e.Column.HeaderText?.Split('\n') : e.Column.HeaderText?.Split();
                        var keyExists = PriceDataModel.combinedDictionary.TryGetValue(split[0], out var combined);


                        IEnumerable<PriceForSeries> orderBy =



                            data.OrderBy(combined);
                    }
                    else
                    {
                        IEnumerable<PriceForSeries> orderByDescending =
                            from d in data
                            orderby e.Column.MappingName descending
                            select d;

                        var items = new ObservableCollection<PriceForSeries>(orderByDescending);
                    }
                }
                {
                    // PriceListOrder ascending becomes the primary key, ahead of the clicked
                    // column.
                    grid.SortColumnDescriptions.Add(new SortColumnDescription()
                    {
                        ColumnName = "PriceListOrder",
                        SortDirection = ListSortDirection.Ascending
                    });


                }
            }


            // Flips the clicked column: Ascending becomes Descending, and Descending or unsorted
            // becomes Ascending. This key is added whether or not the BindingContext check passed.
            grid.SortColumnDescriptions.Add(new SortColumnDescription
            {
                ColumnName = e.Column.MappingName,
                SortDirection =
                    e.Column.SortDirection == ListSortDirection.Ascending
                        ? ListSortDirection.Descending
                        : ListSortDirection.Ascending
            });



            // Clears cached widths so Auto sizing measures the re-sorted rows again.
            grid.GridColumnSizer.ResetAutoCalculationforAllColumns();
            grid.GridColumnSizer.ResetCache();
            grid.GridColumnSizer.ResetPreviewAutoComputedWidth();
        }
        /// <summary>
        /// Copies the picker's selection into PriceDataModel.currentGradingServiceName and reports
        /// how it compared. It returns true when the selection equals the stored name or nothing is
        /// selected, and false when the name changed.
        /// </summary>
        static bool PickerChanged(Picker picker)
        {
            var selectedGeneric = picker.SelectedItem;

            // With no selection the stored name is left untouched and the method returns true.
            if (selectedGeneric != null)
            {
                var selected = picker.SelectedItem.ToString();

                if (selected != null)
                {
                    // String.Compare with CurrentCulture returns 0 for culturally equal strings.
                    // The selected text is stored in both branches, so only the return value
                    // differs.
                    if (String.Compare(selected, PriceDataModel.currentGradingServiceName, comparisonType: StringComparison.CurrentCulture) == 0)
                    {
                        PriceDataModel.currentGradingServiceName = selected;
                        return true;
                    }
                    else
                        PriceDataModel.currentGradingServiceName = selected;

                    return false;
                }
            }

            return true;
        }
    }
}
