/*
 * Maps a Registrations row holding a registration key for a company, terminal and location, error
 * and warning text, and flags for confirmation, initial sync completion and forced resync.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Registrations")]
    public class Registration
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public int TerminalID { get; set; }
        public int LocationID { get; set; }
        public string RegistrationKey { get; set; }
        public string Error { get; set; }
        public string Warning { get; set; }
        public bool IsConfirmed { get; set; }
        public bool IsInitialSyncComplete { get; set; }
        public bool ForceResync { get; set; }

        /// <summary>
        /// Displays the registration as its RegistrationKey text alone.
        /// </summary>
        public override string ToString()
        {
            return RegistrationKey.ToString();
        }
    }
}
