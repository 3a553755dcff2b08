/*
 * Checks and reshapes each edit of a currency entry before the native UWP TextBox accepts it.
 * OnElementChanged hooks the shared CurrencyEntry's select-all and remove-selection requests and
 * the TextBox's BeforeTextChanging and GotFocus events, and keeps both objects in fields for the
 * handlers. Each edit is parsed as a decimal in the current culture, with '.' also accepted as a
 * separator. Text that does not parse is rejected. Values with too many decimal places are rounded
 * and written back.
 */
using System;
using System.Globalization;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;
using Windows.UI.Xaml;
using System.Threading;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CurrencyEntryRenderer : EntryRenderer
    {
        const int SIGN_MASK = Int32.MaxValue;
        const string allowedDigits = "1234567890.,";
        private bool sanitationNeeded;

        /// <summary>
        /// Reads the decimal's scale, meaning the number of digits after the point. Element 3 of
        /// GetBits holds the scale in bits 16-23 and the sign in bit 31. The mask clears the sign
        /// and the shift moves the scale down. For example, 1.250m and -1.250m both give 3, because
        /// trailing zeros count.
        /// </summary>
        private static int GetDigits4(decimal value)
        {
            return (Decimal.GetBits(value)[3] & SIGN_MASK) >> 16;
        }

        public CurrencyEntryRenderer()
        {
            sanitationNeeded = NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator != NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
        }

        TextBox native = null;
        CurrencyEntry currencyEntry = null;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // The style is only applied when a new element arrives. Control is dereferenced here,
            // so the base class must already have created it.
            if (e.NewElement != null)
            {
                currencyEntry = e.NewElement as CurrencyEntry;
                currencyEntry.SelectAllRequested += CurrencyEntry_SelectAllRequested;
                currencyEntry.RemoveSelectionRequested += CurrencyEntry_RemoveSelectionRequested;
                var style = (Windows.UI.Xaml.Style)Application.Current.Resources["WhiteFocusTextbox"];
                Control.Style = style;
            }

            if (Control != null)
            {
                native = Control;
                native.BeforeTextChanging += Native_BeforeTextChanging;
                native.GotFocus += Native_GotFocus;
                native.IsSpellCheckEnabled = false;
            }

        }

        private void Native_GotFocus(object sender, RoutedEventArgs e)
        {
            if (currencyEntry.SelectAllOnFocus)
                native.SelectAll();
        }

        async private void Native_BeforeTextChanging(TextBox sender, TextBoxBeforeTextChangingEventArgs args)
        {
            // A cleared box becomes "0" rather than empty. The 50 ms wait lets the new text be
            // applied before everything is selected, so the next keystroke replaces the zero.
            if (args.NewText == "")
            {
                sender.Text = "0";

                await Task.Delay(50);

                native.SelectAll();

                return;
            }

            // Maps the invariant separator to the culture's separator. In a culture that uses ',',
            // typing "1.5" then parses as 1,5.
            var newTextNormalized = args.NewText.Replace(NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator, NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

            NumberStyles styles = NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint;

            if (currencyEntry.AllowNegative)
                styles |= NumberStyles.AllowLeadingSign;

            if (!currencyEntry.AllowNegative)
            {
                if (newTextNormalized == NumberFormatInfo.InvariantInfo.NegativeSign)
                {
                    args.Cancel = true;
                    return;
                }
            }

            // If parsing fails, value stays 0, so the scale check below never rounds rejected
            // input. A lone "-" or a lone separator is still let through as a partial entry.
            if (!decimal.TryParse(newTextNormalized, styles, Thread.CurrentThread.CurrentCulture, out decimal value))
            {
                bool isSeparator = args.NewText == NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator || args.NewText == NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

                // Appearently we arrive here when negative text has value too big, thats why this condition is checked
                if (args.NewText != NumberFormatInfo.InvariantInfo.NegativeSign && isSeparator == false)
                {
                    args.Cancel = true;
                    return;
                }
            }

            // Add zero before if text starts with separator
            if ((args.NewText.StartsWith(NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator) || args.NewText.StartsWith(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator)) && args.NewText.Length > 1)
            {
                sender.Text = "0" + args.NewText;
                currencyEntry.CursorPosition = sender.Text.Length;
            }

            // For example, with MaxDecimalDigits 2, typing "1.235" gives scale 3. The value is
            // rounded away from zero to 1.24 and shown as "1.24" in the current culture. The
            // original edit is then cancelled.
            if (GetDigits4(value) > currencyEntry.MaxDecimalDigits)
            {
                string roundedText = Math.Round(value, currencyEntry.MaxDecimalDigits, MidpointRounding.AwayFromZero).ToString(String.Format("F{0}", currencyEntry.MaxDecimalDigits));
                sender.Text = roundedText;
                currencyEntry.CursorPosition = roundedText.Length;
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Clears any selection and leaves the caret after the last character. An empty or null
        /// text puts it at 0.
        /// </summary>
        private void CurrencyEntry_RemoveSelectionRequested(object sender, EventArgs e)
        {
            native.Select(0, 0);
            native.SelectionStart = native.Text == null ? 0 : native.Text.Length;
        }

        private void CurrencyEntry_SelectAllRequested(object sender, EventArgs e)
        {
            native.SelectAll();
        }
    }
}
