/*
 * One user's registration entry, used for the administrator and for each extra user in
 * RegistrationAndSetupData.
 */
using System.Collections.Generic;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class UserRegistrationData
    {
        public string Name { get; set; }

        public string OIB { get; set; }
        public string TerminalCode { get; set; }
        public string PosPin { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Second entry of the password, kept as its own field.
        /// </summary>
        public string PasswordRepeat { get; set; }
        public string Email { get; set; }
        public bool IsAdmin { get; set; }
        /// <summary>
        /// Not initialised, so it is null until assigned.
        /// </summary>
        public List<string> AllowedLocationCodes { get; set; }
    }
}
