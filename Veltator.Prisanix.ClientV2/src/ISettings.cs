/*
 * Contract for the active company, location, terminal, company settings and registration.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2
{
    public interface ISettings
    {
        Company Company { get; set; }
        Location Location { get; set; }
        Terminal Terminal { get; set; }
        CompanySetting CompanySettings { get; set; }
        Registration Registration { get; set; }
        /// <summary>
        /// There is no setter here, so callers using this interface change the user through
        /// LogOnUser or LogOffUser.
        /// </summary>
        User User { get; }

        void LogOffUser();
        void LogOnUser(User user);
        void LogOnUser(string posPin);
    }
}
