using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// Cuts a text longer than Length to its first Length characters followed by "...".
    /// </summary>
    public class SubstringConverter : IValueConverter
    {
        protected virtual int Length => 10;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text && text.Length > Length ? text.Substring(0, Length) + "..." : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
