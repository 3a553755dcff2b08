using System;

namespace Veltator.Prisanix.ClientV2.Common
{
    public static class EuroHelpers
    {
        public const string HrkSymbol = "kn";
        public const string EurSymbol = "€";

        public static readonly DateTime EuroPhase1 = new DateTime(2022, 8, 11); // Introduce both currencies
        public static readonly DateTime EuroPhase2 = new DateTime(2023, 1, 1);  // Stop using HRK for everything
        public static readonly DateTime EuroPhase3 = new DateTime(2024, 1, 1);  // Stop using kuna as legal tender (NOT SUPPORTED)

        /// <summary>
        /// Kuna per euro, e.g. 75.345 kn is 10 €.
        /// </summary>
        public const decimal EuroConversionRate = 7.53450m;

        public static bool IsEuroPhase1(DateTimeOffset date)
        {
            // The DateTime boundaries convert implicitly to DateTimeOffset using this machine's
            // local offset, so comparisons are between instants rather than wall-clock dates.
            return date >= EuroPhase1 && date < EuroPhase2;
        }

        /// <summary>
        /// Checks if the date is in Phase 2, in which users are only supposed to bill in euros, but works normally if performed in HRK
        /// </summary>
        public static bool IsEuroPhase2(DateTimeOffset date)
        {
            // There is no upper bound, so this stays true after EuroPhase3.
            return date >= EuroPhase2;
        }

        public static bool IsEuroPhase2()
        {
            return DateTimeOffsetExtensions.CurrentCroatianTime() >= EuroPhase2;
        }

        public static bool IsEuroTransitionPhase(DateTimeOffset date)
        {
            // Spans both Phase 1 and Phase 2 up to EuroPhase3.
            return date >= EuroPhase1 && date < EuroPhase3;
        }
    }
}
