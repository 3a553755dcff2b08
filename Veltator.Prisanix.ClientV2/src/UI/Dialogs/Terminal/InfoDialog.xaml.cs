/*
 * Dialog view whose content comes from paired XAML, placed with absolute layout.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class InfoDialog : AbsoluteLayout
    {
        public InfoDialog()
        {
            // Loads the XAML-declared child views.
            InitializeComponent();
        }
    }
}
