/*
 * Attaches a TagID to an invoice, linked by both the local InvoiceID and ClientInvoiceID.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("InvoiceTags")]
    public class InvoiceTag
    {
        [PrimaryKey, AutoIncrement]
        public long ID { get; set; }
        public long InvoiceID { get; set; }
        public int TagID { get; set; }
        public string ClientInvoiceID { get; set; }
    }
}
