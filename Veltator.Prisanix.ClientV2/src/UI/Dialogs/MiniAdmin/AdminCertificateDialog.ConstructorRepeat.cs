/*
 * Code-behind for the certificate dialog layout; it only builds the XAML-compiled view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminCertificateDialog : AbsoluteLayout
    {
        public AdminCertificateDialog()
        {
            InitializeComponent();
        }
    }
}
