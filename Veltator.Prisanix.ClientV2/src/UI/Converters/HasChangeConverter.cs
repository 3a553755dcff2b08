using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// Marks a value that was changed on the invoice with a leading "* ". Whether it was changed
    /// comes through the bindable BooleanParameter (for example the row's IsNameChanged); a
    /// marked amount keeps its two decimals.
    /// </summary>
    public class HasChangeConverter : BindableObject, IValueConverter
    {
        public static readonly BindableProperty BooleanParameterProperty =
            BindableProperty.Create(nameof(BooleanParameter), typeof(bool), typeof(HasChangeConverter), false);

        public bool BooleanParameter
        {
            get => (bool)GetValue(BooleanParameterProperty);
            set => SetValue(BooleanParameterProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BooleanParameter ? string.Format(culture, value is decimal ? "* {0:N2}" : "* {0}", value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
