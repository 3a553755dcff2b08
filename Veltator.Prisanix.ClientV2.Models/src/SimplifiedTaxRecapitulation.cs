/*
 * One tax line of a recapitulation, with a label that joins the type and the rate.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class SimplifiedTaxRecapitulation
    {
        public string TaxType { get; set; }
        public decimal TaxRate { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxBase { get; set; }

        public string TaxTypeFormatted
        {
            get
            {
                // The "0.##" format drops trailing zeros: 25.00 gives "25%" and 13.5 gives
                // "13.5%".
                return $"{TaxType} {TaxRate.ToString("0.##")}%";
            }
        }
    }
}
