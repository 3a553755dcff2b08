/*
 * Backs a dialog that lists the notification manager's notifications. The constructor loads a
 * mapped copy of the manager's list into Notifications. ActiveNotifications derives from it the
 * items already started, newest first. Marking an item read goes through the manager, then reloads
 * the whole list, with the command disabled while that runs.
 */
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationListDialog : AbsoluteLayout
	{
	}

	public class NotificationListDialogViewModel : DialogViewModelCommon
	{
		#region Properties

		ObservableCollection<Notification> _notifications;
		public ObservableCollection<Notification> Notifications
		{
			get => _notifications;
			private set
			{
				if (Equals(_notifications, value)) return;
				_notifications = value;
				// ActiveNotifications is computed from Notifications, so bindings must re-read it
				// whenever the backing collection is replaced.
				RaisePropertyChanged(() => ActiveNotifications);
				RaisePropertyChanged(() => Notifications); 
			}
		}

		string _messageTitle;
		public string MessageTitle
		{
			get => _messageTitle;
			set
			{
				if (_messageTitle == value) return;
				_messageTitle = value;
				RaisePropertyChanged(() => MessageTitle);
			}
		}

		/// <summary>
		/// A new collection is built on each read. An item with no StartDate counts as started and
		/// sorts as if it started now, so it lands above items whose start dates are past.
		/// </summary>
		public ObservableCollection<Notification> ActiveNotifications =>
			Notifications.Where(x => !x.StartDate.HasValue || x.StartDate <= DateTime.Now)
				.OrderByDescending(x => x.StartDate ?? DateTime.Now)
				.ToObservableCollection();
		#endregion Properties

		DelegateCommand<Notification> _markReadCommand;
		/// <summary>
		/// Can-execute is false while a mark-read is in progress, which disables bound controls.
		/// </summary>
		public DelegateCommand<Notification> MarkReadCommand =>
			_markReadCommand ??= new DelegateCommand<Notification>((item) => ExecuteMarkReadCommand(item), (i) => !MarkReadCommand.IsActive);

		public NotificationListDialogViewModel(INotificationManager notificationManager)
		{
			_notificationManager = notificationManager;
			Notifications = new ObservableCollection<Notification>();
			CancelOnEscKey = true;

			LoadData();
		}

		INotificationManager _notificationManager;

		void LoadData()
		{
			var notifications = _notificationManager.NotificationList;

			Notifications = _mapper.Map<ObservableCollection<Notification>>(notifications).ToObservableCollection();
		}

		void ExecuteMarkReadCommand(Notification item)
		{
			// Stops a second execution that arrives before the first finishes.
			if (MarkReadCommand.IsActive)
				return;

			MarkReadCommand.IsActive = true;
			MarkReadCommand.RaiseCanExecuteChanged();

			try
			{
				_notificationManager.MarkRead(item);

				LoadData();
			}
			finally
			{
				// In finally so a throwing MarkRead cannot leave the command disabled.
				MarkReadCommand.IsActive = false;
				MarkReadCommand.RaiseCanExecuteChanged();
			}
		}
	}
}
