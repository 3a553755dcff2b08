namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class ClientRegistrationInfoData 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("RegistrationKey", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RegistrationKey { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Username", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Username { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PosPin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PosPin { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Error", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Error { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SubscriptionInfo { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SubscriptionID { get; set; }
    
    }

}
