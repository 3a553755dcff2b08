using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// The font size of the quantity on the fixed-size quantity button: the longer the quantity's
    /// text, the smaller the font, so that it still fits.
    /// </summary>
    public class QuantityFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var length = string.Format(culture, "{0}", value).Length;
            return length <= 3 ? 16.0 : length <= 5 ? 13.0 : 10.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
