/*
 * Sets the keyboard return key of the price and quantity entries when the dialog gets a parent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class TerminalItemDialog : AbsoluteLayout
    {
		protected override async void OnPropertyChanged (string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);
			if (propertyName == "Parent") {
				// BindingContext must already be a TerminalItemDialogViewModel when Parent
				// changes, or the cast throws.
				bool isFreeEntryMode = (((TerminalItemDialogViewModel)BindingContext).Parameter.IsFreeEntryMode);
				// In free-entry Price mode, cijena shows Send and kolicina Default; outside
				// free-entry mode both show Default.
				cijena.ReturnType = (isFreeEntryMode && this.mode == ItemSelectionMode.Price) ? ReturnType.Send : ReturnType.Default;
				kolicina.ReturnType = (isFreeEntryMode && this.mode == ItemSelectionMode.Quantity) ? ReturnType.Send : ReturnType.Default;
			}
		}
    }
}
