namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using DataAccess.Models;
    using Xamarin.Forms;

    /// <summary>
    /// Picks the trend icon for a change value by the grade table's rule (PriceDetail.Arrow):
    /// "-" first gives down, a zero change gives flat, other text gives up; no text gives no icon.
    /// </summary>
    public class StringToMovementArrowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return PriceDetail.Arrow(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
