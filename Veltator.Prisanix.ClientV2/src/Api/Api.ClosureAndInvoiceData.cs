namespace Veltator.Prisanix.ClientV2.Api
{
	using System = global::System;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
	public class InventoryItemInfoData
	{
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InventoryID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? InventoryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("ItemName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemTypeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemTypeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemTypeName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemTypeName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CategoryID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CategoryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CategoryName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CategoryName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasureID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UnitOfMeasureID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasure", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UnitOfMeasure { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuantityIn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? QuantityIn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuantityOut", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? QuantityOut { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemBarcode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemBarcode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemNetPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? ItemNetPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemRetailPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? ItemRetailPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemSupplyPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? ItemSupplyPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationName { get; set; }
    
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
	public class TerminalClosureInfoData
	{
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ClosureTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ClosureTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ClosureUserID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ClosureUserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserOIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserUserName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserUserName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyName { get; set; }
    
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
	public class QuotationInfoData
	{
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? QuotationNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumberFormatted", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationNumberFormatted { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("JIR", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JIR { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PaymentMethodID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PaymentMethodID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CreditCardID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CreditCardID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CustomerID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CustomerOIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerAddress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerAddress { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxFreeAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxFreeAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxNotApplicableAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxNotApplicableAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Discount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Discount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("CompanyOIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyAddress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyAddress { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyPlace", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyPlace { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyZipCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyZipCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyPhone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyPhone { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyEmail", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyEmail { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserOIB", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PaymentMethodName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PaymentMethodName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ProtectionCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProtectionCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Storno", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Storno { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("StornoTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? StornoTime { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Comment", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Comment { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserTerminalCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserTerminalCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TerminalCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsTaxPayer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsTaxPayer { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsFiscal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsFiscal { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText1 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText2 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText1 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText2 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText3 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText4 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyLogoUri", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyLogoUri { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ClientId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ClientId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationHeaderText5", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationHeaderText5 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText3 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationFooterText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationFooterText4 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerZipCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerZipCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerCity", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerCity { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("Details", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<QuotationDetailEditData> Details { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Taxes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<QuotationTaxEditData> Taxes { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText1 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText2 { get; set; }
        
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
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText3 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceFooterText4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceFooterText4 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceClientID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceClientID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? InvoiceID { get; set; }
    
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
	public class PrintableInvoiceData
	{
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? InvoiceID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TypeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TypeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Data", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public byte[] Data { get; set; }
    
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
	public class GetInvoicesModel
	{
        [Newtonsoft.Json.JsonPropertyAttribute("sessionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SessionID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("fromDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? FromDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("toDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ToDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("searchParameter", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SearchParameter { get; set; }
    
	}
}
