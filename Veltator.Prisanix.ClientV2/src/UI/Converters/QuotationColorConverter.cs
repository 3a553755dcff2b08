using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// The text colour of a quotation row: red once the quotation is cancelled (storno).
    /// </summary>
    public class QuotationColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int? storno = value is Quotation quotation ? quotation.Storno : (value as QuotationListData)?.Storno;
            return storno.HasValue ? Color.Red : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
