/*
 * Pairs a Registration with a flag that tells whether this selection is part of a migration.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class LocationAndTerminalSelection
    {
        public bool IsMigration { get; set; }
        public Registration Registration { get; set; }
    }
}
