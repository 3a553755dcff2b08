using Xamarin.Forms;
using Prism.Services.Dialogs.Xaml;
using Prism.Mvvm;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal

{
	public partial class DebugDialog : StackLayout
	{
		public DebugDialog()
		{
			// Loads the XAML, which sets the view model bindings and dialog sizing.
			this.InitializeComponent();
		}
	}
}
