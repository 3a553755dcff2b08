// Read DTOs of the server API that the generated set lacks, rebuilt from the mapping profile
// and their callers: each mirrors the local row or model it is mapped to.

namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;

    /// <summary>
    /// The answer to every Admin_ call: Error is always set, Message explains an error, ID is the
    /// key of the written row.
    /// </summary>
    public class ServerResponseData
    {
        /// <summary>
        /// Every member in this file uses the same attribute pattern. The JSON name is spelled out,
        /// so renaming the C# property leaves the wire name unchanged. Required.Default lets the
        /// member be absent or null without an error. NullValueHandling.Ignore leaves a null value
        /// out when the object is written and skips a JSON null when it is read. Because ID is
        /// int?, an answer that carries no ID reads back as null, not 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// Nullable, so a check such as Error == true treats a missing member (null) the same as
        /// false; code that must tell the two apart has to test HasValue.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Error", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Error { get; set; }

        /// <summary>
        /// Null when the answer has no Message member; the text is kept exactly as received.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Message", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }
    }

    /// <summary>
    /// Sent, not read: LogAsync wraps it as the model member of the request body, so an entry
    /// travels as {"model":{...}}. Any property left null is omitted from that JSON rather than
    /// written as null.
    /// </summary>
    public class ClientLogReq
    {
        /// <summary>
        /// Left null on a new entry, the ID member is not written at all.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// A plain string in the body; PosClient adds its own X-Session-ID header separately, and
        /// nothing in this class copies one into the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("SessionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SessionID { get; set; }

        /// <summary>
        /// CompanyID, LocationID and TerminalID are int? here, while PosClient exposes the same
        /// three as int with 0 for no registration; copying those values in sends 0 rather than
        /// leaving the member out.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }

        /// <summary>
        /// Source, LogType and CodeInfo are free strings; this class puts no limit on their content
        /// or length.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Source", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Source { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LogType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LogType { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CodeInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CodeInfo { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Message", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// Written as given; nothing here shortens it before serialization.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("StackTrace", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StackTrace { get; set; }

        /// <summary>
        /// A DateTimeOffset keeps its offset, so Newtonsoft writes it as ISO 8601 text that
        /// includes the zone offset.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
    }

    /// <summary>
    /// One invoice row as read by GetInvoicesByPageAsync, carried in
    /// ClientV2ServerPagedInvoiceListData.Data.
    /// </summary>
    public class ClientV2InvoiceListData
    {
        /// <summary>
        /// long, unlike the int keys elsewhere in this file, matching the long id taken by
        /// GetInvoiceAsync and GetInvoicePrintableAsync.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceNumberFormatted", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceNumberFormatted { get; set; }

        /// <summary>
        /// JIR and ProtectionCode are kept as the strings the server returns; this class neither
        /// checks nor formats them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("JIR", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JIR { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ProtectionCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProtectionCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UserName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserName { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TerminalName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalName { get; set; }

        /// <summary>
        /// All amounts are decimal?, so money keeps exact base-10 digits instead of binary floating
        /// point. Each amount is null when its member is missing, so sums over a list must handle
        /// null explicitly, e.g. with ?? 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Amount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax1Amount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Amount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax2Amount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TaxFreeAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxFreeAmount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TaxTotalAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxTotalAmount { get; set; }

        /// <summary>
        /// Discount and DiscountAmount are separate members; this class derives neither from the
        /// other nor from TotalAmount.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Discount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Discount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }

        /// <summary>
        /// LocationID, TerminalID and UserID are plain keys as sent by the server; the matching
        /// names arrive separately in TerminalName and UserName.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }

        /// <summary>
        /// An int?, not a bool, so whatever number the server sends is kept as is.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Storno", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Storno { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceType { get; set; }

        /// <summary>
        /// The wire name is "ClientId" with this casing. On reading, Newtonsoft falls back to a
        /// case-insensitive match; on writing, this exact spelling is used.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ClientId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ClientId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerOIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerOIB { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerName { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerAddress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerAddress { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerCity", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerCity { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerZipCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerZipCode { get; set; }

        /// <summary>
        /// A key only; no payment method name travels with the row.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("PaymentMethodID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PaymentMethodID { get; set; }

        /// <summary>
        /// Declared as an interface, which Newtonsoft fills with a List&lt;string&gt; on reading. A
        /// missing member leaves Tags null rather than empty, so iterate it only after a null
        /// check.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Tags", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<string> Tags { get; set; }
    }

    /// <summary>
    /// Page wrapper for GetInvoicesByPageAsync: Data holds the rows of one page, and Total is a
    /// separate number.
    /// </summary>
    public class ClientV2ServerPagedInvoiceListData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("Data", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<ClientV2InvoiceListData> Data { get; set; }

        /// <summary>
        /// Read from its own member, independent of Data, and null when the server omits it; paging
        /// code cannot assume it equals Data.Count.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Total", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Total { get; set; }
    }

    /// <summary>
    /// Returned by GetInvoicesByPage2Async. It has the same shape as
    /// ClientV2ServerPagedInvoiceListData, but its rows are Models.InvoiceListData, so the two
    /// wrappers are not interchangeable.
    /// </summary>
    public class ServerPagedInvoiceListData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("Data", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Veltator.Prisanix.ClientV2.Models.InvoiceListData> Data { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Total", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Total { get; set; }
    }

    /// <summary>
    /// Row type of GetItemsAndMaterialsAsync.
    /// </summary>
    public class ItemInfoData_v2
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// ItemTypeID and the other ID members are keys only; no lookup names are included.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ItemTypeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemTypeID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// A missing price reads as null, not zero.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("RetailPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? RetailPrice { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Barcode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Barcode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ImageUri", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ImageUri { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CategoryID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CategoryID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TaxGroupID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxGroupID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasureID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UnitOfMeasureID { get; set; }

        /// <summary>
        /// bool? has three states: true, false, and null when the member is absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsItemCategoryTaxGroup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsItemCategoryTaxGroup { get; set; }
    }

    /// <summary>
    /// Row of GetItemPartsAsync, linking ItemID to PartID with a decimal Quantity.
    /// </summary>
    public class ItemPartInfoData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ItemID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("PartID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PartID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Quantity", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Quantity { get; set; }

        /// <summary>
        /// The flag travels with the row; nothing in this class filters on it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsDeleted", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDeleted { get; set; }
    }

    /// <summary>
    /// Inherits every member of LocationEditData and adds Terminals, and Newtonsoft reads and
    /// writes the inherited members too. GetLocationsAsync and GetDemoLocationListAsync return
    /// lists of it.
    /// </summary>
    public class LocationInfoData : LocationEditData
    {
        /// <summary>
        /// Null, not empty, when the answer has no Terminals member.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("Terminals", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<TerminalEditData> Terminals { get; set; }
    }

    /// <summary>
    /// Row type of GetUsersAsync(locationID); GetUsers_v2Async returns UserEditData instead.
    /// </summary>
    public class UserInfoData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyName { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Kept as a string, so leading zeros survive.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("OIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OIB { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Username", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Username { get; set; }

        /// <summary>
        /// A string, so leading zeros in a PIN survive the round trip.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("PosPin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PosPin { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TerminalCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalCode { get; set; }

        /// <summary>
        /// IsActive, IsAdmin and IsDefault are each null when absent; test them with == true rather
        /// than casting to bool.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("IsActive", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsActive { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsAdmin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsAdmin { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("IsDefault", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDefault { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Permalink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Permalink { get; set; }

        /// <summary>
        /// Null when the member is absent; otherwise it keeps the offset the server sent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("ActivationTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ActivationTime { get; set; }
    }
}
