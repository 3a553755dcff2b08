/*
 * Turns the terminal's item lines into stored invoices and stornos. NewDocumentAsync builds the
 * common document, with GetDetailsAsync adding each line's taxes and GetTaxSummary grouping them.
 * IssueAsync then fills in the headers and takes a number under the counters' semaphore. Inside
 * that lock it sets the number and, for fiscal invoices, the protection code, and inserts all rows
 * in one transaction. Only after the lock is released does it upload. NewDocumentAsync,
 * TakeNumberAsync and UploadAsync are internal static so that the quotation code can reuse the
 * same steps. Upload failures are logged and never rethrown, so an issued invoice is always
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloneExtensions;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.DataAccess.Repositories;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.Security;
using Veltator.Prisanix.ClientV2.Sync;

namespace Veltator.Prisanix.ClientV2.Invoices
{
    /// <summary>
    /// Issues invoices from the terminal's lines: each line with the taxes of its item, the next
    /// number of the year, the protection code (ZKI), the rows in the local database and the upload
    /// that brings back the JIR; a server that can't be reached leaves the invoice to the next sync,
    /// marked as sent later. A storno is a negative copy linked to its original, which is marked
    /// cancelled and sent again.
    /// </summary>
    public class InvoiceService : IInvoiceService
    {
        /// <summary>
        /// The config's AsyncConnection is the one shared database connection used for every read
        /// and write here.
        /// </summary>
        private readonly IDatabaseConfig _databaseConfig;
        private readonly ISettings _settings;
        /// <summary>
        /// Provides the counters' semaphore and the calls that send invoices and quotations to the
        /// server.
        /// </summary>
        private readonly ISynchronization _synchronization;
        /// <summary>
        /// Only PrinterSettings is read from it, when an invoice is issued.
        /// </summary>
        private readonly IApplicationManager _applicationManager;
        private readonly ILogService _logService;

        /// <summary>
        /// Normally built once by the container as the single IInvoiceService.
        /// </summary>
        public InvoiceService(IDatabaseConfig databaseConfig, ISettings settings, ISynchronization synchronization, IApplicationManager applicationManager, ILogService logService)
        {
            _databaseConfig = databaseConfig;
            _settings = settings;
            _synchronization = synchronization;
            _applicationManager = applicationManager;
            _logService = logService;
        }

        /// <summary>
        /// Returns null when no invoice with that ClientID is stored locally. Otherwise it attaches
        /// the lines, taxes and tags found by ClientInvoiceID, which links rows to an invoice
        /// without depending on the local numeric ID.
        /// </summary>
        public async Task<Invoice> GetByClientIDAsync(string clientID)
        {
            // The repository and the table queries below all use the same connection.
            var connection = _databaseConfig.AsyncConnection;
            var invoice = await new InvoiceRepository(_databaseConfig).GetInvoiceByClientID(clientID);
            if (invoice == null)
                return null;
            invoice.Details = await connection.Table<InvoiceDetail>().Where(x => x.ClientInvoiceID == clientID).ToListAsync();
            invoice.TaxDetails = await connection.Table<InvoiceTax>().Where(x => x.ClientInvoiceID == clientID).ToListAsync();
            invoice.Tags = await connection.Table<InvoiceTag>().Where(x => x.ClientInvoiceID == clientID).ToListAsync();
            // The database gives the times back in UTC; the invoice is printed in Croatian time.
            invoice.InsertTime = invoice.InsertTime.ToCroatianTimeOffset();
            (invoice.DeliveryDate, invoice.PaymentDueDate) = (invoice.DeliveryDate?.ToCroatianTimeOffset(), invoice.PaymentDueDate?.ToCroatianTimeOffset());
            // The returned invoice carries its children and the shifted times; the stored rows
            // themselves are unchanged.
            return invoice;
        }

        /// <summary>
        /// The invoice with its lines, taxes and tags, in one transaction.
        /// </summary>
        public Task InsertAsync(Invoice data)
        {
            // The lines, taxes and tags either are all stored together with the header or none
            // are.
            return _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
            {
                // The header goes in first so that data.ID is known before the children are given
                // it below.
                connection.Insert(data);
                // Each child gets both keys: InvoiceID for the local row and ClientInvoiceID,
                // which GetByClientIDAsync and StornoAsync query by.
                data.Details?.ForEach(x => { x.InvoiceID = data.ID; x.ClientInvoiceID = data.ClientID; });
                data.TaxDetails?.ForEach(x => { x.InvoiceID = data.ID; x.ClientInvoiceID = data.ClientID; });
                data.Tags?.ForEach(x => { x.InvoiceID = data.ID; x.ClientInvoiceID = data.ClientID; });
                // Null lists are skipped, and the three lists are inserted as one sequence. The
                // false argument keeps InsertAll from opening its own transaction inside the one
                // already running.
                connection.InsertAll(new IEnumerable<object>[] { data.Details, data.TaxDetails, data.Tags }.Where(x => x != null).SelectMany(x => x), false);
            });
        }

        /// <summary>
        /// Loads the stored invoice with its children and stornos it.
        /// </summary>
        public async Task<Invoice> StornoAsync(string clientID)
        {
            return await StornoAsync(await GetByClientIDAsync(clientID));
        }

        /// <summary>
        /// A stored original is marked cancelled, stored and sent again; one that only the server
        /// holds comes back marked, for the caller to send.
        /// </summary>
        public async Task<Invoice> StornoAsync(Invoice original)
        {
            // A non-null Storno marks an invoice that has already been cancelled, so it can't be
            // cancelled twice.
            if (original.Storno != null)
                throw new InvalidOperationException("Račun je već storniran.");
            var connection = _databaseConfig.AsyncConnection;
            // An invoice given without its lines, for example one built from server data, has them
            // read locally by ClientID.
            original.Details = original.Details ?? await connection.Table<InvoiceDetail>().Where(x => x.ClientInvoiceID == original.ClientID).ToListAsync();
            // The storno begins as a copy of the original, including its lines. It then gets its
            // own identity and time, a link back to the original, and none of the original's
            // fiscal codes, print data, quotation link or sent state.
            var storno = original.GetClone();
            // Zero marks a row not yet inserted, so the copy becomes a new row and its number and
            // codes are issued anew in IssueAsync.
            storno.ID = 0;
            storno.ClientID = Guid.NewGuid().ToString();
            storno.InsertTime = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();
            storno.StornoReferenceClientID = original.ClientID;
            storno.StornoReferenceID = original.ID;
            storno.JIR = storno.ProtectionCode = storno.PrintableRawBase64 = storno.QuotationClientID = null;
            storno.QuotationID = null;
            storno.IsSentLater = storno.IsSentToServer = false;
            // The storno is attributed to the user who is logged in now, not to the user who
            // issued the original.
            SetUser(storno, _settings.User);
            // Every amount is the negation of the original's. For example, an original of 125.00
            // with 100.00 net gives a storno of -125.00 with -100.00 net, and the two sum to zero.
            storno.TotalAmount = -original.TotalAmount;
            storno.NetAmount = -original.NetAmount;
            storno.DiscountAmount = -original.DiscountAmount;
            storno.TaxFreeAmount = -original.TaxFreeAmount;
            storno.TaxNotApplicableAmount = -original.TaxNotApplicableAmount;
            // The cloned lines are negated in the same way, and their IDs are cleared so
            // InsertAsync adds them as new rows.
            foreach (var detail in storno.Details)
            {
                detail.ID = 0;
                detail.Quantity = -detail.Quantity;
                detail.DiscountAmount = -detail.DiscountAmount;
                detail.NetAmount = -detail.NetAmount;
                detail.Tax1Amount = -detail.Tax1Amount;
                detail.Tax2Amount = -detail.Tax2Amount;
                detail.TotalAmount = -detail.TotalAmount;
            }
            // The taxes are recomputed from the negated lines instead of being copied. Negative
            // line totals give negative base and tax amounts, with the same rates and the same
            // discount percent as the original.
            storno.TaxDetails = (await GetTaxSummaryAsync(storno)).ToList();
            // Only TagID is kept, so the storno's tag rows are new rows that InsertAsync links to
            // the storno.
            storno.Tags = (original.Tags ?? await connection.Table<InvoiceTag>().Where(x => x.ClientInvoiceID == original.ClientID).ToListAsync())
                .Select(x => new InvoiceTag { TagID = x.TagID }).ToList();
            // The storno is issued first. If issuing throws, the original below is left unmarked.
            await IssueAsync(storno);

            original.Storno = 1;
            original.StornoTime = storno.InsertTime;
            original.StornoUserID = _settings.User?.ID;
            // The original is only updated and re-sent when it is stored locally. One that only
            // the server holds is returned to the caller marked but not saved.
            if (await connection.Table<Invoice>().CountAsync(x => x.ClientID == original.ClientID) > 0)
            {
                await connection.UpdateAsync(original);
                // The original is marked dirty before it is sent again, so a failed upload still
                // leaves it for the sync. No table is passed, so its IsSentLater stays as it was.
                _synchronization.MarkDirty(original.ClientID);
                await UploadAsync(_databaseConfig, _logService, null, original.ClientID, () => _synchronization.SyncInvoice(original.ClientID));
            }
            return storno;
        }

        /// <summary>
        /// quotationClientID is stored on the invoice and then used by LinkQuotation, after
        /// issuing, to point that quotation back at this invoice.
        /// </summary>
        public async Task<Invoice> NewAsync(IEnumerable<TerminalItem> terminalItemList, InvoiceOptions invoiceOptions, string quotationClientID = null)
        {
            var invoice = await NewDocumentAsync(_databaseConfig, _settings, terminalItemList, invoiceOptions);
            invoice.QuotationClientID = quotationClientID;
            // An invoice is fiscal only when both the company and the location are fiscal.
            // Otherwise IssueAsync gives it no protection code.
            invoice.IsFiscal = _settings.Company.IsFiscal && _settings.Location.IsFiscal;
            invoice.InvoiceNumberingType = _settings.Location.InvoiceNumberingType;
            invoice.InvoiceType = invoiceOptions.InvoiceType.ToString();
            invoice.PaymentDueDate = invoiceOptions.PaymentDueDate;
            invoice.DeliveryDate = invoiceOptions.DeliveryDate;
            invoice.IsReverseCharge = invoiceOptions.IsReverseCharge;
            // Without tags in the options, the invoice gets an empty list, not null.
            invoice.Tags = (invoiceOptions.Tags ?? new List<Tag>()).Select(x => new InvoiceTag { TagID = x.ID }).ToList();
            await IssueAsync(invoice);
            await LinkQuotation(invoice);
            return invoice;
        }

        /// <summary>
        /// What an invoice and a quotation share: the company, location, terminal and cashier, the
        /// buyer, payment, comment and discount of the options, the lines and their taxes, the
        /// amounts.
        /// </summary>
        internal static async Task<Invoice> NewDocumentAsync(IDatabaseConfig databaseConfig, ISettings settings, IEnumerable<TerminalItem> terminalItemList, TerminalDocumentOptions options)
        {
            // Reads the company, location, terminal and user from settings without checks, so they
            // are expected to be set before any document is made.
            var company = settings.Company;
            var customer = options.Customer;
            var invoice = new Invoice
            {
                ClientID = Guid.NewGuid().ToString(),
                CompanyID = company.ID,
                CompanyOIB = company.OIB,
                IsTaxPayer = company.IsTaxPayer,
                LocationID = settings.Location.ID,
                LocationCode = settings.Location.Code,
                TerminalID = settings.Terminal.ID,
                TerminalCode = settings.Terminal.Code,
                InsertTime = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset(),
                PaymentMethodID = options.PaymentMethod,
                CreditCardID = options.PaymentMethod == PaymentMethod.Card ? options.CreditCardID : null,
                CustomerID = customer?.ID,
                CustomerName = customer?.Name,
                CustomerOIB = customer?.OIB,
                CustomerAddress = customer?.Address,
                CustomerCity = customer?.City,
                CustomerZipCode = customer?.ZipCode,
                Comment = options.Comment,
                Discount = options.DiscountPercent,
                Details = await GetDetailsAsync(databaseConfig, terminalItemList, company.IsTaxPayer)
            };
            // The amounts follow from the lines. For lines totalling 100.00 and a 10% discount,
            // DiscountAmount is 10.00 and TotalAmount is 90.00. A single 25% VAT line then has a
            // base of 100 × 0.9 / 1.25 = 72.00 and a tax of 18.00, so NetAmount is 90.00 − 18.00 =
            // 72.00.
            SetUser(invoice, settings.User);
            var amount = invoice.Details.Sum(x => x.TotalAmount);
            invoice.DiscountAmount = (amount * invoice.Discount / 100).Round(2);
            invoice.TotalAmount = amount - invoice.DiscountAmount;
            invoice.TaxDetails = GetTaxSummary(invoice.Details, invoice.Discount);
            invoice.NetAmount = invoice.TotalAmount - invoice.TaxDetails.Sum(x => x.TaxAmount);
            // For a company that pays no VAT, the whole total counts as not subject to tax.
            invoice.TaxNotApplicableAmount = company.IsTaxPayer ? 0 : invoice.TotalAmount;
            return invoice;
        }

        /// <summary>
        /// Synchronous underneath; the task only matches the interface.
        /// </summary>
        public Task<IEnumerable<InvoiceTax>> GetTaxSummaryAsync(Invoice data)
        {
            return Task.FromResult<IEnumerable<InvoiceTax>>(GetTaxSummary(data.Details, data.Discount));
        }

        /// <summary>
        /// The lines' taxes by tax and rate: each line's amount less the document discount, without
        /// its taxes, is the base of each of them.
        /// </summary>
        internal static List<InvoiceTax> GetTaxSummary(IEnumerable<InvoiceDetail> details, decimal discountPercent)
        {
            // Each line yields two entries, Tax1 and Tax2, that share one base. The base is the
            // line total reduced by the document discount with both tax rates taken out. Entries
            // without a tax ID are dropped, and the rest are grouped by ID, type and rate. Base
            // and tax are rounded only after summing, so two 62.50 lines at 25% give a base of
            // 100.00 and a tax of 25.00. A missing percent counts as 0.
            return details.SelectMany(x =>
            {
                var net = x.TotalAmount * (1 - discountPercent / 100) / (1 + ((x.Tax1Percent ?? 0) + (x.Tax2Percent ?? 0)) / 100);
                return new[] { (ID: x.Tax1ID, Type: x.Tax1Type, Percent: x.Tax1Percent ?? 0, Net: net), (ID: x.Tax2ID, Type: x.Tax2Type, Percent: x.Tax2Percent ?? 0, Net: net) };
            })
                .Where(x => x.ID != null)
                .GroupBy(x => (x.ID, x.Type, x.Percent))
                .Select(g => new InvoiceTax { TaxID = g.Key.ID.Value, TaxType = g.Key.Type, TaxPercent = g.Key.Percent, BaseAmount = g.Sum(x => x.Net).Round(2), TaxAmount = (g.Sum(x => x.Net) * g.Key.Percent / 100).Round(2) })
                .ToList();
        }

        /// <summary>
        /// A line for each terminal item, with the VAT (Tax1) and the consumption tax (Tax2) of the
        /// item's tax group, or its category's; a company that pays no VAT charges none.
        /// </summary>
        internal static async Task<List<InvoiceDetail>> GetDetailsAsync(IDatabaseConfig databaseConfig, IEnumerable<TerminalItem> terminalItemList, bool isTaxPayer)
        {
            // The lines follow the order of terminalItemList, one per item.
            var details = new List<InvoiceDetail>();
            foreach (var item in terminalItemList)
            {
                // The tax group is the category's when the item is set to use its category's group
                // and the category exists; otherwise it is the item's own. Without a matching tax
                // row, FirstOrDefault gives null and the line carries no taxes. When isTaxPayer is
                // false, the database is not queried at all.
                var tax = !isTaxPayer ? null : (await databaseConfig.AsyncConnection.QueryAsync<Tax>("select t.* from Items i left join ItemCategories c on c.ID = i.CategoryID "
                    + "join View_Taxes t on t.TaxGroupID = case when i.IsItemCategoryTaxGroup = 1 and c.ID is not null then c.TaxGroupID else i.TaxGroupID end where i.ID = ?", item.ID)).FirstOrDefault();
                // Both rates are taken out of the gross amount. An amount of 128.00 with 25% VAT
                // and 3% consumption tax gives a net of 100.00, a Tax1 of 25.00 and a Tax2 of
                // 3.00. Each line is rounded on its own, apart from the summary.
                var net = (item.Amount / (1 + ((tax?.PDVPercent ?? 0) + (tax?.PNPPercent ?? 0)) / 100)).Round(2);
                details.Add(new InvoiceDetail
                {
                    ItemID = item.ID,
                    ItemCode = item.Code,
                    ItemName = item.Name,
                    ItemNameCustom = item.IsNameChanged ? item.Name : null,
                    Quantity = item.Quantity,
                    Price = item.Price,
                    Discount = item.DiscountPercent,
                    DiscountAmount = item.DiscountAmount,
                    TotalAmount = item.Amount,
                    NetAmount = net,
                    UnitOfMeasureID = item.UnitOfMeasureID,
                    UnitOfMeasureName = item.UnitOfMeasureName,
                    SpecialOfferID = item.SpecialOfferID,
                    Tax1ID = tax?.PDVID,
                    Tax1Type = tax?.PDVType,
                    Tax1Percent = tax?.PDVPercent,
                    Tax1Amount = (net * (tax?.PDVPercent ?? 0) / 100).Round(2),
                    Tax2ID = tax?.PNPID,
                    Tax2Type = tax?.PNPType,
                    Tax2Percent = tax?.PNPPercent,
                    Tax2Amount = (net * (tax?.PNPPercent ?? 0) / 100).Round(2)
                });
            }
            return details;
        }

        /// <summary>
        /// Without a user, UserID is 0 and the code and OIB are null. The code is the user's
        /// TerminalCode, or the name when that is empty.
        /// </summary>
        private static void SetUser(Invoice invoice, User user)
        {
            invoice.UserID = user?.ID ?? 0;
            invoice.UserCode = string.IsNullOrEmpty(user?.TerminalCode) ? user?.Name : user.TerminalCode;
            invoice.UserOIB = user?.OIB;
        }

        /// <summary>
        /// The headers of the company and the location, the next number of the year and the
        /// protection code, the rows, then the upload.
        /// </summary>
        private async Task IssueAsync(Invoice invoice)
        {
            // Without printer settings, a default PrinterSetting supplies the print format, POS
            // invoice type and line width.
            var printerSetting = _applicationManager.PrinterSettings ?? new PrinterSetting();
            invoice.PrintFormatID = printerSetting.PrintFormat;
            invoice.PosInvoiceType = printerSetting.PosInvoiceType;
            var creditCards = await _databaseConfig.AsyncConnection.Table<CreditCard>().ToListAsync();
            new InvoiceDataLinker(_settings.Company, _settings.CompanySettings, _settings.Location, creditCards).LinkInvoice(invoice, printerSetting.LineWidth);
            // The number and the protection code are set inside the store step, under the
            // semaphore, because the protection code includes the number. The insert happens there
            // too, so a failed insert hands the number back.
            var counter = new InvoiceCounterHelper(_databaseConfig);
            await TakeNumberAsync(_synchronization.InvoiceCountersSemaphore, counter.GetNextInvoiceNumber, x => counter.CurrentInvoiceNumber = x, counter.RollbackInvoiceNumber, async number =>
            {
                invoice.InvoiceNumber = number;
                // The printed number joins the number with the location and terminal codes, for
                // example 15 at location 1 on terminal 2 gives "15/1/2".
                invoice.InvoiceNumberFormated = $"{number}/{invoice.LocationCode}/{invoice.TerminalCode}";
                if (invoice.IsFiscal)
                    invoice.ProtectionCode = ProtectionCodeGenerator.Generate(_databaseConfig, invoice.CompanyOIB, invoice.InsertTime, invoice.InvoiceNumber, invoice.LocationCode, invoice.TerminalCode, invoice.TotalAmount);
                await InsertAsync(invoice);
            });
            // The upload runs after the semaphore is released, so a slow server does not hold up
            // the numbering of other documents.
            await Upload(invoice);
        }

        /// <summary>
        /// On success, the server's answer becomes the invoice's JIR. On failure, the stored row is
        /// marked IsSentLater through the "Invoices" table, and the object in memory gets the same
        /// flags.
        /// </summary>
        private async Task Upload(Invoice invoice)
        {
            invoice.IsSentLater = !await UploadAsync(_databaseConfig, _logService, "Invoices", invoice.ClientID, async () => invoice.JIR = await _synchronization.SyncInvoice(invoice.ClientID));
            invoice.IsSentToServer = !invoice.IsSentLater;
        }

        /// <summary>
        /// The next number of the year (1 when the year has no counter yet) for the document that
        /// store numbers and stores, under the counters' semaphore; the number is given back when
        /// storing fails.
        /// </summary>
        internal static async Task TakeNumberAsync(SemaphoreSlim semaphore, Func<int?> next, Action<int?> setNext, Action rollback, Func<int, Task> store)
        {
            // Taking and storing the number happen together under the semaphore, so another issue
            // through this path can't read the same next number before this one is stored.
            await semaphore.WaitAsync();
            try
            {
                // When next gives null, the year has no counter yet. The document then takes 1 and
                // the counter is set to 2.
                var number = next();
                if (number == null)
                    setNext((number = 1) + 1);
                try
                {
                    await store(number.Value);
                }
                catch
                {
                    // The number is handed back only when storing fails, and the exception still
                    // reaches the caller. Release in the finally block runs on every path.
                    rollback();
                    throw;
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Sends the document now; when that fails it waits for the next sync, marked in its table
        /// as one sent later (a document sent again stays as it was: no table). True when it was sent.
        /// </summary>
        internal static async Task<bool> UploadAsync(IDatabaseConfig databaseConfig, ILogService logService, string table, string clientID, Func<Task> send)
        {
            // Any exception from send is logged and swallowed, and the result tells the caller
            // whether the send worked.
            try
            {
                await send();
                return true;
            }
            catch (Exception ex)
            {
                logService.LogException(ex);
                // The table name is put into the SQL text, while the ClientID is a bound
                // parameter. The callers here pass either "Invoices" or null.
                if (table != null)
                    await databaseConfig.AsyncConnection.ExecuteAsync($"update {table} set IsSentLater = 1 where ClientID = ?", clientID);
                return false;
            }
        }

        /// <summary>
        /// The quotation that the invoice was made from learns the invoice, stored and sent again.
        /// </summary>
        private async Task LinkQuotation(Invoice invoice)
        {
            // Does nothing when the invoice has no quotation or that quotation isn't stored
            // locally.
            var connection = _databaseConfig.AsyncConnection;
            var quotation = invoice.QuotationClientID == null ? null : await connection.Table<Quotation>().FirstOrDefaultAsync(x => x.ClientID == invoice.QuotationClientID);
            if (quotation == null)
                return;
            quotation.InvoiceClientID = invoice.ClientID;
            await connection.UpdateAsync(quotation);
            // The quotation is marked dirty before it is sent, so a failed send still leaves it
            // for the next sync to carry.
            _synchronization.MarkDirtyQuotation(quotation.ClientID);
            await UploadAsync(_databaseConfig, _logService, null, quotation.ClientID, () => _synchronization.SyncQuotation(quotation.ClientID));
        }
    }
}
