/*
 * Returns true when the bound value is null, and false when it holds an integer. Any other boxed
 * type throws on the cast, and converting back is not implemented.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class CanStornoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int?)value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("CanStornoConverter - ConvertBack");
        }
    }
}
