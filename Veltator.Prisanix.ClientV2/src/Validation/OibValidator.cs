using System.Linq;

namespace Veltator.Prisanix.ClientV2.Validation
{
    /// <summary>
    /// The Croatian personal identification number (OIB): eleven digits, the last a check digit
    /// by ISO 7064 MOD 11,10.
    /// </summary>
    public static class OibValidator
    {
        /// <summary>
        /// With onlyDigitsAllowed false, a number holding other characters (a foreign person's
        /// identifier) passes with only its length checked. checkLength asks for exactly eleven
        /// characters; checkControlDigit asks for the right check digit of an all-digit number.
        /// </summary>
        public static bool IsValid(string oib, bool onlyDigitsAllowed = true, bool checkLength = true, bool checkControlDigit = true)
        {
            if (oib == null || (checkLength && oib.Length != 11))
                return false;
            if (!oib.All(c => c >= '0' && c <= '9'))
                return !onlyDigitsAllowed;
            return !checkControlDigit || (oib.Length == 11 && ControlDigit(oib) == oib[10] - '0');
        }

        private static int ControlDigit(string oib)
        {
            int remainder = 10;
            for (int i = 0; i < 10; i++)
            {
                remainder = (remainder + oib[i] - '0') % 10;
                if (remainder == 0)
                    remainder = 10;
                remainder = remainder * 2 % 11;
            }
            return remainder == 1 ? 0 : 11 - remainder;
        }
    }
}
