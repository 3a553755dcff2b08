/*
 * Builds the company-settings dialog view. Its constructor only loads the XAML-compiled layout
 * through InitializeComponent and does no other setup.
 */
using Veltator.Prisanix.ClientV2.UI.Dialogs.Base;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin.AdminCompanySettingsDialogViewModel;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminCompanySettingsDialog : AbsoluteLayout, IDialogAware
	{
		public AdminCompanySettingsDialog()
		{
			InitializeComponent();
		}
	}
}
