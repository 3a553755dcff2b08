/*
 * Exposes a Prism dialog service as the drawer service, a Telerik RadSideDrawer, and a settable
 * dialog-showing flag.
 */
using Prism.Services.Dialogs;
using Telerik.XamarinForms.Primitives;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
    public interface IDrawerDisplay
    {
        IDialogService DrawerService { get; }

        RadSideDrawer Drawer { get; }

        bool IsDialogShowing { get; set; }
    }
}
