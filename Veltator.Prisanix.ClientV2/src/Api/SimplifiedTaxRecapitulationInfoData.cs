namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class SimplifiedTaxRecapitulationInfoData 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("TaxType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TaxType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxRate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxBase", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TaxBase { get; set; }
    
    }

}
