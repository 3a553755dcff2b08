using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Ioc;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
    /// <summary>
    /// Asks before cancelling (storno) an invoice: a local one, or one that only the server holds,
    /// whose whole document GetInvoiceAsync brings. Storno makes the negative invoice through the
    /// invoice service and closes with it; an invoice already cancelled is refused, as
    /// CanStornoConverter hides its Storno button, and so is a storno itself.
    /// </summary>
    public class InvoiceStornoDialogViewModel : DialogViewModelBase<Invoice>
    {
        private DelegateCommand _stornoCommand;
        public DelegateCommand StornoCommand => _stornoCommand ?? (_stornoCommand = new DelegateCommand(ExecuteStorno, () => !StornoCommand.IsActive));

        public InvoiceStornoDialogViewModel()
        {
            SubmitDelegateCommand = StornoCommand;
            SubmitOnEndKey = true;
            CancelOnEscKey = true;
        }

        private async void ExecuteStorno()
        {
            if (StornoCommand.IsActive)
                return;
            StornoCommand.IsActive = true;
            StornoCommand.RaiseCanExecuteChanged();
            try
            {
                var invoiceService = ContainerLocator.Container.Resolve<IInvoiceService>();
                var local = await invoiceService.GetByClientIDAsync(Parameter.ClientID);
                var original = local ?? await GetServerInvoice(Parameter.ID);
                if (original.Storno != null || original.StornoReferenceClientID != null)
                {
                    await UserDialogs.Instance.AlertAsync($"Račun {original.InvoiceNumberFormated} je već storniran ili je i sam storno.", "Storno", "U redu");
                    return;
                }
                var storno = await invoiceService.StornoAsync(original);
                if (local == null)
                    await SendServerInvoice(original);
                await Print(storno);
                CloseDialog(storno);
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync("Račun nije storniran: " + ex.Message, "Storno", "U redu");
            }
            finally
            {
                StornoCommand.IsActive = false;
                StornoCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The storno's receipt, in the format of the printer settings, on the default printer.
        /// </summary>
        private async Task Print(Invoice storno)
        {
            var printService = ContainerLocator.Container.Resolve<IPrintService>();
            if (printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting))
                await printService.Print(new InvoicePrintable(storno, printerSetting.PrintFormat, PrintPreviewOperation.Print, _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true), printer, printerSetting);
        }

        /// <summary>
        /// The server's invoice with its lines, taxes and tags.
        /// </summary>
        private async Task<Invoice> GetServerInvoice(long id)
        {
            var data = await _posClient.GetInvoiceAsync(id);
            var invoice = _mapper.Map<Invoice>(data);
            invoice.Tags = data.Tags?.Select(tag => new InvoiceTag { TagID = tag, ClientInvoiceID = invoice.ClientID }).ToList();
            return invoice;
        }

        /// <summary>
        /// The server's invoice goes back marked cancelled; the service keeps only local ones.
        /// </summary>
        private async Task SendServerInvoice(Invoice invoice)
        {
            var data = _mapper.Map<InvoiceEditData>(invoice);
            data.Details = _mapper.Map<List<InvoiceDetailEditData>>(invoice.Details);
            data.TaxDetails = _mapper.Map<List<InvoiceTaxEditData>>(invoice.TaxDetails);
            data.Tags = invoice.Tags?.Select(tag => tag.TagID).ToList();
            await _posClient.InsertInvoiceAsync(new InsertInvoiceModel { SessionID = _posClient.SessionID, Data = data, ClientRequestTime = DateTimeOffset.Now });
        }
    }
}
