namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class QuotationTaxEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("QuotationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? QuotationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TaxType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxPercent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxPercent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("BaseAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? BaseAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxAmount { get; set; }
    }
}
