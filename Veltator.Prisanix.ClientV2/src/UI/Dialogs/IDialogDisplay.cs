/*
 * Exposes a Prism dialog service and a settable flag for whether a dialog is showing.
 */
using Prism.Services.Dialogs;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
    public interface IDialogDisplay
    {
        bool IsDialogShowing { get; set; }

        IDialogService DialogService { get; }
    }
}
