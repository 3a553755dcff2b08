/*
 * Code-behind of the user dialog, a StackLayout whose content InitializeComponent loads from XAML.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup
{
    public partial class UserDialog : StackLayout
    {
        public UserDialog()
        {
            InitializeComponent();
        }
    }
}
