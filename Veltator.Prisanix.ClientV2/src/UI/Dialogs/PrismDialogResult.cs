using System;
using Prism.Services.Dialogs;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
    /// <summary>
    /// The result that DialogDrawerService hands to a dialog's caller.
    /// </summary>
    public class PrismDialogResult : IDialogResult
    {
        public Exception Exception { get; set; }

        public IDialogParameters Parameters { get; set; }
    }
}
