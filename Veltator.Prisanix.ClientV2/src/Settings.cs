/*
 * Reads the device's setup from the local database once, when constructed: the first row each of
 * the Registration, Company and CompanySetting tables, then the location and terminal by the IDs
 * the registration names. Logging a cashier on or off only replaces User and publishes
 * UserLoginChangedEvent, so any view that shows the cashier learns of the change through that
 * event.
 */
using System.Linq;
using Prism.Events;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// The device's registration with its company, location, terminal and company settings, read
    /// from the local database, and the cashier who is logged on.
    /// </summary>
    public class Settings : ISettings
    {
        private readonly IDatabaseConfig _databaseConfig;
        private readonly IEventAggregator _eventAggregator;

        public Company Company { get; set; }
        public Location Location { get; set; }
        public Terminal Terminal { get; set; }
        public CompanySetting CompanySettings { get; set; }
        public Registration Registration { get; set; }
        public User User { get; private set; }

        public Settings(IDatabaseConfig databaseConfig, IEventAggregator eventAggregator)
        {
            _databaseConfig = databaseConfig;
            _eventAggregator = eventAggregator;

            var connection = databaseConfig.ConnectionWithLock;
            Registration = connection.Table<Registration>().FirstOrDefault();
            Company = connection.Table<Company>().FirstOrDefault();
            CompanySettings = connection.Table<CompanySetting>().FirstOrDefault();
            // Without a registration, Location and Terminal stay null, so callers must check them
            // as well as Registration.
            if (Registration != null)
            {
                Location = connection.Find<Location>(Registration.LocationID);
                Terminal = connection.Find<Terminal>(Registration.TerminalID);
            }
        }

        /// <summary>
        /// Passing null still publishes the event, so listeners see a log-off as a login change
        /// like any other.
        /// </summary>
        public void LogOffUser() => LogOnUser((User)null);

        public void LogOnUser(User user)
        {
            User = user;
            // Published on every call, even when the same user logs on again.
            _eventAggregator.GetEvent<UserLoginChangedEvent>().Publish();
        }

        /// <summary>
        /// A PIN that no active user has leaves nobody logged on.
        /// </summary>
        public void LogOnUser(string posPin)
        {
            // If two active users share one PIN, the first matching row the table returns is the
            // one logged on.
            LogOnUser(_databaseConfig.ConnectionWithLock.Table<User>().Where(x => x.IsActive && x.PosPin == posPin).FirstOrDefault());
        }
    }
}
