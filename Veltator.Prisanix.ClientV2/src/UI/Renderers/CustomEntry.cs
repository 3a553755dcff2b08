using System.Globalization;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// An Entry that can take numbers only (AllowOnlyNumber, with AllowDecimal, AllowNegative and
    /// MaxDecimalDigits): a change that makes the text anything else is undone. SelectAllOnFocus
    /// selects the whole text when the entry gets focus; FocusOnTextChange gives it focus when
    /// its text changes.
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty FocusOnTextChangeProperty =
            BindableProperty.Create(nameof(FocusOnTextChange), typeof(bool), typeof(CustomEntry), false);

        public static readonly BindableProperty SelectAllOnFocusProperty =
            BindableProperty.Create(nameof(SelectAllOnFocus), typeof(bool), typeof(CustomEntry), false);

        public static readonly BindableProperty AllowOnlyNumberProperty =
            BindableProperty.Create(nameof(AllowOnlyNumber), typeof(bool), typeof(CustomEntry), false);

        public static readonly BindableProperty AllowDecimalProperty =
            BindableProperty.Create(nameof(AllowDecimal), typeof(bool), typeof(CustomEntry), true);

        public static readonly BindableProperty AllowNegativeProperty =
            BindableProperty.Create(nameof(AllowNegative), typeof(bool), typeof(CustomEntry), false);

        public static readonly BindableProperty MaxDecimalDigitsProperty =
            BindableProperty.Create(nameof(MaxDecimalDigits), typeof(int), typeof(CustomEntry), 2);

        public CustomEntry()
        {
            Focused += (sender, e) =>
            {
                if (SelectAllOnFocus)
                {
                    CursorPosition = 0;
                    SelectionLength = Text?.Length ?? 0;
                }
            };
            TextChanged += (sender, e) =>
            {
                if (AllowOnlyNumber && !IsNumber(e.NewTextValue, AllowDecimal, AllowNegative, MaxDecimalDigits))
                    Text = e.OldTextValue;
                else if (FocusOnTextChange && !IsFocused)
                    Focus();
            };
        }

        public bool FocusOnTextChange
        {
            get => (bool)GetValue(FocusOnTextChangeProperty);
            set => SetValue(FocusOnTextChangeProperty, value);
        }

        public bool SelectAllOnFocus
        {
            get => (bool)GetValue(SelectAllOnFocusProperty);
            set => SetValue(SelectAllOnFocusProperty, value);
        }

        public bool AllowOnlyNumber
        {
            get => (bool)GetValue(AllowOnlyNumberProperty);
            set => SetValue(AllowOnlyNumberProperty, value);
        }

        public bool AllowDecimal
        {
            get => (bool)GetValue(AllowDecimalProperty);
            set => SetValue(AllowDecimalProperty, value);
        }

        public bool AllowNegative
        {
            get => (bool)GetValue(AllowNegativeProperty);
            set => SetValue(AllowNegativeProperty, value);
        }

        public int MaxDecimalDigits
        {
            get => (int)GetValue(MaxDecimalDigitsProperty);
            set => SetValue(MaxDecimalDigitsProperty, value);
        }

        /// <summary>
        /// Whether text being typed can stand as a number: empty, a lone minus or separator that
        /// more typing completes, or a number with at most maxDecimalDigits decimals. A dot counts
        /// as the decimal separator too, so "1.5" and "1,5" are alike.
        /// </summary>
        public static bool IsNumber(string text, bool allowDecimal, bool allowNegative, int maxDecimalDigits)
        {
            var separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (string.IsNullOrEmpty(text) || (allowNegative && text == "-") || (allowDecimal && (text == "." || text == separator)))
                return true;

            var styles = (allowDecimal ? NumberStyles.AllowDecimalPoint : NumberStyles.None)
                | (allowNegative ? NumberStyles.AllowLeadingSign : NumberStyles.None);
            return decimal.TryParse(text.Replace(".", separator), styles, CultureInfo.CurrentCulture, out decimal value)
                && ((decimal.GetBits(value)[3] >> 16) & 0xFF) <= maxDecimalDigits;
        }
    }
}
