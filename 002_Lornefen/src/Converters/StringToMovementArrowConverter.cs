namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using DataAccess.Helpers;
    using Xamarin.Forms;

    /// <summary>
    /// Picks the trend icon for a change value: "-" first gives down, "0" first gives flat, other
    /// text gives up; no text gives no icon.
    /// </summary>
    public class StringToMovementArrowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var movement = value?.ToString();

            if (string.IsNullOrWhiteSpace(movement))
            {
                return null;
            }

            if (movement.StartsWith("-"))
            {
                return Constants.DownArrowIcon;
            }

            return movement.StartsWith("0") ? Constants.FlatArrowIcon : Constants.UpArrowIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
