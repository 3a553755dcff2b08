/*
 * Holds the location entered at registration, plus LookupInfo, a generic ID-and-name pair used by
 * selection lists.
 */
namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class LocationRegistrationData
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string StreetName { get; set; }
        public string StreetNumber { get; set; }
        public string StreetNumberAddition { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }

        /// <summary>
        /// Nullable, so it stays null until a business type is set.
        /// </summary>
        public int? BusinessType { get; set; }
    }


    /// <summary>
    /// ID-and-name pair; RegistrationLookupsAndInfo keeps a list of these for each selectable
    /// category.
    /// </summary>
    public class LookupInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
