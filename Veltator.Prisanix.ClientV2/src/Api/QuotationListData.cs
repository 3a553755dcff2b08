namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class QuotationListData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationNumberFormatted", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationNumberFormatted { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("JIR", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JIR { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ProtectionCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProtectionCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TerminalName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Amount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax1Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Amount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax2Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxFreeAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxFreeAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxTotalAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxTotalAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Discount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Discount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Storno", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Storno { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuotationType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? InvoiceID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerOIB", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerOIB { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CustomerName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsFiscal", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsFiscal { get; set; }
    }
}
