namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// A price as text: "1234.5" gives "$1,234.50"; text that is not a number is shown as it is.
    /// </summary>
    public class StringToFormattedPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();

            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var price))
            {
                return price.ToString("$#,0.00", CultureInfo.InvariantCulture);
            }

            return text ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
