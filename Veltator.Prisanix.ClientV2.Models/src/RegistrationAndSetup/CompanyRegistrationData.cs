/*
 * Plain settable fields for the company entered at registration; only IsTaxPayer is nullable, so
 * it can stay unanswered while IsFiscal and IsDemo default to false.
 */
namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class CompanyRegistrationData
    {
        public string Name { get; set; }
        public string OIB { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public bool? IsTaxPayer { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsDemo { get; set; }
    }
}
