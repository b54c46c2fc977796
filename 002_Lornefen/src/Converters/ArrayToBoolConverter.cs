namespace Lornefen.Converters
{
    using System;
    using System.Collections;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// True when the value is a list or array holding at least one item.
    /// </summary>
    public class ArrayToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable items && items.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
