/*
 * Carries a dialog's title, its message and whether the user may close it.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class AlertDialogData
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsCloseDialogAllowed { get; set; }
    }
}
