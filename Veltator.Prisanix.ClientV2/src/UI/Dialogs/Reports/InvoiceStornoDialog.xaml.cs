/*
 * Code-behind for an AbsoluteLayout whose content is defined in compiled XAML markup.
 */
using Veltator.Prisanix.ClientV2.UI.Controls;
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Services.Dialogs.Xaml;
using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvoiceStornoDialog : AbsoluteLayout
	{
        public InvoiceStornoDialog()
        {
            // Builds the children from the XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
