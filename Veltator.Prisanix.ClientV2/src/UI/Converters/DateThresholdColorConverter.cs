/*
 * Picks a text colour for a date value. Past dates, compared with the current Croatian time, get
 * red; dates fewer days ahead than the integer parameter get dark orange; all other dates keep a
 * platform grey.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    public class DateThresholdColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The grey is darker on UWP and is also what null or unparsable input gets.
            var originalColor = Device.RuntimePlatform == Device.UWP ? Color.FromHex("#333") : Color.FromHex("#666");

            if (value == null)
                return originalColor;

            if (!DateTimeOffset.TryParse(value.ToString(), out DateTimeOffset inDT))
                return originalColor;

            // Example: with parameter 7, a date 3.5 days ahead gives TotalDays 3.5, which is below
            // 7, so the colour is dark orange.
            int daysThreshold = System.Convert.ToInt32(parameter);
            DateTimeOffset curDT = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();

            if (inDT.ToCroatianTimeOffset() < curDT)
                originalColor = Color.Red;
            else if (inDT.ToCroatianTimeOffset().Subtract(curDT).TotalDays < daysThreshold)
                originalColor = Color.DarkOrange;
            
            return originalColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("DateThresholdColorConverter - ConvertBack");
        }
    }
}
