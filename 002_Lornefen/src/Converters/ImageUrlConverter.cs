/*
 * Turns an image URL into the string bound to an image source, with a placeholder file name when
 * the URL is absent.
 */
namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    public class ImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string url && !string.IsNullOrWhiteSpace(url))
            {
                // Example: "a.jpg" becomes "a.jpg?MaxHeight=180".
                return url + "?MaxHeight=180";
            }

            return "nophoto.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
