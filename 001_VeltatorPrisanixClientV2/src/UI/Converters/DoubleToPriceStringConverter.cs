using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// A price as an amount in Croatian format with the symbol of the current currency.
    /// </summary>
    public class DoubleToPriceStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDecimal((double)value).ToCurrency(true, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
