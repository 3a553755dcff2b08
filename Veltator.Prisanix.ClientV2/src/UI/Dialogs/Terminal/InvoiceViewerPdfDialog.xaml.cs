namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// Code-behind only; the preview and the operations are bound from the view model.
    /// </summary>
    public partial class InvoiceViewerPdfDialog : Xamarin.Forms.AbsoluteLayout
    {
        public InvoiceViewerPdfDialog()
        {
            InitializeComponent();
        }
    }
}
