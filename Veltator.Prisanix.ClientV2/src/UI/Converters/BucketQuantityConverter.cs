/*
 * Formats a decimal quantity as the number followed by a Croatian word for item, choosing the word
 * form from the last digits of the quantity rounded to a whole number. Any value that is not a
 * decimal becomes an empty string, and converting back is not supported.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class BucketQuantityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is decimal quantity)
            {
                // Padding to four digits guarantees at least two characters for the two-digit
                // check. For example, 12 becomes "0012", last2 is 12, and the 11 to 19 rule wins
                // over the last digit 2; 21 gives "artikl" and 23 gives "artikla".
                var temp = System.Convert.ToInt32(quantity).ToString().PadLeft(4, '0');
                var last2 = int.Parse(temp.Substring(temp.Length - 2));
                var last = int.Parse(temp.Last().ToString());
                if (last2 >= 11 && last2 <= 19)
                    return $"{value} artikala";
                else if (last == 1)
                    return $"{value} artikl";
                else if (last > 0 && last < 5)
                    return $"{value} artikla";
                else
                    return $"{value} artikala";
            }
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
