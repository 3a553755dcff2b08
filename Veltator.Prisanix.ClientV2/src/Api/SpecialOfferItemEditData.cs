namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class SpecialOfferItemEditData 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SpecialOfferID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SpecialOfferID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountPercent", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountPercent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DiscountedPrice", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DiscountedPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Item", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ItemEditData Item { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SpecialOffer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public SpecialOfferEditData SpecialOffer { get; set; }
    
    }

}
