/*
 * Maps a boolean to a grid size: false gives zero, and true gives one unit of the type named by
 * the parameter, Star by default.
 */
namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    internal class IsVisibleToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // A non-string parameter or a non-bool value throws a cast exception, which the catch
            // turns into null.
            try
            {
                var outLengthType = GridUnitType.Star;

                if (parameter != null)
                {
                    // The parse ignores case, so the parameter "auto" with a true value yields
                    // GridLength(1, Auto).
                    Enum.TryParse((string)parameter, true, out outLengthType);
                }

                if (value != null)
                {
                    return ((bool)value == false) ? new GridLength(0) : new GridLength(1, outLengthType);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            return null;
        }
    }
}
