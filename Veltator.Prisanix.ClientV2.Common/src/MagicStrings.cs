namespace Veltator.Prisanix.ClientV2.Common
{
    public static class MagicStrings
    {
        /// <summary>
        /// Typed dates are read in these forms: with or without the closing dot, and with or without
        /// leading zeros, e.g. "05.03.2024." or "5.3.2024".
        /// </summary>
        public static readonly string[] AllowedDateFormats = { "dd.MM.yyyy.", "d.M.yyyy.", "dd.MM.yyyy", "d.M.yyyy" };

        public const string CannotConnectToServer = "Nije moguće spojiti se na server. Molimo provjerite vezu na internet i pokušajte ponovo.";
    }
}
