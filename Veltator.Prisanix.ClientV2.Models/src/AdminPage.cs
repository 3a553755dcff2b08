/*
 * Describes one admin page entry: its display name, its view name, whether it works only online,
 * and the text shown when its list is empty.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class AdminPage
    {
        public AdminPage()
        {
            // setup default values
            IsOnlineOnly = true;
            EmptyListMessage = "Nema pronađenih zapisa";
        }

        public string DisplayName { get; set; }
        public string ViewName { get; set; }
        public bool IsOnlineOnly { get; set; }
        public string EmptyListMessage { get; set; }

        public string Helper_EmptyString { get; }
    }
}
