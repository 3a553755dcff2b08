using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Ioc;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
    /// <summary>
    /// Asks before cancelling (storno) an invoice: a local one, or one that only the server holds,
    /// whose whole document GetInvoiceAsync brings. Storno makes the negative invoice through the
    /// invoice service and closes with it; an invoice already cancelled is refused, as
    /// CanStornoConverter hides its Storno button.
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
                var original = await invoiceService.GetByClientIDAsync(Parameter.ClientID) ?? await GetServerInvoice(Parameter.ID);
                if (original.Storno != null)
                {
                    await UserDialogs.Instance.AlertAsync($"Račun {original.InvoiceNumberFormated} je već storniran.", "Storno", "U redu");
                    return;
                }
                CloseDialog(await invoiceService.StornoAsync(original));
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
        /// The server's invoice with its lines, taxes and tags.
        /// </summary>
        private async Task<Invoice> GetServerInvoice(long id)
        {
            var data = await _posClient.GetInvoiceAsync(id);
            var invoice = _mapper.Map<Invoice>(data);
            invoice.Tags = data.Tags?.Select(tag => new InvoiceTag { TagID = tag, ClientInvoiceID = invoice.ClientID }).ToList();
            return invoice;
        }
    }
}
