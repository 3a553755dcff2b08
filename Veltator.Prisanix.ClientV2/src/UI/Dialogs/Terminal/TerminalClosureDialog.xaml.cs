/*
 * Loads the dialog's XAML layout, then gives the tax and item lists their row templates in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminalClosureDialog : AbsoluteLayout
    {
        public TerminalClosureDialog ()
        {
            InitializeComponent ();
            // Must follow InitializeComponent, which creates taxList and itemList.
            BindableLayout.SetItemTemplate(taxList, CreateTaxRowTemplate());
            BindableLayout.SetItemTemplate(itemList, CreateItemTemplate());
        }
    }
}
