/*
 * Keeps a dialog that focuses the price or quantity entry 300 ms after each popup-opened event,
 * choosing by the selection mode read at construction, which the return-key code also reads.
 * Numeric entries fall back to "0" when cleared while typing or left empty on losing focus.
 */
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using DryIoc;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TerminalItemDialog : AbsoluteLayout {
		private ItemSelectionMode mode;

		public TerminalItemDialog(IApplicationManager applicationManager) {
			InitializeComponent();
			this.mode = applicationManager.LocalAppSettings.ItemSelectionMode;
			App.AppContainer.Resolve<Prism.Events.IEventAggregator>().GetEvent<Veltator.Prisanix.ClientV2.Events.PopupDialogOpenedEvent>().Subscribe(async () => {
				await System.Threading.Tasks.Task.Delay(300);
				if (this.mode == ItemSelectionMode.Price) this.cijena.Focus();
				else
					this.kolicina.Focus();
			});
		}

		private void numberInput_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			Xamarin.Forms.Entry entry;
			// Whitespace counts as blank here, so deleting the only digit of "5" shows "0" at
			// once.
			if (string.IsNullOrWhiteSpace(e.NewTextValue) && (entry = (sender as Xamarin.Forms.Entry)) != null)
			{
				entry.Text = "0";
			}
		}

		private void android_FocusChange(object sender, EventArgs e)
		{
			setZeroOnFocusLost(sender);
		}

		private void numberInput_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
		{
			// Android reaches the shared reset through android_FocusChange instead.
			if (Xamarin.Forms.Device.RuntimePlatform != "UWP")
			{
				return;
			}
			setZeroOnFocusLost(sender);
		}

		private void setZeroOnFocusLost(object sender)
		{
			Xamarin.Forms.Entry entry = (sender as Xamarin.Forms.Entry);
			// An entry that still has focus is left as it is.
			if (entry != null && string.IsNullOrEmpty(entry.Text) && !entry.IsFocused)
			{
				entry.Text = "0";
			}
		}
	}
}
