/*
 * Orders customers by Name so that digit runs compare by number, putting "Shop 2" before "Shop
 * 10". Each name loses its spaces, is split into text and digit parts, and the split is cached by
 * name for the comparer's lifetime; parts are compared in turn, the first differing one decides,
 * and descending order negates the result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public sealed class CustomerNaturalSortComparer : IComparer<Customer>, IDisposable
    {
        private bool isAscending;
        private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

        public CustomerNaturalSortComparer(bool inAscendingOrder = true)
        {
            this.isAscending = inAscendingOrder;
        }

        #region IComparer<Customer> Members

        public int Compare(Customer x, Customer y)
        {
            return _compare(x, y);
        }
        #endregion

        private int _compare(Customer a, Customer b)
        {
            var ax = a.Name;
            var ay = b.Name;

            // A null or blank name falls back to plain string comparison, and this result is not
            // reversed for descending order.
            if (string.IsNullOrWhiteSpace(ax) || string.IsNullOrWhiteSpace(ay))
                return string.Compare(ax, ay); //return however it should

            string[] x, y;
            if (!table.TryGetValue(ax, out x))
            {
                // The capture group keeps the digits: "Shop12a" splits into "Shop", "12" and "a".
                x = Regex.Split(ax.Replace(" ", ""), "([0-9]+)");
                table.Add(ax, x);
            }

            if (!table.TryGetValue(ay, out y))
            {
                y = Regex.Split(ay.Replace(" ", ""), "([0-9]+)");
                table.Add(ay, y);
            }

            int returnVal;

            for (var i = 0; i < x.Length && i < y.Length; i++)
            {
                if (x[i] != y[i])
                {
                    returnVal = PartCompare(x[i], y[i]);
                    return isAscending ? returnVal : -returnVal;
                }
            }

            // When all shared parts are equal, the name with more parts sorts first, so "A1" comes
            // before "A" in ascending order.
            if (y.Length > x.Length)
            {
                returnVal = 1;
            }
            else if (x.Length > y.Length)
            {
                returnVal = -1;
            }
            else
            {
                returnVal = 0;
            }

            return isAscending ? returnVal : -returnVal;
        }

        private static int PartCompare(string left, string right)
        {
            // Parts compare as numbers only when both parse as int; otherwise, digit runs beyond
            // int range included, string order applies.
            if (!int.TryParse(left, out var x))
                return left.CompareTo(right);

            return !int.TryParse(right, out var y) ? left.CompareTo(right) : x.CompareTo(y);
        }


        /// <summary>
        /// The cache is set to null, so the comparer must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            table.Clear();
            table = null;
        }
    }
}
