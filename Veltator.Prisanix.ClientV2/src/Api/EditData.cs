// Write DTOs of the server API that the generated set lacks, rebuilt from the mapping profile
// and their callers: each mirrors the local row or model it is mapped from or to.

namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;

    /// <summary>
    /// The company certificate (.p12) uploaded in the mini-admin; EnableFiscalization also turns
    /// fiscalization on for the company.
    /// </summary>
    public class CertificateRegistrationData
    {
        /// <summary>
        /// Every property in these classes maps to the JSON key named in its attribute, not to the
        /// C# name; Required.Default lets the key be absent or null when reading, and
        /// NullValueHandling.Ignore drops a null property from the written JSON instead of writing
        /// null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("FileName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FileName { get; set; }

        /// <summary>
        /// If this holds Base64 text of the file bytes, every 3 bytes become 4 characters, so a
        /// 3,000-byte file grows to a 4,000-character string, and the whole file travels inside the
        /// one JSON body.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Base64File", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Base64File { get; set; }

        /// <summary>
        /// Written as an ordinary JSON string in the same body as the file; an empty string is
        /// written as "" while null leaves the key out, so the two are not the same on the wire.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Password", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Password { get; set; }

        /// <summary>
        /// A bool? gives three client states but only two written values: true and false are sent,
        /// null is omitted, so leaving it null and setting it to false produce different JSON.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("EnableFiscalization", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? EnableFiscalization { get; set; }
    }

    /// <summary>
    /// Company-wide settings in one object; every member is nullable, so a partly filled instance
    /// serialises to only the keys that were set, e.g. an object with just ID and Name set writes
    /// exactly two keys.
    /// </summary>
    public class CompanyEditData
    {
        /// <summary>
        /// An int? so an unset ID is omitted rather than sent as 0; a non-null 0 is still written
        /// like any other number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Kept as a string, so leading zeros survive: "01234567890" stays eleven characters,
        /// whereas as a number it would lose its first digit.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("OIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OIB { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Address", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Address { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Place", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Place { get; set; }

        /// <summary>
        /// ZipCode is text for the same reason; a value such as "01000" would become 1000 if it
        /// were held as a number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ZipCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ZipCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Phone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Phone { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Fax", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Fax { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        /// <summary>
        /// IsDemo, IsDisabled, IsFiscal, IsNetPrice and IsTaxPayer are independent flags; nothing
        /// in this class keeps them consistent with one another, so any combination can be sent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsDemo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDemo { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsDisabled", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDisabled { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsFiscal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsFiscal { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsNetPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNetPrice { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsTaxPayer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsTaxPayer { get; set; }

        /// <summary>
        /// DefaultInvoiceType and DefaultPaymentMethodID are plain numbers; this class does not
        /// restrict them to any set of values, so range checks must happen where they are filled or
        /// read.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("DefaultInvoiceType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DefaultInvoiceType { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("DefaultPaymentMethodID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DefaultPaymentMethodID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LogoUri", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LogoUri { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ModuleID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ModuleID { get; set; }

        /// <summary>
        /// Permalink, AdminLink, PosLink and FiskalnaClientDownload are free text with no format
        /// checked here; an empty string is written while null is dropped.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Permalink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Permalink { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("AdminLink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AdminLink { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("PosLink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PosLink { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("FiskalnaClientDownload", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FiskalnaClientDownload { get; set; }

        /// <summary>
        /// IsPayCekEnabled and PayCekProfileCode are separate members; setting the flag neither
        /// fills nor clears the code, so the caller sets both as needed.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsPayCekEnabled", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsPayCekEnabled { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("PayCekProfileCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PayCekProfileCode { get; set; }

        /// <summary>
        /// FiscalizeQuotations is an int?, not a bool? like IsFiscal, so it carries a number whose
        /// allowed values this class does not limit.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("FiscalizeQuotations", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? FiscalizeQuotations { get; set; }
    }

    /// <summary>
    /// Customer record for writing; unlike CompanyEditData it carries CompanyID beside its own ID,
    /// and its address uses City where the company uses Place.
    /// </summary>
    public class CustomerEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// CompanyID ties the customer to its company by number only and, like every key here, is
        /// written only when non-null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("OIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OIB { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Address", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Address { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("City", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string City { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ZipCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ZipCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Phone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Phone { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("OtherContact", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OtherContact { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// DateAdded and DateModified are DateTimeOffset?, so each value carries its own offset;
        /// with Newtonsoft's default ISO date handling a value made by FromCroatianTime is written
        /// with +01:00 in winter or +02:00 in summer.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("DateAdded", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? DateAdded { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("DateModified", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? DateModified { get; set; }

        /// <summary>
        /// Archived recurs on customers, items, locations, units and users with the same three
        /// states: true, false, or null and then absent from the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }
    }

    /// <summary>
    /// Item category for writing; IsNew is a separate flag from ID, so a caller can send an ID and
    /// still mark the record new, and this class does not reconcile the two.
    /// </summary>
    public class ItemCategoryEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// TaxGroupID and LocationID link the category to other records by number only; nothing
        /// here checks that those IDs exist.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("TaxGroupID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxGroupID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsNew", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNew { get; set; }
    }

    /// <summary>
    /// Adds pricing, stock, supplier and image fields to the members inherited from
    /// ItemInfoData_v2; a written item carries both sets in one JSON object.
    /// </summary>
    public class ItemEditData : ItemInfoData_v2
    {
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        /// <summary>
        /// SupplyPrice, NetPrice and MarkupPercent are stored independently as decimal?; this class
        /// derives none of them from the others, so a caller changing one must update the rest
        /// itself.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("SupplyPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? SupplyPrice { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("NetPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetPrice { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("MarkupPercent", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? MarkupPercent { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("BrandID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? BrandID { get; set; }

        /// <summary>
        /// SupplierID and SupplierCode are kept apart, a numeric link and free text, with nothing
        /// here keeping them in step.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("SupplierID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SupplierID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("SupplierCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SupplierCode { get; set; }

        /// <summary>
        /// StockTracking and StockMinQuantity are set independently; a minimum quantity can be sent
        /// with tracking false or null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("StockTracking", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? StockTracking { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("StockMinQuantity", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? StockMinQuantity { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ItemFileID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemFileID { get; set; }

        /// <summary>
        /// ImageRelativePath is text beside ItemFileID; nothing here ties the path to the file ID.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ImageRelativePath", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ImageRelativePath { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("FeeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? FeeID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }

        /// <summary>
        /// A null ItemParts drops the key, while an empty collection is written as []; the two
        /// produce different JSON, so the choice matters when an item has no parts.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ItemParts", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<ItemPartEditData> ItemParts { get; set; }
    }

    /// <summary>
    /// Adds CompanyID to the members of ItemPartInfoData so each part in ItemEditData.ItemParts can
    /// carry its company as well.
    /// </summary>
    public class ItemPartEditData : ItemPartInfoData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
    }

    /// <summary>
    /// Location record for writing: address parts, state flags, numbering and the invoice and
    /// quotation header and footer texts all travel in one object.
    /// </summary>
    public class LocationEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Location Code is text, unlike TerminalEditData.Code which is a long?, so codes with
        /// letters or leading zeros fit here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("StreetName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StreetName { get; set; }

        /// <summary>
        /// StreetNumber is a string and StreetNumberAdition is separate, so "12A" is sent as "12"
        /// plus "A" rather than one combined value.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("StreetNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StreetNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("StreetNumberAdition", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StreetNumberAdition { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ZIPCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ZIPCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("City", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string City { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("District", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string District { get; set; }

        /// <summary>
        /// WorkingHours is a single free-text string; this class imposes no structure on it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("WorkingHours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string WorkingHours { get; set; }

        /// <summary>
        /// ActivationDate is a DateTimeOffset? and Activation a bool?; the class does not keep one
        /// consistent with the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ActivationDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ActivationDate { get; set; }

        /// <summary>
        /// The JSON key is exactly the attribute string, so renaming the C# property keeps the key,
        /// while editing the attribute text changes the JSON that is written and read.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("NubmerOfTerminals", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? NubmerOfTerminals { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Activation", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Activation { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsDefault", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDefault { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsDisabled", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDisabled { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }

        /// <summary>
        /// InvoiceNumberingType is a plain int?; its allowed values are not limited by this class.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceNumberingType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? InvoiceNumberingType { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsNew", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNew { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsFiscal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsFiscal { get; set; }

        /// <summary>
        /// Invoice texts come as five header lines and four footer lines, the same split used by
        /// the quotation texts below and by QuotationInfoData; an extra line needs its own property
        /// and key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceHeaderText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceHeaderText1 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceHeaderText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceHeaderText2 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceHeaderText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceHeaderText3 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceHeaderText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceHeaderText4 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceHeaderText5", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceHeaderText5 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText1 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText2 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText3 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText4 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText1 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText2 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText3 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText4 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText5", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText5 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText1 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText2 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText3 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText4 { get; set; }

        /// <summary>
        /// SameAsInInvoices is only a flag sent beside both text sets; nothing in this class copies
        /// the invoice texts into the quotation texts or the reverse.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("SameAsInInvoices", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? SameAsInInvoices { get; set; }

        /// <summary>
        /// PnpTaxRate is a decimal?, so a rate keeps its exact base-ten digits, e.g. 3.5 stays 3.5
        /// with no binary rounding.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("PnpTaxRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? PnpTaxRate { get; set; }
    }

    /// <summary>
    /// DayOfWeekMask holds seven '0'/'1' characters, Monday first.
    /// </summary>
    public class SpecialOfferEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("DiscountPercent", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountPercent { get; set; }

        /// <summary>
        /// ValidFrom and ValidTo are each optional; this class does not check that ValidFrom comes
        /// before ValidTo, and either may be left null and dropped from the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ValidFrom", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidFrom { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ValidTo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidTo { get; set; }

        /// <summary>
        /// By the Monday-first order above, "1111100" selects Monday to Friday and "0000011" the
        /// weekend; the string's length and characters are not checked here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("DayOfWeekMask", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DayOfWeekMask { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsManualChoice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsManualChoice { get; set; }

        /// <summary>
        /// The three link collections follow the same rule as ItemParts: null omits the key, an
        /// empty collection writes [].
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("SpecialOffers_Items", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<SpecialOfferItemEditData> SpecialOffers_Items { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("SpecialOffers_Locations", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<SpecialOfferLocationEditData> SpecialOffers_Locations { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("SpecialOffers_Triggers", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<SpecialOfferTriggerEditData> SpecialOffers_Triggers { get; set; }
    }

    /// <summary>
    /// Terminal record for writing; Code is a long? while UserEditData.TerminalCode is a string, so
    /// moving a code between them needs an explicit conversion.
    /// </summary>
    public class TerminalEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Code { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// InvoicePrefix is free text; this class does not limit its length or characters.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("InvoicePrefix", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoicePrefix { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsNew", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNew { get; set; }

        /// <summary>
        /// IsOnline, SupportsOffline, IsEnabled and IsEnabledOverriden are independent bool?
        /// values; any combination can be sent, including IsOnline false with SupportsOffline
        /// false.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsOnline", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsOnline { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("SupportsOffline", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? SupportsOffline { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsEnabled", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsEnabled { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsEnabledOverriden", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsEnabledOverriden { get; set; }
    }

    /// <summary>
    /// Unit of measure for writing: besides the IDs and the Archived flag, only Name and
    /// Description carry content.
    /// </summary>
    public class UnitOfMeasureEditData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }
    }

    /// <summary>
    /// Lozinka and LozinkaPonovo are the web password and its repeat; "$pos-only$" in Username or
    /// Lozinka means no web login or no password change.
    /// </summary>
    public class UserEditData
    {
        /// <summary>
        /// ID and CompanyID are int? like every identifier here, so a user without an ID sends
        /// neither key rather than 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("OIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OIB { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Username", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Username { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Lozinka", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Lozinka { get; set; }

        /// <summary>
        /// Nothing in this class compares Lozinka with LozinkaPonovo; any check that they match
        /// must run before the object is sent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("LozinkaPonovo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LozinkaPonovo { get; set; }

        /// <summary>
        /// PosPin is a string, so leading zeros survive: "0042" stays four characters, where a
        /// number would become 42.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("PosPin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PosPin { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TerminalCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalCode { get; set; }

        /// <summary>
        /// IsActive, IsAdmin and IsDefault are independent flags; this class does not stop more
        /// than one user being marked default.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsActive", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsActive { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsAdmin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsAdmin { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsDefault", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDefault { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }

        /// <summary>
        /// Locations follows the collection rule: null drops the key, [] sends an empty list, and
        /// since every location is listed, an empty list carries no locations at all.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Locations", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<UserLocationEditData> Locations { get; set; }
    }

    /// <summary>
    /// One location of a user being saved; every location is sent, Selected tells whether the user
    /// works there.
    /// </summary>
    public class UserLocationEditData
    {
        /// <summary>
        /// ID is an int?, the same type as LocationEditData.ID, so an entry can be matched to a
        /// location by number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }

        /// <summary>
        /// Selected and PreviouslySelected are separate bool? values, each true, false, or null and
        /// then omitted; this class does not derive one from the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Selected", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Selected { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("PreviouslySelected", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? PreviouslySelected { get; set; }

        /// <summary>
        /// LocationNameFormatted is a string sent alongside Name and Code; nothing here builds it
        /// from them, so it must be filled where the object is made.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("LocationNameFormatted", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationNameFormatted { get; set; }
    }
}
