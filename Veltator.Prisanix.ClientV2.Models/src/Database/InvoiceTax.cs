/*
 * Holds one tax line of an invoice, with the base, rate, type and amount for a TaxID, linked to
 * the parent by InvoiceID and ClientInvoiceID.
 */
using SQLite;
using System;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("InvoiceTaxes")]
    public class InvoiceTax
    {
        [PrimaryKey, AutoIncrement]
        public Int64 ID { get; set; }
        public decimal BaseAmount { get; set; }
        public Int64 InvoiceID { get; set; }
        public decimal TaxAmount { get; set; }
        public int TaxID { get; set; }
        public decimal TaxPercent { get; set; }
        public string TaxType { get; set; }
        public string ClientInvoiceID { get; set; }
    }
}
