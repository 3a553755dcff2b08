/*
 * Maps a company row in the Companies table, keyed by an ID the caller supplies rather than an
 * auto-increment one. Four read-only properties turn the address, OIB, phone and e-mail into
 * printable text. They are marked Ignore, so sqlite-net creates no columns for them and computes
 * them from the stored fields each time they are read.
 */
using Veltator.Prisanix.ClientV2.Common;
using SQLite;
using System.Text;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Companies")]
    public class Company
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Address { get; set; }
        public string AdminLink { get; set; }
        public InvoiceType DefaultInvoiceType { get; set; }
        public PaymentMethod DefaultPaymentMethodID { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string FiskalnaClientDownload { get; set; }
        public bool IsDemo { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsNetPrice { get; set; }
        public bool IsTaxPayer { get; set; }
        public string LogoUri { get; set; }
        public int? ModuleID { get; set; }
        public string Name { get; set; }
        public string OIB { get; set; }
        public string Permalink { get; set; }
        public string Phone { get; set; }
        public string Place { get; set; }
        public string PosLink { get; set; }
        public bool UnregisterLocations { get; set; }
        public string ZipCode { get; set; }
        public byte[] Logo { get; set; }
        public bool? IsPayCekEnabled { get; set; }
        public string PayCekProfileCode { get; set; }

        /// <summary>
        /// Joins Address and "ZipCode Place" into one line, and the zip code is used only when
        /// Place is not blank. Example: Address " Main 1 ", ZipCode "10000", Place "Zagreb" gives
        /// "Main 1, 10000 Zagreb".
        /// </summary>
        [Ignore]
        public string CompanyAddress
        {
            get
            {
                StringBuilder adrSb = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(Address))
                    adrSb.Append(Address.Trim());

                if (!string.IsNullOrWhiteSpace(Place)) {
                    if (adrSb.Length > 0)
                        adrSb.Append(", ");
                    // AppendLine adds a trailing newline, which the final Trim removes. A null
                    // ZipCode formats as empty, so " Zagreb" trims to "Zagreb".
                    adrSb.AppendLine(string.Format("{0} {1}", ZipCode, Place).Trim());
                }

                return adrSb.ToString().Trim();
            }
        }

        /// <summary>
        /// The prefix is added even when the value is null or empty, which gives "OIB: " on its
        /// own.
        /// </summary>
        [Ignore]
        public string CompanyOIB
        {
            get
            {
                return $"OIB: {OIB}";
            }
        }

        [Ignore]
        public string CompanyPhone
        {
            get
            {
                return $"Telefon: {Phone}";
            }
        }

        [Ignore]
        public string CompanyEmail
        {
            get
            {
                return $"E-mail: {Email}";
            }
        }

        //Fiskalizacija ponuda
        public int? FiscalizeQuotations { get; set; }

    }
}
