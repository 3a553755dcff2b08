/*
 * Creates, loads, cancels and uploads quotations, reusing the invoice service's static helpers to
 * build the document, take a number, sum the taxes and upload. NewAsync maps an invoice-style
 * document to a quotation and links the company and location headers. Under the quotation-counter
 * semaphore it then takes the next number, formats it, adds a protection code when fiscal and
 * inserts the quotation. Finally it uploads the quotation and records whether it was sent. Loading
 * reads the header, details and taxes separately by client ID and links the headers again, and the
 * storno-by-ID path relies on this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.Security;
using Veltator.Prisanix.ClientV2.Sync;

namespace Veltator.Prisanix.ClientV2.Quotations
{
    /// <summary>
    /// Issues quotations as the invoice service issues invoices (the lines and taxes are an
    /// invoice's), numbered by their own counter; they are fiscalized, with a protection code, when
    /// the company fiscalizes quotations (Company.FiscalizeQuotations). A storno marks the
    /// quotation cancelled and sends it again.
    /// </summary>
    public class QuotationService : IQuotationService
    {
        private readonly IDatabaseConfig _databaseConfig;
        private readonly ISettings _settings;
        private readonly ISynchronization _synchronization;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;

        public QuotationService(IDatabaseConfig databaseConfig, ISettings settings, ISynchronization synchronization, IMapper mapper, ILogService logService)
        {
            _databaseConfig = databaseConfig;
            _settings = settings;
            _synchronization = synchronization;
            _mapper = mapper;
            _logService = logService;
        }

        public async Task<Quotation> GetByClientIDAsync(string clientID)
        {
            var connection = _databaseConfig.AsyncConnection;
            // Quotations are found by their client-side ID rather than the database ID, and an
            // unknown ID returns null before any detail or tax is read.
            var quotation = await connection.Table<Quotation>().FirstOrDefaultAsync(x => x.ClientID == clientID);
            if (quotation == null)
                return null;
            quotation.Details = await connection.Table<QuotationDetail>().Where(x => x.ClientQuotationID == clientID).ToListAsync();
            quotation.Taxes = await connection.Table<QuotationTax>().Where(x => x.ClientQuotationID == clientID).ToListAsync();
            // The database gives the time back in UTC; the quotation is printed in Croatian time.
            quotation.InsertTime = quotation.InsertTime.ToCroatianTimeOffset();
            await Link(quotation);
            return quotation;
        }

        public Task InsertAsync(Quotation data)
        {
            // The header, details and taxes are written in one transaction, so a failure leaves
            // none of them stored.
            return _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
            {
                // The header is inserted first because data.ID is read right after and copied into
                // every detail and tax as its key.
                connection.Insert(data);
                data.Details?.ForEach(x => { x.QuotationID = data.ID; x.ClientQuotationID = data.ClientID; });
                data.Taxes?.ForEach(x => { x.QuotationID = data.ID; x.ClientQuotationID = data.ClientID; });
                // Details and taxes are merged into one sequence, skipping a null list, and
                // inserted without a nested transaction, since one is already open.
                connection.InsertAll(new IEnumerable<object>[] { data.Details, data.Taxes }.Where(x => x != null).SelectMany(x => x), false);
            });
        }

        public async Task<Quotation> StornoAsync(string clientID)
        {
            // Loads the quotation with its details, taxes and linked headers before cancelling it.
            return await StornoAsync(await GetByClientIDAsync(clientID));
        }

        public async Task<Quotation> StornoAsync(Quotation original)
        {
            // A quotation can be cancelled only once, and any non-null Storno value counts as
            // already cancelled.
            if (original.Storno != null)
                throw new InvalidOperationException("Ponuda je već stornirana.");
            original.Storno = 1;
            original.StornoTime = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();
            // Only the header row is updated. The quotation is then marked dirty so
            // synchronization sends it again, and an upload is tried at once.
            await _databaseConfig.AsyncConnection.UpdateAsync(original);
            _synchronization.MarkDirtyQuotation(original.ClientID);
            await InvoiceService.UploadAsync(_databaseConfig, _logService, null, original.ClientID, () => _synchronization.SyncQuotation(original.ClientID));
            return original;
        }

        public async Task<Quotation> NewAsync(IEnumerable<TerminalItem> terminalItemList, QuotationOptions quotationOptions)
        {
            var company = _settings.Company;
            var quotation = _mapper.Map<Quotation>(await InvoiceService.NewDocumentAsync(_databaseConfig, _settings, terminalItemList, quotationOptions));
            // A company with no setting for this is recorded as 0.
            quotation.FiscalizeQuotationsType = company.FiscalizeQuotations ?? 0;
            // The quotation is fiscal only when the company fiscalizes quotations and both the
            // company and the location are fiscal; otherwise it gets no protection code.
            quotation.IsFiscal = company.FiscalizeQuotations == (int)QuotationFiscalizationTypes.Fiscalize && company.IsFiscal && _settings.Location.IsFiscal;
            await Link(quotation);

            // The helper supplies TakeNumberAsync with the next number, the setter that stores it
            // and RollbackInvoiceNumber for when the callback fails.
            var counter = new QuotationsCounterHelper(_databaseConfig);
            await InvoiceService.TakeNumberAsync(_synchronization.QuotationsCountersSemaphore, counter.GetNextQuotationNumber, x => counter.CurrentQuotationNumber = x, counter.RollbackInvoiceNumber, async number =>
            {
                quotation.QuotationNumber = number;
                // For example, number 17 at location code P1 on terminal 2 gives 17/P1/2.
                quotation.QuotationNumberFormatted = $"{number}/{quotation.LocationCode}/{quotation.TerminalCode}";
                // The protection code takes the number as input, so it is made only after the
                // number is taken and before the insert, which saves it with the quotation.
                if (quotation.IsFiscal)
                    quotation.ProtectionCode = ProtectionCodeGenerator.Generate(_databaseConfig, quotation.CompanyOIB, quotation.InsertTime, quotation.QuotationNumber, quotation.LocationCode, quotation.TerminalCode, quotation.TotalAmount);
                await InsertAsync(quotation);
            });
            // The upload runs only after the numbered quotation has been stored.
            await Upload(quotation);
            return quotation;
        }

        public Task<IEnumerable<QuotationTax>> GetTaxSummaryAsyncModels(Quotation data)
        {
            // The details are mapped to invoice details so the invoice tax summary can be used
            // with the quotation's discount. Nothing is awaited, so the returned task is already
            // complete.
            var taxes = InvoiceService.GetTaxSummary(_mapper.Map<List<InvoiceDetail>>(data.Details), data.Discount);
            return Task.FromResult<IEnumerable<QuotationTax>>(_mapper.Map<List<QuotationTax>>(taxes));
        }

        /// <summary>
        /// The headers of the company and the location, which the quotation doesn't store.
        /// </summary>
        private async Task Link(Quotation quotation)
        {
            var creditCards = await _databaseConfig.AsyncConnection.Table<CreditCard>().ToListAsync();
            // This takes the first printer setting's line width, which is null when no printer
            // setting exists.
            var printerSetting = _databaseConfig.ConnectionWithLock.Table<PrinterSetting>().FirstOrDefault();
            new InvoiceDataLinker(_settings.Company, _settings.CompanySettings, _settings.Location, creditCards).LinkQuotation(quotation, printerSetting?.LineWidth);
        }

        private async Task Upload(Quotation quotation)
        {
            // UploadAsync reports success. On success the JIR returned by synchronization is
            // stored on the quotation, and otherwise IsSentLater is set.
            quotation.IsSentLater = !await InvoiceService.UploadAsync(_databaseConfig, _logService, "Quotations", quotation.ClientID, async () => quotation.JIR = await _synchronization.SyncQuotation(quotation.ClientID));
            // After an upload attempt the two flags always hold opposite values.
            quotation.IsSentToServer = !quotation.IsSentLater;
        }
    }
}
