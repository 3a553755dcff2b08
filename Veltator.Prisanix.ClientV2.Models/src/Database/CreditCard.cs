/*
 * Maps a card type by ID and name.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("CreditCards")]
    public class CreditCard
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Two cards are equal when both are CreditCard objects with the same ID, whatever their
        /// Name, and the hash uses ID to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            CreditCard m = obj as CreditCard;
            return m != null && m.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

    }
}
