namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class QuotationEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumber", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? QuotationNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumberFormatted", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationNumberFormatted { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PaymentMethodID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PaymentMethodID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CustomerID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerOIB", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerAddress", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerAddress { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerCity", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerCity { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerZipCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerZipCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxFreeAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxFreeAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxNotApplicableAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxNotApplicableAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Discount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Discount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ClientID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ClientID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyOIB", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserOIB", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumberingType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? QuotationNumberingType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ParagonQuotationNumber", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ParagonQuotationNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SpecificPurpose", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SpecificPurpose { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Storno", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Storno { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StornoTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? StornoTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StornoUserID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? StornoUserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StornoReferenceID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? StornoReferenceID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Comment", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Comment { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LocationCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TerminalCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsTaxPayer", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsTaxPayer { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CreditCardID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CreditCardID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Details", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<QuotationDetailEditData> Details { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxDetails", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<QuotationTaxEditData> TaxDetails { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("JIR", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JIR { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ProtectionCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProtectionCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("RequestTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? RequestTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ResponseTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ResponseTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsSentLater", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsSentLater { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsFiscal", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsFiscal { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("FiscalizeQuotationsType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? FiscalizeQuotationsType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StornoReferenceClientID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StornoReferenceClientID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceClientID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceClientID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? InvoiceID { get; set; }
    }
}
