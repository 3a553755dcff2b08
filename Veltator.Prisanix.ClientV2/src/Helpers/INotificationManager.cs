using Veltator.Prisanix.ClientV2.Models.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    /// <summary>
    /// Holds notifications loaded by Init; MarkRead updates one entry.
    /// </summary>
    public interface INotificationManager
    {
        List<Notification> NotificationList { get; }

        /// <summary>
        /// The active notifications not yet read, whose count the quick menu's badge shows.
        /// </summary>
        SmartCollection<Notification> UnreadNotifications { get; }

        /// <summary>
        /// The urgent notifications' text that the banner shows; empty when none is urgent.
        /// </summary>
        string UrgentMessagesString { get; }

        Task Init();

        Task MarkRead(Notification notification);
    }
}
