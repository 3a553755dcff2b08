/*
 * Hands the bound value, as a nullable DateTimeOffset, to the ToCroatianTime extension and returns
 * its result; the converter works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class CroatianTimeOffsetConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast, so null passes through as an empty nullable, but a boxed value of any
            // other type throws InvalidCastException.
            var dt = (DateTimeOffset?)value;

            return dt.ToCroatianTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("CroatianTimeOffsetConverter - ConvertBack");
        }
    }
}
