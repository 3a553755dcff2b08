/*
 * Loads the dialog's XAML layout into this AbsoluteLayout, keeps references to its named root and
 * notification list, and provides static accessors that read the active notifications and close
 * command from a NotificationListDialogViewModel. Each accessor pairs its value with a validity
 * flag, so a null view model gives the default tuple (null, false) instead of throwing.
 */
using System.Collections.ObjectModel;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.ViewModels.Notifications;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
	[XamlFilePath("UI\\Dialogs\\Terminal\\NotificationListDialog.xaml")]
	public partial class NotificationListDialog : AbsoluteLayout
	{
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private AbsoluteLayout notificationListDialog;
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private CollectionView notifications;

		private void __InitComponentRuntime()
		{
			// Must run before the lookups below, since FindByName only finds names once the XAML
			// tree has been loaded into this instance.
			Extensions.LoadFromXaml(this, typeof(NotificationListDialog));
			notificationListDialog = this.FindByName<AbsoluteLayout>("notificationListDialog");
			notifications = this.FindByName<CollectionView>("notifications");
		}

		private static (ObservableCollection<Notification> value, bool valid) GetActiveNotifications(NotificationListDialogViewModel source)
		{
			var target = source;
			if (source != null)
				return (target.ActiveNotifications, true);
			return default;
		}

		/// <summary>
		/// Returns the view model unchanged; a null input gives null.
		/// </summary>
		private static object GetNotificationsSource(NotificationListDialogViewModel source) => source;

		private static (DelegateCommand value, bool valid) GetCloseDialogCommand(NotificationListDialogViewModel source)
		{
			var target = source;
			if (source != null)
				return (target.CloseDialogCommand, true);
			return default;
		}

		private static object GetCloseDialogSource(NotificationListDialogViewModel source) => source;
	}
}
