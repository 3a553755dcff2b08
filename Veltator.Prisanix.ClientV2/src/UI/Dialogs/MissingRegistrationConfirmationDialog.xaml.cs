/*
 * Code-behind for a XAML-defined stack layout whose only logic is loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
	public partial class MissingRegistrationConfirmationDialog : Xamarin.Forms.StackLayout
	{	
		public MissingRegistrationConfirmationDialog ()
		{
			// Loads the views declared in the XAML file; without this call they never appear.
			InitializeComponent ();
		}
	}
}
