using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// The marker colour of a quotation row: orange while a local quotation waits to be sent to
    /// the server, green once it is there (a row from the server always is).
    /// </summary>
    public class QuotationIsSentToServerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Quotation quotation && !quotation.IsSentToServer ? Color.Orange : Color.Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
