/*
 * Code-behind of the unit-of-measure dialog: an AbsoluteLayout whose XAML is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitOfMeasureDialog : AbsoluteLayout
    {
        public UnitOfMeasureDialog() => InitializeComponent();
    }
}
