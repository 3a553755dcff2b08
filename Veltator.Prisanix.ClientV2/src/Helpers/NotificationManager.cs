/*
 * Keeps an in-memory copy of the local Notifications table and derives two views from it: the
 * unread notifications that are active and inside their time window, and a text of active urgent
 * ones. Both are announced through the event aggregator. Init loads the table once and reloads it
 * each time a sync of the Notifications table finishes. Every load recomputes these views and arms
 * a one-shot timer for the next start or end time due within 24 hours, or for six hours later, so
 * the views follow time windows without user action. MarkRead saves the flag and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Events;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class NotificationManager : INotificationManager
    {
        private IApplicationManager _applicationManager;
        private IDatabaseConfig _databaseConfig;
        private IEventAggregator _eventAggregator;
        private IMapper _mapper;
        public string UrgentMessagesString { get; set; }

        /// <summary>
        /// Guards updateStatus, so a sync reload and a timer callback don't rebuild the derived
        /// state at the same time.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// True after a load that returned at least one row; a null or empty result leaves it
        /// false.
        /// </summary>
        private bool configured = false;

        /// <summary>
        /// Kept as one instance and refilled through Reset, so anything bound to it keeps the same
        /// collection.
        /// </summary>
        private SmartCollection<Notification> _unreadNotifications = new SmartCollection<Notification>();
        public SmartCollection<Notification> UnreadNotifications
        {
            get { return _unreadNotifications; }
        }

        /// <summary>
        /// Reassigned, not mutated, on each load, so a caller holding an earlier reference keeps
        /// the older snapshot.
        /// </summary>
        private List<Notification> _notificationList = new List<Notification>();
        public List<Notification> NotificationList
        {
            get { return _notificationList; }
        }

        public NotificationManager(
            IApplicationManager applicationManager,
            IDatabaseConfig databaseConfig,
            IEventAggregator eventAggregator,
            IMapper mapper
            )
        {
            _applicationManager = applicationManager;
            _databaseConfig = databaseConfig;
            _eventAggregator = eventAggregator;
            _mapper = mapper;
        }

        public async Task Init()
        {
            // Syncs of other tables also arrive here and are ignored; only the Notifications table
            // triggers a reload.
            _eventAggregator.GetEvent<SyncTableFinishedEvent>().Subscribe(async arg =>
            {
                if (arg == "Notifications") await loadData();
            });

            await loadData();
        }

        private async Task loadData()
        {
            // Reads the whole table, then recomputes the unread and urgent views from the new
            // list.
            _notificationList = await _databaseConfig.AsyncConnection.Table<Notification>().ToListAsync();
            updateStatus();
            configured = _notificationList?.Count > 0;
        }

        /// <summary>
        /// Returning false makes Device.StartTimer run this once; the timer is re-armed below with
        /// a fresh interval on every call.
        /// </summary>
        private bool updateStatus()
        {
            // zaključaj cijelu funkciju
            // ne želimo da se više puta poziva, njezino pokretanje je nezavisno
            lock (locker)
            {
                SetUnreadNotifications();

                var nextChangeTime = GetNextNotificationChangeTimeWithin24h().ToCroatianTime();
                // The extra second lets the timer fire just after the boundary, when the `<= now`
                // and `> now` checks already see the new state. Example: next end at 14:00:00 and
                // now 13:30:00 gives 30 min 1 s; with nothing due within 24 h, the next check is
                // in six hours.
                var interval = nextChangeTime != null ?
                    nextChangeTime.Value - DateTime.Now + new TimeSpan(0, 0, 1) :
                    new TimeSpan(6, 0, 0);

                // The timer is started on the main thread because this method can run from the
                // sync subscription or an awaited continuation.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.StartTimer(interval, updateStatus);
                });

                return false;
            }
        }

        private void SetUnreadNotifications()
        {
            UnreadNotifications.Clear();
            UnreadNotifications.Reset(getAllUnread());
            setUrgentMessages();
        }

        private void setUrgentMessages()
        {
            // Urgent means urgent type, active and inside its optional start/end window; unlike
            // getAllUnread, read state doesn't matter here.
            var urgent = NotificationList
                .Where(n => n.NotificationTypeID == NotificationType.UrgentNotification) // samo hitne notifikacije
                .Where(n => n.StartDate == null || n.StartDate <= DateTime.Now) // koje su počele ili nije navedeno
                .Where(n => n.EndDate == null || n.EndDate > DateTime.Now) // i još nisu završile
                .Where(n => n.IsActive) // a da su aktivne
                .OrderByDescending(n => n.CreatedOn) // sortirano po vremenu kreiranja - najnovije prve
                .ToList();

            // Each entry is the creation short date, a space and the message, with a blank line
            // between entries; no urgent rows give an empty string.
            UrgentMessagesString = String.Join(Environment.NewLine + Environment.NewLine, urgent.Select(m => m.CreatedOn.DateTime.ToShortDateString() + " " + m.Message).ToArray());

            // Both branches publish, with an empty string when nothing is urgent, so subscribers
            // get a value on every recompute.
            if (urgent.Count > 0)
            {
                _eventAggregator.GetEvent<UrgentNotificationEvent>().Publish(UrgentMessagesString);
            }
            else
            {
                _eventAggregator.GetEvent<UrgentNotificationEvent>().Publish(String.Empty);
            }
        }

        public async Task MarkRead(Notification notification)
        {
            if (notification == null) return;
            await MarkRead(notification.ID);
        }

        /// <summary>
        /// Unknown IDs and already-read items do nothing; SingleOrDefault throws if two rows share
        /// the ID.
        /// </summary>
        private async Task MarkRead(int notificationID)
        {
            var notification = NotificationList.SingleOrDefault(it => it.ID == notificationID);
            if (notification != null && !notification.IsRead)
            {
                SetUnreadNotifications();
                notification.IsRead = true;
                // Writes synchronously through the locked connection; loadData then re-reads the
                // table so the list, unread count and timer reflect the change.
                _databaseConfig.ConnectionWithLock.Update(notification);
                await loadData();
            }
        }

        private DateTimeOffset? GetNextNotificationChangeTimeWithin24h()
        {
            // Earliest upcoming start or end across all notifications within the next 24 hours, or
            // null when there is none.
            var rows = NotificationList.Select(so => getNextChangeWithin24h(so))
                .Where(nc => nc != null)
                .OrderBy(nc => nc)
                .FirstOrDefault();
            return rows;
        }

        /// <summary>
        /// Only boundaries strictly after now and at most 24 hours ahead count. Example: now 10:00,
        /// start 09:00, end 11:30: the start is past and the end is 1.5 h ahead, so the result is
        /// 11:30.
        /// </summary>
        private static DateTimeOffset? getNextChangeWithin24h(Notification infoData)
        {
            // vrati vrijeme kada se mijenja status u narednih 24h ili null
            var nowDt = DateTime.Now;
            var changeTimes = new List<DateTimeOffset?>();
            if (infoData.StartDate != null && (infoData.StartDate.Value - nowDt).TotalHours > 0
                && (infoData.StartDate.Value - nowDt).TotalHours <= 24) changeTimes.Add(infoData.StartDate);
            if (infoData.EndDate != null && (infoData.EndDate.Value - nowDt).TotalHours > 0
                && (infoData.EndDate.Value - nowDt).TotalHours <= 24) changeTimes.Add(infoData.EndDate);
            // Picks the earlier of the kept start and end times, or null when neither qualified.
            return changeTimes.Where(t => t > nowDt).OrderBy(t => t).FirstOrDefault();
        }

        private List<Notification> getAllUnread()
        {
            var matchingNotifications = NotificationList
                .Where(n => n.IsRead == false) // samo nepročitane
                .Where(n => n.IsActive == true) // a da su aktivne
                .Where(n => n.StartDate == null || n.StartDate <= DateTime.Now) // koje su počele ili nije navedeno
                .Where(n => n.EndDate == null || n.EndDate > DateTime.Now) // i još nisu završile
                .ToList();

            // Publishes the unread count as a side effect of every call.
            _eventAggregator.GetEvent<UnreadNotificationEvent>().Publish(matchingNotifications.Count);

            return matchingNotifications;
        }

    }
}
