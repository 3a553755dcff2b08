/*
 * Maps a QuotationTaxes row holding one tax's type, percent, base and amount for a quotation,
 * linked by both QuotationID and ClientQuotationID.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("QuotationTaxes")]
    public class QuotationTax
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int QuotationID { get; set; }
        public int TaxID { get; set; }
        public string TaxType { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal BaseAmount { get; set; }
        public decimal TaxAmount { get; set; }

        public string ClientQuotationID { get; set; }
    }
}
