/*
 * Maps a UnitsOfMeasure row, and builds display text from the name, an optional description and an
 * unstored duplicate counter.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("UnitsOfMeasure")]
    public class UnitOfMeasure
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int CompanyID { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public bool Archived { get; set; }

        [Ignore]
        public int NumberOfPreviousDuplicates { get; set; }
        public override string ToString()
        {
            // A count of 1 or more appends the count plus one, so 0 gives "kg" and 2 gives "kg
            // (3)". A description comes before that suffix, as in "kg (bulk) (3)".
            string duplicateNumberString = (NumberOfPreviousDuplicates >= 1) ? $" ({NumberOfPreviousDuplicates + 1})" : "";
            string description = string.IsNullOrWhiteSpace(Description) ? "" : " (" + Description + ")";
            return Name + description + duplicateNumberString ;
        }
    }
}
