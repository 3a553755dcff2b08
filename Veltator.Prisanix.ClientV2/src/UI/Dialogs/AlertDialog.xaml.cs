/*
 * Code-behind for a dialog whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertDialog
    {
        public AlertDialog()
        {
            // Builds the XAML-defined elements; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
