/*
 * Divides a bound number by 1000 and formats the result with the binding's culture, for one-way
 * display.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// Shows a number held in thousandths as a whole: 1500 reads 1,5.
    /// </summary>
    public class DoubleDiv1000Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null stays null; the value is read with the same culture, so a string must use that
            // culture's decimal separator.
            return value == null ? null : (System.Convert.ToDouble(value, culture) / 1000).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
