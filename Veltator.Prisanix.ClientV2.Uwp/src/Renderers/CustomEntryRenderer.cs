/*
 * Adapts a general-purpose entry on UWP and, when the shared CustomEntry asks for it, filters what
 * is typed. Each edit goes through BeforeTextChanging. Password fields pass through unchanged.
 * Keyboard-disabled fields reject typing. A regex mask strips disallowed characters. Numeric
 * fields parse the text, write both DecimalValue and a normalised Text back to the element, and
 * cancel input that is invalid or has too many decimals.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using System;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        const int SIGN_MASK = Int32.MaxValue;
        private CustomEntry customEntry;
        TextBox native = null;

        /// <summary>
        /// Only the first character of the culture's separator is used. It is read once, when the
        /// renderer is constructed.
        /// </summary>
        private readonly char decimalChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

        public CustomEntryRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                customEntry = e.NewElement as CustomEntry;
                customEntry.SelectAllRequested += CustomEntry_SelectAllRequested;
                customEntry.RemoveSelectionRequested += CustomEntry_RemoveSelectionRequested;
                var style = (Windows.UI.Xaml.Style)Application.Current.Resources["WhiteFocusTextbox"];
                Control.Style = style;

                if (customEntry.IsWrap)
                {
                    Control.TextWrapping = TextWrapping.Wrap;
                }
            }

            if (Control == null)
                return;

            {
                native = Control;
                native.IsSpellCheckEnabled = false;

                if (customEntry.DisableKeyboardInput)
                    native.PreventKeyboardDisplayOnProgrammaticFocus = true;

                // Rebuilds the shown text from DecimalValue in the current culture. A null
                // DecimalValue gives null text.
                if (customEntry.AllowOnlyNumber)
                {
                    customEntry.Text = customEntry.DecimalValue?.ToString(CultureInfo.CurrentCulture);
                }

                native.GotFocus += Native_GotFocus;
                native.BeforeTextChanging += Native_BeforeTextChanging;
            }
        }

        private void CustomEntry_RemoveSelectionRequested(object sender, EventArgs e)
        {
            native.Select(0, 0);
            native.SelectionStart = native.Text == null ? 0 : native.Text.Length;
        }

        private void CustomEntry_SelectAllRequested(object sender, EventArgs e)
        {
            native.SelectAll();
        }

        private void Native_BeforeTextChanging(TextBox sender, TextBoxBeforeTextChangingEventArgs args)
        {
            if (customEntry.IsPassword)
                return;
               

            // The flag stays raised for the whole handler. The finally block lowers it on every
            // return path, including the early ones.
            customEntry.IsRendererSettingValue = true;

            try
            {
                string newText = args.NewText;

                // Clearing the field is always accepted and resets DecimalValue to null.
                if (string.IsNullOrEmpty(newText))
                {
                    customEntry.DecimalValue = null;

                    return;
                }

                if (customEntry.DisableKeyboardInput)
                {
                    args.Cancel = true;
                    return;
                }

                // The masked text is written to the element and DecimalValue is cleared. The edit
                // is not cancelled, and the numeric rules below are skipped.
                if (!string.IsNullOrWhiteSpace(customEntry.RegexDisallowedMask))
                {
                    var withoutNonNumerals = Regex.Replace(newText, customEntry.RegexDisallowedMask, "");

                    customEntry.SetValue(Xamarin.Forms.Entry.TextProperty, withoutNonNumerals);
                    customEntry.SetValue(CustomEntry.DecimalValueProperty, null);

                    return;
                }

                if (customEntry.AllowOnlyNumber)
                {
                    // Both '.' and ',' are turned into the culture's separator. With ',' as the
                    // separator, "1.2" becomes "1,2".
                    string newNormalizedText = newText.Replace('.', decimalChar).Replace(',', decimalChar);

                    if (customEntry.AllowDecimal)
                    {
                        // For example, "1,2.3" normalises to two separators and is rejected.
                        var moreDecimalSeparatorsThanAllowed = newNormalizedText.Count(a => a == decimalChar) > 1;

                        // Stop allowing more decimal points than one
                        if (moreDecimalSeparatorsThanAllowed)
                        {
                            args.Cancel = true;
                            return;
                        }

                        // When only the separator character changed, the normalised text replaces
                        // the edit and the method returns. The value is parsed on the edit that
                        // this Text assignment triggers.
                        if (newNormalizedText != newText)
                        {
                            customEntry.Text = newNormalizedText;
                            customEntry.CursorPosition = newNormalizedText.Length;
                            return;
                        }
                    }

                    // The Integer style minus the sign leaves only leading and trailing white
                    // space. The decimal point and the sign are added back below if they are
                    // allowed.
                    NumberStyles validNumberStyle = NumberStyles.Integer & ~NumberStyles.AllowLeadingSign;

                    if (customEntry.AllowDecimal)
                        validNumberStyle = validNumberStyle | NumberStyles.AllowDecimalPoint;

                    if (customEntry.AllowNegative)
                        validNumberStyle = validNumberStyle | NumberStyles.AllowLeadingSign;

                    // By operator precedence this reads as (decimal allowed and text is a lone
                    // separator) or (negative allowed and text is "-"). Such partial input is kept
                    // with a null value.
                    if (customEntry.AllowDecimal &&
                        (newText == decimalChar.ToString()) ||
                        (customEntry.AllowNegative && newText == "-"))
                    {
                        customEntry.SetValue(CustomEntry.DecimalValueProperty, null);
                        return;
                    }

                    // For example, with MaxDecimalDigits 2, "3.456" has scale 3 and is rejected
                    // outright. Unlike the currency entry, it is not rounded.
                    if (!decimal.TryParse(newText, validNumberStyle, Thread.CurrentThread.CurrentCulture, out decimal value) ||
                        GetDigits4(value) > customEntry.MaxDecimalDigits)
                    {
                        // d. ako je ono sto ukucavam nije broj - cancel
                        // c. iznad maxDecimalDigits - cancel
                        args.Cancel = true;
                        return;
                    }

                    // Check if customEntry allows leading zero, so string accepted as is
                    if (customEntry.AllowLeadingZero && newText.StartsWith("0"))
                    {
                        customEntry.SetValue(CustomEntry.DecimalValueProperty, value);
                        customEntry.SetValue(Xamarin.Forms.Entry.TextProperty, newText);
                        customEntry.CursorPosition = newText.Length;
                        return;
                    }

                    // Keeps "12." as typed, because value.ToString() would drop the trailing
                    // separator and give "12".
                    if (newText.EndsWith(decimalChar))
                    {
                        customEntry.SetValue(CustomEntry.DecimalValueProperty, value);
                        customEntry.SetValue(Xamarin.Forms.Entry.TextProperty, newText);
                        customEntry.CursorPosition = newText.Length;
                        return;
                    }

                    // Other text is replaced by the value's own string. Without leading zeros
                    // allowed, "007" becomes "7", while "1.50" keeps its scale and stays "1.50".
                    customEntry.SetValue(CustomEntry.DecimalValueProperty, value);
                    customEntry.SetValue(Xamarin.Forms.Entry.TextProperty, value.ToString());
                    customEntry.CursorPosition = value.ToString().Length;
                }
            }
            finally
            {
                customEntry.IsRendererSettingValue = false;
            }

        }
        private void Native_GotFocus(object sender, RoutedEventArgs e)
        {
            if (customEntry.SelectAllOnFocus)
                native.SelectAll();
        }

        private static int GetDigits4(decimal value)
        {
            return (decimal.GetBits(value)[3] & SIGN_MASK) >> 16;
        }
    }
}
