/*
 * Shows a printable's preview and runs the operations its AllowedOperations flags permit. Opening
 * reads the preview bytes once, as PDF data or as UTF-8 text depending on the format, then raises
 * the flag properties that depend on Parameter. Print, storno, share and save go through Run,
 * which keeps each command to one run at a time and shows an alert on failure. Sharing and saving
 * first turn a POS printable into its PDF form. Storno and invoice-from-quotation close the dialog
 * when they are done.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// Previews the printable it is opened with (the POS text, or the PDF) and offers what the
    /// printable allows (AllowedOperations): printing on the default printer, the storno of a
    /// local invoice not yet cancelled (its receipt printed), sharing and saving it as a PDF, and
    /// an invoice from a quotation that can still have one (InvoiceFromQuotationEvent).
    /// </summary>
    public class InvoiceViewerPdfDialogViewModel : DialogViewModelBase<IPrintable>
    {
        private readonly IPrintService _printService;
        private readonly IInvoiceService _invoiceService;
        private string _previewText;
        private byte[] _pdfPreview;

        public InvoiceViewerPdfDialogViewModel(IPrintService printService, IInvoiceService invoiceService)
        {
            _printService = printService;
            _invoiceService = invoiceService;
            CancelOnEscKey = true;
            // Each command passes itself to Run, whose IsActive check drops taps while a run is
            // still going.
            PrintCommand = new DelegateCommand(async () => await Run(PrintCommand, () => Print(Parameter)));
            StornoCommand = new DelegateCommand(async () => await Run(StornoCommand, Storno));
            ShareCommand = new DelegateCommand(async () => await Run(ShareCommand, () => _printService.SharePdfPrintable(AsPdf(), PrinterSettings)));
            SaveCommand = new DelegateCommand(async () => await Run(SaveCommand, () => _printService.DownloadPdfPrintable(AsPdf(), PrinterSettings)));
            // Publishing and closing need no awaiting, so this command does not go through Run.
            InvoiceFromQuotationCommand = new DelegateCommand(InvoiceFromQuotation);
        }

        public DelegateCommand PrintCommand { get; }
        public DelegateCommand StornoCommand { get; }
        public DelegateCommand ShareCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand InvoiceFromQuotationCommand { get; }

        /// <summary>
        /// False while no Parameter is set, so the bindings see no PDF before the dialog opens.
        /// </summary>
        public bool IsPdf => Parameter?.PrintFormat == PrintFormat.pdf;
        public string PreviewText { get => _previewText; private set { _previewText = value; OnPropertyChanged(); } }
        public byte[] PdfPreview { get => _pdfPreview; private set { _pdfPreview = value; OnPropertyChanged(); } }

        public bool CanPrint => Allows(PrintPreviewOperation.Print) || Allows(PrintPreviewOperation.PrintA4);
        /// <summary>
        /// Storno needs an invoice whose Storno and StornoReferenceClientID are both null; any
        /// other printable, quotations included, never qualifies.
        /// </summary>
        public bool CanStorno => Allows(PrintPreviewOperation.Storno) && Parameter is IPrintableInvoice printable && printable.Invoice.Storno == null && printable.Invoice.StornoReferenceClientID == null;
        public bool CanShare => Allows(PrintPreviewOperation.Share);
        public bool CanSave => Allows(PrintPreviewOperation.Save);
        public bool CanCreateInvoiceFromQuotation => Allows(PrintPreviewOperation.InvoiceFromQuotation) && Parameter is IPrintableQuotation printable && printable.Quotation.CanShowInvoiceButton;

        private PrinterSetting PrinterSettings => _applicationManager.PrinterSettings;

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            var data = Parameter.GetPrintPreviewData(PrinterSettings);
            // The same bytes are either the PDF to show or POS text decoded as UTF-8.
            if (IsPdf)
                PdfPreview = data;
            else
                PreviewText = Encoding.UTF8.GetString(data);
            // These getters read Parameter, which base.OnDialogOpened has just set, so their
            // bindings are refreshed by hand.
            foreach (var name in new[] { nameof(IsPdf), nameof(CanPrint), nameof(CanStorno), nameof(CanShare), nameof(CanSave), nameof(CanCreateInvoiceFromQuotation) })
                OnPropertyChanged(name);
        }

        /// <summary>
        /// A null Parameter allows nothing, so every Can* property is false until the dialog opens.
        /// </summary>
        private bool Allows(PrintPreviewOperation operation) => Parameter != null && Parameter.AllowedOperations.HasFlag(operation);

        /// <summary>
        /// A PosPrintable is converted with its AsPdf; any other printable, or a null conversion,
        /// passes through unchanged.
        /// </summary>
        private IPrintable AsPdf() => (Parameter as PosPrintable)?.AsPdf() ?? Parameter;

        private Task<bool> Print(IPrintable printable)
        {
            // With no default printer nothing prints and the result is false, which Run ignores.
            return _printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting) ? _printService.Print(printable, printer, printerSetting) : Task.FromResult(false);
        }

        /// <summary>
        /// Asks first; the storno's receipt prints as the original did, and the preview closes.
        /// </summary>
        private async Task<bool> Storno()
        {
            // The cast holds because CanStorno required an IPrintableInvoice.
            var invoice = ((IPrintableInvoice)Parameter).Invoice;
            if (!await UserDialogs.Instance.ConfirmAsync($"Stornirati račun {invoice.InvoiceNumberFormated}?", "Storno", "Da", "Ne"))
                return false;
            // If StornoAsync throws, Run shows the message and the dialog stays open.
            var storno = await _invoiceService.StornoAsync(invoice);
            // The new receipt keeps the original's format and the company logo if there is one,
            // and it anchors the footer only when that setting is true.
            await Print(new InvoicePrintable(storno, Parameter.PrintFormat, PrintPreviewOperation.Print, _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true));
            CloseDialog();
            return true;
        }

        private void InvoiceFromQuotation()
        {
            _eventAggregator.GetEvent<InvoiceFromQuotationEvent>().Publish(((IPrintableQuotation)Parameter).Quotation);
            CloseDialog();
        }

        /// <summary>
        /// One run of the operation at a time; a failure is shown.
        /// </summary>
        private async Task Run(DelegateCommand command, Func<Task<bool>> operation)
        {
            if (command.IsActive)
                return;
            command.IsActive = true;
            try
            {
                await operation();
            }
            catch (Exception ex)
            {
                // The alert uses the printable's DocumentTitle as its heading.
                await UserDialogs.Instance.AlertAsync(ex.Message, Parameter.DocumentTitle, "U redu");
            }
            finally
            {
                command.IsActive = false;
            }
        }
    }
}
