/*
 * A selectable closure report whose label shows the keyboard shortcut in brackets on desktop and
 * only the bare name elsewhere.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class TerminalClosureReport
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public char KeyboardShortcut { get; set; }

        public string ReportSelectionName
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Desktop)
                {
                    return $"[{KeyboardShortcut}] - {Name}";
                }
                else
                {
                    return Name;
                }
            }
            // Writes are accepted and ignored.
            set { }
        }
    }
}
