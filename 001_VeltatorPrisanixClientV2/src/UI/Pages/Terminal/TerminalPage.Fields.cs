using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    /// <summary>
    /// The fields of the template loaders: the objects above the template, nearest first.
    /// </summary>
    public partial class TerminalPage : ContentPage
    {
        private sealed partial class fx
        {
            internal object[] parentValues;
        }

        private sealed partial class QuickMenuItemTemplate
        {
            internal object[] parentValues;
        }
    }
}
