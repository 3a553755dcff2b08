/*
 * Hands the bound value, as a nullable DateTimeOffset, to the ToCroatianTimeString extension and
 * returns that text; the converter works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class CroatianTimeOffsetStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast turns null, or a value of any other type, into an empty nullable instead
            // of throwing, so the extension receives null.
            var dt = value as DateTimeOffset?;

            return dt.ToCroatianTimeString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("CroatianTimeOffsetStringConverter - ConvertBack");
        }
    }
}
