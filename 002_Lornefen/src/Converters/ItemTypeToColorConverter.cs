/*
 * Chooses a background colour string for four row model types, each with IsSet and IsType flags.
 * Sets take precedence, then types, and anything else is white.
 */
namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using DataAccess.Models;
    using Xamarin.Forms;

    public class ItemTypeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SeriesResult serie && serie != null)
            {
                // An object with both flags true still gets the set colour #ECECF5, because IsSet
                // is tested first.
                return serie.IsSet == true ? "#ECECF5" : serie.IsType == true ? "#D8F1F2" : "#FFF";
            }

            if (value is SearchResult item && item != null)
            {
                return item.IsSet == true ? "#ECECF5" : item.IsType == true ? "#D8F1F2" : "#FFF";
            }

            if (value is RecentViwedItem recent && recent != null)
            {
                return recent.IsSet == true ? "#ECECF5" : recent.IsType == true ? "#D8F1F2" : "#FFF";
            }

            if (value is EntryDetail entryDetail && entryDetail != null)
            {
                return entryDetail.IsSet == true ? "#ECECF5" : entryDetail.IsType == true ? "#D8F1F2" : "#FFF";
            }

            // Null or any other type falls through to white.
            return "#FFF";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
