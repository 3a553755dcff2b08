/*
 * Maps a bound read flag to opacity, 0.5 when true and 1.0 when false; it converts one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// A read notification (IsRead true) is drawn faded.
    /// </summary>
    public class NotificationOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs a bool; null or another type throws.
            return (bool)value ? 0.5 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
