/*
 * Code-behind for an AbsoluteLayout whose constructor builds its XAML-declared child views.
 */
namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
	public partial class PayCekPaymentStatusDialog : Xamarin.Forms.AbsoluteLayout
	{
		public PayCekPaymentStatusDialog()
		{
			InitializeComponent();
		}
	}
}
