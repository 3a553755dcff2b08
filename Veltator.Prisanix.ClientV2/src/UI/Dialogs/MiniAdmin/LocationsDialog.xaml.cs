/*
 * Code-behind for a compiled-XAML absolute layout whose only work is loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationsDialog : AbsoluteLayout
    {
        /// <summary>
        /// InitializeComponent builds the child views declared in the XAML.
        /// </summary>
        public LocationsDialog() => InitializeComponent();
    }
}
