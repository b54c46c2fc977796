namespace Lornefen.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// Tab background: highlighted when the selected index equals the tab's own index, given as
    /// the converter parameter (e.g. "0").
    /// </summary>
    public class SelectedIndexToBgColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter?.ToString() ? Color.FromHex("#291C64") : Color.FromHex("#ECECF5");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
