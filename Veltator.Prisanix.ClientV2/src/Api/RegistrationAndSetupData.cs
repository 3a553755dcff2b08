namespace Veltator.Prisanix.ClientV2.Api
{
    using System = global::System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public class RegistrationAndSetupData 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("Company", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CompanyRegistrationData Company { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Administrator", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public UserRegistrationData Administrator { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Location", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LocationRegistrationData Location { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Terminal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TerminalRegistrationData Terminal { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Users", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<UserRegistrationData> Users { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Certificate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CertificateRegistrationData Certificate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Referral", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ReferralRegistrationData Referral { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ClientType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public RegistrationAndSetupDataClientType? ClientType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PlatformInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PlatformInfo { get; set; }
    
    }

}
