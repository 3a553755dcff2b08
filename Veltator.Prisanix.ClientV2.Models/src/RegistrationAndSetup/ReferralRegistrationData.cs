/*
 * Holds a referral code and its origin as an int.
 */
namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class ReferralRegistrationData
    {
        public string Code { get; set; }
        public int Origin { get; set; }
    }
}
