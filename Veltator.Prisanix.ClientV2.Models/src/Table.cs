/*
 * Describes a table with a code and an optional keyboard shortcut, and builds its display labels.
 */
using Xamarin.Forms;
using Veltator.Prisanix.ClientV2.Models;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class Table
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public char? KeyboardShortcut { get; set; }

        public string TableSelectionName
        {
            get
            {
                // Device.Idiom is the Xamarin.Forms runtime idiom, so the shortcut prefix appears
                // only on desktop and only when a shortcut is set; e.g. shortcut '3' and code 5
                // gives "[3] - Stol 5".
                if (Device.Idiom == TargetIdiom.Desktop)
                {
                    return KeyboardShortcut.HasValue ? $"[{KeyboardShortcut}] - Stol {Code}" : "Stol " + Code;
                }
                else
                {
                    return "Stol " + Code;
                }
            }
            // The empty setter accepts writes and ignores them.
            set { }
        }

        public string TerminalDisplayValue
        {
            get
            {
                return $"Stol {Code}";
            }
            // Same here: assigned values are discarded.
            set { }
        }

        public decimal Total { get; set; }

        public InvoiceOptions InvoiceOptions { get; set; }
    }
}
