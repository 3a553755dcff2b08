namespace Veltator.Prisanix.ClientV2
{
    public static class StringExtensions
    {
        public static string TrimToLength(this string value, int length)
        {
            if (value == null || value.Length <= length)
                return value;
            return value.Substring(0, length < 0 ? 0 : length);
        }

        public static string ToDaNe(this bool value)
        {
            return value ? "Da" : "Ne";
        }

        /// <summary>
        /// "1 dan", "2 dana", "11 dana", "21 dan": Croatian takes "dan" after a last digit 1 except in 11.
        /// </summary>
        public static string ToBrojDanaString(this int days)
        {
            return days + (days % 10 == 1 && days % 100 != 11 ? " dan" : " dana");
        }
    }
}
