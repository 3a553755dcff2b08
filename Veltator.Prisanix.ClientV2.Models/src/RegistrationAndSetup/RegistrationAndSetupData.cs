/*
 * Gathers every section of the registration and setup flow into one object: company,
 * administrator, location, terminal, extra users, certificate, referral, consent flags, client
 * type and the lookup lists the forms choose from. The constructor creates an empty instance of
 * each section and an empty user list, so bindings can write into nested properties without null
 * checks. SingleUserOnly starts true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class RegistrationAndSetupData
    {
        public RegistrationAndSetupData()
        {
            Company = new CompanyRegistrationData();
            Administrator = new UserRegistrationData();
            Location = new LocationRegistrationData();
            Terminal = new TerminalRegistrationData();
            // ObservableCollection raises collection-changed events, so a bound list updates as
            // users are added or removed.
            Users = new ObservableCollection<UserRegistrationData>();
            Certificate = new CertificateRegistrationData();
            Referral = new ReferralRegistrationData();
            // The holder is created, but its lists stay null until assigned.
            LookupsAndInfo = new RegistrationLookupsAndInfo();
        }

        public bool SingleUserOnly { get; set; } = true;
        public CompanyRegistrationData Company { get; set; }
        public UserRegistrationData Administrator { get; set; }
        public LocationRegistrationData Location { get; set; }
        public TerminalRegistrationData Terminal { get; set; }
        public ObservableCollection<UserRegistrationData> Users { get; set; }
        public CertificateRegistrationData Certificate { get; set; }
        public ReferralRegistrationData Referral { get; set; }
        public bool AcceptedLegalTerms { get; set; }
        public bool AcceptedGdpr { get; set; }
        public ClientType ClientType { get; set; }
        public string PlatformInfo { get; set; }
        public RegistrationLookupsAndInfo LookupsAndInfo { get; set; }
    }

    /// <summary>
    /// Lists that feed the selection fields; none are initialised here, so each one is null until
    /// filled.
    /// </summary>
    public class RegistrationLookupsAndInfo
    {
        public List<LookupInfo> LocationBusinessTypes { get; set; }
        public List<LookupInfo> TerminalDeviceTypes { get; set; }
        public List<LookupInfo> ReferralOrigins { get; set; }
        public List<LookupInfo> SubscriptionDurations { get; set; }
        public List<LookupInfo> ClientTypes { get; set; }
        public TermsAndConditionsInfo TermsAndConditionsInfo { get; set; }
    }
}
