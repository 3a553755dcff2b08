/*
 * Converts both ways between a nullable DateTime and day.month.year text that ends with a dot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Not Required")]
    public class DateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = value as DateTime?;
            // Day and month are not zero-padded and the year is followed by a dot; null or
            // non-DateTime input gives null.
            return date != null ? date.Value.ToString("d.M.yyyy.") : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
            {
                return null;
            }
            // Always parses with the hr-HR culture whatever culture is passed; a non-string value
            // throws on the cast and unparsable text throws FormatException.
            var date = DateTime.Parse((string)value, CultureInfo.CreateSpecificCulture("hr-HR"));

            return date;
        }
    }
}
