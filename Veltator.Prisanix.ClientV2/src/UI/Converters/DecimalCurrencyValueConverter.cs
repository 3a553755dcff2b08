/*
 * Binds a decimal to editable text in both directions and keeps, for each converter parameter, the
 * last cleaned text the user typed. ConvertBack strips characters other than digits, separators
 * and minus, then parses the text with the current culture and stores it. Convert returns that
 * stored text instead of reformatting the number when the text still stands for the same value, so
 * a blank field or a trailing separator survives the round trip. A parameter containing ROUNDED
 * discards the fractional part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class DecimalCurrencyValueConverter : IValueConverter
    {
        /// <summary>
        /// Keyed by the converter parameter string, so bindings that share one instance need
        /// distinct parameters; a null parameter makes the ContainsKey lookups throw.
        /// </summary>
        Dictionary<string, string> lastValues = new Dictionary<string, string>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (targetType == typeof(string))
            {
                string lastValue = lastValues.ContainsKey(parameter as string) ? lastValues[parameter as string] : null;

                if (lastValue != null)
                {
                    // Example, with a comma as the current separator: typing "12," stores "12,"
                    // and the value becomes 12, so the stored text is returned and the comma
                    // stays. Stored empty text with a value of zero keeps the field blank.
                    if ((lastValue.Length == 0 && (decimal)value == 0)
                        || ((lastValue.EndsWith(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator))
                        && decimal.Parse(lastValue, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, Thread.CurrentThread.CurrentCulture) == (decimal)value))
                        return lastValue;
                }

                // Otherwise formats the decimal fresh, swapping the invariant separator for the
                // current culture's currency separator.
                return value.ToString().Replace(NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator, NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (targetType == typeof(decimal) || targetType == typeof(decimal?))
            {
                var lastValue = lastValues.ContainsKey(parameter as string) ? lastValues[parameter as string] : null;

                string str = value.ToString().Replace(NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator, NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                string regex = @"[^0-9.,-]";
                if ((parameter as string).ToUpper().Contains("ROUNDED"))
                {
                    // Cuts the text at the first separator of either kind, so "12,75" becomes
                    // "12"; the stricter regex then also removes any dots and commas left.
                    str = str.Split(NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator.ToCharArray()[0],
                        NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator.ToCharArray()[0])[0];
                    regex = @"[^0-9-]";
                }
                str = Regex.Replace(str, regex, "");

                // An empty field or a lone separator stores empty text and returns null, which
                // Convert later shows as blank while the value is zero.
                if (string.IsNullOrEmpty(str) || str == NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator)
                {
                    lastValues[parameter as string] = "";
                    return null;
                }

                if (decimal.TryParse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, Thread.CurrentThread.CurrentCulture, out decimal temp))
                {
                    // Only text that parses is stored; unparsable text returns null and leaves the
                    // previous entry in place.
                    lastValues[parameter as string] = str;
                    return temp;
                }
            }
            return null;
        }
    }
}
