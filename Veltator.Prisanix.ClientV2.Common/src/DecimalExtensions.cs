using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// Amount, quantity and percent texts in Croatian format. Until EuroHelpers.EuroPhase2 amounts
    /// are kuna, from then on euro; during the transition the other currency is shown beside them.
    /// </summary>
    public static class DecimalExtensions
    {
        private static readonly CultureInfo HrCulture = new CultureInfo("hr-HR");

        /// <summary>
        /// withSufix appends the currency of refDateTime (now when null): its symbol with
        /// withSymbol, else its code.
        /// </summary>
        public static string ToCurrency(this decimal value, bool withSufix = false, bool withSymbol = false, DateTimeOffset? refDateTime = null)
        {
            return format(value, isEuro(refDateTime), withSufix, withSymbol);
        }

        /// <summary>
        /// The amount converted at the fixed rate into the currency that refDateTime does not use.
        /// </summary>
        public static string ToSecondaryCurrency(this decimal value, bool withSufix = false, bool withSymbol = false, DateTimeOffset? refDateTime = null)
        {
            var euro = isEuro(refDateTime);
            var converted = euro ? value * EuroHelpers.EuroConversionRate : value / EuroHelpers.EuroConversionRate;
            return format(Math.Round(converted, 2, MidpointRounding.AwayFromZero), !euro, withSufix, withSymbol);
        }

        private static bool isEuro(DateTimeOffset? refDateTime)
        {
            return refDateTime.HasValue ? EuroHelpers.IsEuroPhase2(refDateTime.Value) : EuroHelpers.IsEuroPhase2();
        }

        private static string format(decimal value, bool isEuro, bool withSufix, bool withSymbol)
        {
            var text = value.ToString("N2", HrCulture);
            if (!withSufix)
                return text;
            return text + " " + (withSymbol ? (isEuro ? EuroHelpers.EurSymbol : EuroHelpers.HrkSymbol) : (isEuro ? "EUR" : "HRK"));
        }

        public static string ToQuantity(this decimal value)
        {
            return value.ToString("0.###", HrCulture);
        }

        public static string ToPercent(this decimal value)
        {
            return value.ToString("0.##", HrCulture) + "%";
        }

        /// <summary>
        /// Halves round away from zero unless told otherwise, as amounts do everywhere here.
        /// </summary>
        public static decimal Round(this decimal value, int decimals, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return Math.Round(value, decimals, mode);
        }
    }
}
