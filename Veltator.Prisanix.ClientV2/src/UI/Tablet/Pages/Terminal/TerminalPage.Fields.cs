using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    /// <summary>
    /// The field of the side-menu template loader: the objects above the template, nearest first.
    /// </summary>
    public partial class TerminalPage : ContentPage
    {
        private sealed partial class QuickMenuItemTemplate
        {
            internal object[] parentValues;
        }
    }
}
