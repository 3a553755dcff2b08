namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class QuotationDetailEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? QuotationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Tax1ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Type", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax1Type { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Percent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax1Percent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Tax2ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Type", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax2Type { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Percent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax2Percent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Price", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Price { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Quantity", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Quantity { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Comment", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Comment { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NetAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Amount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax1Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Amount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax2Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Discount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Discount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TotalAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasureID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UnitOfMeasureID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasureName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UnitOfMeasureName { get; set; }
    }
}
