/*
 * Maps a notification with its message, optional start and end dates, type as both an enum ID and
 * text, platform, creation time, and active and read flags.
 */
using SQLite;
using System;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Notifications")]
    public class Notification
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Message { get; set; }
        public bool IsActive { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public NotificationType NotificationTypeID { get; set; }
        public string NotificationType { get; set; }
        public int PlatformID { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public bool IsRead { get; set; }
    }
}
