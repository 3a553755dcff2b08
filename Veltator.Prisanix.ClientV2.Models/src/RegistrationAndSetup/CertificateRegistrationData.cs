/*
 * Holds a certificate upload: file name, Base64-encoded content and its password.
 */
namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class CertificateRegistrationData
    {
        public string FileName { get; set; }
        public string Base64File { get; set; }
        public string Password { get; set; }
    }
}
