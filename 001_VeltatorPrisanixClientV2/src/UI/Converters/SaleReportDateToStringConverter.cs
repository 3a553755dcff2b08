using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// The Croatian calendar day of a sale time, as "05.03.2024."; no time gives an empty text.
    /// </summary>
    public class SaleReportDateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DateTimeOffset?)value).ToCroatianTime()?.ToString("dd.MM.yyyy.") ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
