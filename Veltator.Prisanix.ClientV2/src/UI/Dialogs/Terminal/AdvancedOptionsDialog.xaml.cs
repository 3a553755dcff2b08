/*
 * Code-behind for a stack layout built from XAML markup that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedOptionsDialog : StackLayout
    {
        public AdvancedOptionsDialog()
        {
          // Builds the child views declared in the paired XAML; without this call the layout stays
          // empty.
          InitializeComponent();
        }
    }

}
