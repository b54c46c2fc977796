namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// Flag image for a Banknote Book country, e.g. "New Zealand" gives ".../flags/new-zealand.png"
    /// on the content server; no name gives no image.
    /// </summary>
    public class CountryNameToFlagUrl : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var country = value?.ToString()?.Trim();

            if (string.IsNullOrEmpty(country))
            {
                return null;
            }

            return "https://www.pricing-content.example/content/flags/" + Uri.EscapeDataString(country.ToLowerInvariant().Replace(' ', '-')) + ".png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
