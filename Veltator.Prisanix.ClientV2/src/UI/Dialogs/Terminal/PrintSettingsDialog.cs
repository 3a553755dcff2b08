/*
 * Partial AbsoluteLayout whose constructor builds its child views from the paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class PrintSettingsDialog : AbsoluteLayout
    {
        public PrintSettingsDialog()
        {
            // Generated XAML loader; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}
