/*
 * Builds a parenthesised SQL LIKE clause with one ? parameter and backslash as the escape
 * character, inserting the given column expression verbatim.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public static class SearchHelper
    {
        public static string LikeFormatter(string fieldName, bool clearDiacritics = false, bool isDecimal = false)
        {
            // Upper-case č, ć, š, đ and ž are also replaced because SQLite's LOWER folds only
            // ASCII letters.
            if (clearDiacritics)
                return "(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(LOWER(" + fieldName + "),'č','c'), 'ć','c'), 'š','s'), 'đ','d'), 'ž','z'), 'Č','c'), 'Ć','c'), 'Š','s'), 'Đ','d'), 'Ž','z') LIKE ? ESCAPE '\\')";
            else
            {
                // Dots become commas so comma-decimal search input matches stored numbers.
                if (isDecimal)
                    return "(REPLACE(" + fieldName + ", '.', ',') LIKE ? ESCAPE '\\')";
                else
                    // verzija bez ci što nije implementirana u SQLite
                    return "(LOWER(" + fieldName + ") LIKE ? ESCAPE '\\')";
            }

        }
    }
}
