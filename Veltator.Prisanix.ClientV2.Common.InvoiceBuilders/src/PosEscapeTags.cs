/*
 * Defines brace-wrapped markers for POS printer features and strips them from text. Removal uses
 * one regular expression, not the AllTags list, so any brace-delimited run is removed.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
    public static class PosEscapeTags
    {
        public const string BoldOn = "{B+}";
        public const string BoldOff = "{B-}";
        public const string DoubleHeightOn = "{D+}";
        public const string DoubleHeightOff = "{D-}";
        public const string Drawer = "{OD}";
        public const string PartialCut = "{PC}";
        public const string LogoPrint = "{LP}";

        /// <summary>
        /// This list is not consulted by RemoveAllTags.
        /// </summary>
        public static string[] AllTags =
        {
            BoldOn, BoldOff,
            DoubleHeightOn, DoubleHeightOff,
            Drawer,
            PartialCut,
            LogoPrint
        };

        /// <summary>
        /// The lazy pattern matches from a "{" to the nearest following "}" with at least one
        /// character between them. For example, "a{B+}b{X}c" becomes "abc".
        /// </summary>
        private static Regex regexTag = new Regex(@"{.+?}", RegexOptions.IgnoreCase);

        public static string RemoveAllTags(StringBuilder sb)
        {
            return RemoveAllTags(sb.ToString());
        }

        public static string RemoveAllTags(string s)
        {
            return regexTag.Replace(s, string.Empty);
        }
    }
}
