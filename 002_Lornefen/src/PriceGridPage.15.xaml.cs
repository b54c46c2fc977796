/*
 * Builds the grade header row of a price grid and wires its taps to column toggling. The
 * constructor creates the view model from the price list, picks a grade scale, and adds one small
 * two-cell grid per grade into tableColumn. Tapping a grade label either flips a toggle or asks
 * the view model for that grade's SeriesView, toggles the column, marks the matching prices and
 * republishes the list to PriceGridService. A "toggleColumns" message repeats the CalcPosition and
 * ToggleColumn step for the grade columns.
 */
using AutoMapper;
using DataAccess.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Rectangle = Xamarin.Forms.Rectangle;
using TapGestureRecognizer = Xamarin.Forms.TapGestureRecognizer;


namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage
    {

        public PriceGridPage(List<PriceForSeries> list, List<string> gradeNames)
        {
            ViewModel = new PriceGridViewModel(list);
            InitializeComponent();
            // Subtracts 62 from the current Width on iOS and 40 on other platforms.
            WidthRequest = DeviceInfo.Platform == DevicePlatform.iOS ? Width - 62 : Width - 40;

            // Default scale of 14 grades, from 1 to 5 in half steps and then whole steps to 10.
            string[] gradeArray = { "1", "1.5", "2", "2.5", "3", "3.5", "4", "4.5", "5", "6", "7", "8", "9", "10" };
            // Reads list[0], so an empty list throws here. The finer scale is used only when the
            // first item's type name equals StaticData.ForPriceClass and the selected series id is
            // not "italyfiume".
            if (list[0].GetType().Name == StaticData.ForPriceClass && StaticData.GradeListService.SelectedSeriesId != "italyfiume")
            {
                // Quarter steps up to 5, giving 22 grades instead of 14.
                gradeArray = new string[] { "1", "1.25", "1.5", "1.75", "2", "2.25", "2.5", "2.75", "3", "3.25", "3.5", "3.75", "4", "4.25", "4.5", "4.75", "5", "6", "7", "8", "9", "10" };
            }
            

            for (int i = 0; i < gradeArray.Length; ++i)
            {


                Grid grid = new Grid()
                {
                    ColumnSpacing = 0,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // The first cell column has a fixed width of 82, and the second is 92 on tablets
                // and 44 on phones.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthConverter().ConvertFromInvariantString("82") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = DeviceInfo.Idiom == DeviceIdiom.Tablet ? (GridLength)new GridLengthConverter().ConvertFromInvariantString("92") : (GridLength)new GridLengthConverter().ConvertFromInvariantString("44") });

                Label textLabel = new Label()
                {
                    Text = gradeArray[i],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment=TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                Label valueLabel = new Label()
                {
                    Rotation = 0,
                    Text = gradeArray[i],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor=Color.FromHex("#290464"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    StyleClass=new List<string>() { "PriceGridPage_headerGrade"},
                    Style= new GridStyleExt().headerStyle

                };


                TapGestureRecognizer priceGradeTapGesture = new TapGestureRecognizer();
                priceGradeTapGesture.Tapped +=async(s, e) =>
                {
                    // When dataGridFirstColumn is set, the tap only flips the sender's IsChecked
                    // and skips the pricing path.
                    if (dataGridFirstColumn)
                    {
                        ((ToggleButton)s).IsChecked = !((ToggleButton)s).IsChecked;
                    }
                    else
                    {
                        // The label text is the grade, such as "2.5", and serves as the key for
                        // CalcPosition.
                        string key = ((Label)s).Text;
                        var list = StaticData.GradeListService.PriceForSeries;
                        SeriesView seriesView = await viewModel.CalcPosition( key);                      
                        await ToggleColumn(seriesView);
                        // For each grade item, every price with the same component name gets
                        // Option "✓" if that component is in SelectedSeries, otherwise "✗".
                        seriesView.GradeItems.ForEach(item => {
                            var isSelected = StaticData.GradeListService.SelectedSeries.Any(itemSelected => itemSelected.Component.Name== item.Name);
                                list.Where(itemPrice => itemPrice.Component.Name == item.Name).ToList().ForEach(itemPrice => itemPrice.Option = isSelected ? "✓" : "✗");
                        });
                        
                        // Replaces the shared list with new PriceForSeries instances built from
                        // each marked item, rather than reusing the same list object.
                        DataAccess.PriceGridService.PriceForSeriesList = new List<PriceForSeries>();
                        list.ForEach(item => DataAccess.PriceGridService.PriceForSeriesList.Add(new PriceForSeries(item)));

                    }
                };
                priceGradeTapGesture.NumberOfTapsRequired = 1;
                valueLabel.GestureRecognizers.Add(priceGradeTapGesture);

                // textLabel is added before valueLabel, so valueLabel is Children[1], which the
                // message handler relies on.
                grid.Children.Add(textLabel);
                grid.Children.Add(valueLabel);
                Grid.SetRow(textLabel, 0);
                Grid.SetColumn(textLabel, 0);
                Grid.SetRow(valueLabel, 0);
                Grid.SetColumn (valueLabel, 1);


                // Adds one tableColumn column per grade, 92 wide on tablets and 49 on phones.
                tableColumn.ColumnDefinitions.Add(new ColumnDefinition() { Width = DeviceInfo.Idiom == DeviceIdiom.Tablet ? (GridLength)new GridLengthConverter().ConvertFromInvariantString("92") : (GridLength)new GridLengthConverter().ConvertFromInvariantString("49") });
                Grid.SetRow(grid, 0);
                // Columns are offset by one, so grade i=0 ("1") lands in column 1.
                Grid.SetColumn(grid, i + 1);
               
                tableColumn.Children.Add(grid);
            }

            // Registers this page as subscriber for "toggleColumns" messages sent by a
            // PriceGridViewModel.
            MessagingCenter.Subscribe<PriceGridViewModel>(this, "toggleColumns",async (sender)=> {
                List<SeriesView> listSeriesView = new List<SeriesView>();
                int column = 1;
                // Each child is cast to Grid, and the column counter skips the first child.
                foreach (Grid itemColumn in tableColumn.Children)
                {
                    if (column != 1)
                    {                        
                            Label priceGradeLabel = (Label)itemColumn.Children[1];
                            string key = priceGradeLabel.Text;
                            SeriesView seriesView = await viewModel.CalcPosition(key);
                       
                         ToggleColumn(seriesView);
                        
                       }
                     column++;
                    
                }


            });
        }

        /// <summary>
        /// Only loads the XAML, with no view model, grade columns or message subscription.
        /// </summary>
        public PriceGridPage()
        {
            InitializeComponent();
        }
    }
}
