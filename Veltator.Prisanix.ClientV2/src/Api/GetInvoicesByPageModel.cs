namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class GetInvoicesByPageModel {
        
        [Newtonsoft.Json.JsonPropertyAttribute("sessionID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SessionID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("fromDate", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? FromDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("toDate", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ToDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("searchParameter", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SearchParameter { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("pageNumber", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PageNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PageSize { get; set; }
    }
}
