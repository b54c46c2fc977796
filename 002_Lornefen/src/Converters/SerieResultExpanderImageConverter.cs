/*
 * Picks the picture for a series row. Child rows show a fixed child icon, and other rows reuse
 * ImageUrlConverter's sized URL or its placeholder.
 */
namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using DataAccess.Models;
    using Xamarin.Forms;

    public class SerieResultExpanderImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SeriesResult serie)
            {
                // Any nonzero UiParentId counts as a child, whatever ImageUrl holds.
                if (serie.UiParentId != 0)
                {
                    return "Child.png";
                }

                // A row without an image gets the placeholder picture.
                return new ImageUrlConverter().Convert(serie.ImageUrl, targetType, null, culture);
            }

            // Values that are not series rows give an empty string.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
