/*
 * Sync is the only public entry for a full pass. It refuses to overlap itself, calls Run for the
 * ordered work, and turns every failure into a SyncResult plus a published SyncEvent. The
 * constructor builds a dictionary from server table names to download lambdas; Run calls only
 * those whose versions changed, and most of them rewrite the local table through Replace. Uploads
 * share UploadEach, which steps past rows the server rejects but lets cancellation, 401 and
 * connection failures escape to Sync. All work goes through the one SQLite connection from
 * IDatabaseConfig, and the two counter semaphores are public so code giving out document numbers
 * can hold the same lock Realign takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.DataAccess.Repositories;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Sync
{
    /// <summary>
    /// Keeps the local database in step with the server. A sync uploads what the terminal made
    /// offline (invoices and the dirty list, quotations, new customers, client logs), downloads
    /// each table whose server version differs from its TableVersions row (every table when
    /// Registration.ForceResync is set), then checks the server's clock, the terminal and the
    /// subscription. One sync runs at a time; a failed one publishes its result and throws
    /// SyncException.
    /// </summary>
    public class Synchronization : ISynchronization
    {
        /// <summary>
        /// A clock further than this from the server's is reported by ServerTimeErrorEvent.
        /// </summary>
        private static readonly TimeSpan AllowedClockDifference = TimeSpan.FromMinutes(5);

        private readonly IPosClient _posClient;
        private readonly IDatabaseConfig _databaseConfig;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMapper _mapper;
        private readonly ISettings _settings;
        private readonly IApplicationManager _applicationManager;
        private readonly ILogService _logService;
        private readonly IVersionService _versionService;
        /// <summary>
        /// Keys are the table names the server lists from GetTableVersionsAsync; a listed name with
        /// no entry here is skipped by Run, and its version row is never written.
        /// </summary>
        private readonly Dictionary<string, Func<Registration, Task>> _downloads;
        /// <summary>
        /// Backing value only; the IsBackgroundSyncAllowed getter also folds in suspension and a
        /// running sync.
        /// </summary>
        private bool _isBackgroundSyncAllowed = true;
        /// <summary>
        /// Last states CheckHealth published, starting at false and null, so the first sync raises
        /// an event only when the terminal is archived or a subscription message applies.
        /// </summary>
        private bool _terminalArchived;
        private string _subscriptionMessage;

        public Synchronization(IPosClient posClient, IDatabaseConfig databaseConfig, IEventAggregator eventAggregator, IMapper mapper, ISettings settings,
            IApplicationManager applicationManager, ILogService logService, IVersionService versionService)
        {
            _posClient = posClient;
            _databaseConfig = databaseConfig;
            _eventAggregator = eventAggregator;
            _mapper = mapper;
            _settings = settings;
            _applicationManager = applicationManager;
            _logService = logService;
            _versionService = versionService;
            // Each entry receives the local Registration; only the terminal download reads from it
            // (its LocationID).
            _downloads = new Dictionary<string, Func<Registration, Task>>
            {
                [TableNames.CompanyTableName] = async r =>
                {
                    var company = _mapper.Map<Company>(await _posClient.GetCompanyAsync());
                    // The logo is fetched in the first PrinterSetting row's current format; First
                    // throws when that table is empty, and Sync reports that as DataCorrupted.
                    company.Logo = await _posClient.GetCompanyPrintableLogoAsync((int)Connection.Table<PrinterSetting>().First().PrintFormat);
                    Replace(new[] { company });
                },
                [TableNames.CompanySettingTableName] = async r => Replace(new[] { await _posClient.GetCompanySettingsAsync() }.Where(s => s != null).Select(_mapper.Map<CompanySetting>)),
                [TableNames.LocationTableName] = async r => Replace(_mapper.Map<List<Location>>(await _posClient.GetLocationsAsync())),
                [TableNames.TerminalTableName] = async r => Replace(_mapper.Map<List<Terminal>>(await _posClient.GetTerminalsAsync(r.LocationID))),
                [TableNames.UserTableName] = async r => Replace(_mapper.Map<List<User>>(await _posClient.GetUsers_v2Async())),
                [TableNames.UsersLocationsTableName] = async r => Replace(_mapper.Map<List<UsersLocations>>(await _posClient.GetUsersLocationsAsync())),
                // The server's ID is the tax group; the local ID numbers the rows.
                [TableNames.TaxTableName] = async r => Replace(_mapper.Map<List<Tax>>(await _posClient.GetTaxesAsync()).Select(tax => { tax.ID = 0; return tax; })),
                [TableNames.CategoryTableName] = async r => Replace(_mapper.Map<List<ItemCategory>>(await _posClient.GetItemCategories_v2Async())),
                [TableNames.UnitOfMeasureTableName] = async r => Replace(_mapper.Map<List<UnitOfMeasure>>(await _posClient.GetUnitsOfMeasure_v2Async())),
                [TableNames.ItemTableName] = async r =>
                {
                    // Item parts are replaced with the items because both sit under the item
                    // table's single version.
                    Replace(_mapper.Map<List<Item>>(await _posClient.GetItemsAndMaterialsAsync()));
                    Replace(_mapper.Map<List<ItemPart>>(await _posClient.GetItemPartsAsync()));
                },
                [TableNames.TagsTableName] = async r => Replace(_mapper.Map<List<Tag>>(await _posClient.GetTagsAsync())),
                [TableNames.CreditCardTableName] = async r => Replace(_mapper.Map<List<CreditCard>>(await _posClient.GetCreditCardsAsync())),
                [TableNames.CustomerTableName] = DownloadCustomers,
                [TableNames.SpecialOffersTableName] = DownloadSpecialOffers,
                [TableNames.NotificationTableName] = DownloadNotifications,
                [TableNames.CertificateTableName] = async r => Replace(_mapper.Map<List<Certificate>>(await _posClient.GetCertificateListAsync())),
                [TableNames.InvoiceCounterTableName] = async r =>
                {
                    // CounterYear.Value and NextNumber.Value throw InvalidOperationException for a
                    // counter missing either, ending the sync as DataCorrupted.
                    var counters = await _posClient.GetInovoiceCountersAsync();
                    var helper = new InvoiceCounterHelper(_databaseConfig);
                    // Held under InvoiceCountersSemaphore so that counter updates and numbers
                    // issued through the same semaphore don't interleave.
                    await Realign(InvoiceCountersSemaphore, counters.Select(c => (c.CounterYear.Value, (int)c.NextNumber.Value)), helper.GetInvoiceNumber, helper.SetInvoiceNumber);
                },
                [TableNames.QuotationCountersTableName] = async r =>
                {
                    var counters = await _posClient.GetQuotationCountersAsync();
                    var helper = new QuotationsCounterHelper(_databaseConfig);
                    await Realign(QuotationsCountersSemaphore, counters.Select(c => (c.CounterYear.Value, (int)c.NextNumber.Value)), helper.GetQuotationNumber, helper.SetQuotationNumber);
                },
                [TableNames.SubscriptionTableName] = async r =>
                {
                    var summary = await _posClient.GetSubscriptionSummaryForTerminalAsync();
                    // Up to three rows (previous, current and next period) are kept; CheckHealth
                    // later picks the one covering today.
                    Replace(new[] { summary.PreviousSubscriptionData, summary.CurrentSubscriptionData, summary.NextSubscriptionData }.Where(s => s != null).Select(_mapper.Map<Subscription>));
                },
                [TableNames.SubscriptionNewTableName] = async r => Replace(_mapper.Map<List<CompanySubscription>>(await _posClient.GetAllSubscriptionsAsync()))
            };
        }

        /// <summary>
        /// Set only after a run answering something other than NoAuthentication; failed and refused
        /// runs keep the previous time.
        /// </summary>
        public DateTimeOffset? LastSyncTime { get; private set; }

        public SyncResult LastSyncResult { get; private set; }

        /// <summary>
        /// Null after a completed run, the server's response text after a 401, otherwise the
        /// message Sync passes to SyncException.
        /// </summary>
        public string SyncErrorMessage { get; private set; }

        /// <summary>
        /// Stops the running sync before its next table or document; it stays set (no sync runs)
        /// until cleared, as resuming does.
        /// </summary>
        public bool CancelSync { get; set; }

        /// <summary>
        /// Written by CheckHealth on every completed run; null until the first one.
        /// </summary>
        public DateTimeOffset? ServerTime { get; private set; }

        public bool ServerTimeError { get; private set; }

        /// <summary>
        /// Count one, so at most one holder at a time across Realign and any other code awaiting
        /// it.
        /// </summary>
        public SemaphoreSlim InvoiceCountersSemaphore { get; } = new SemaphoreSlim(1, 1);

        public SemaphoreSlim QuotationsCountersSemaphore { get; } = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The timer's sync runs only while the app isn't suspending or syncing already.
        /// </summary>
        public bool IsBackgroundSyncAllowed
        {
            // All three must hold; for example a sync already running makes this false even when
            // the stored flag is true.
            get => _isBackgroundSyncAllowed && !ApplicationSuspending && !IsRunning;
            set => _isBackgroundSyncAllowed = value;
        }

        /// <summary>
        /// Public setter, but Sync itself sets it on entry and clears it in its finally block.
        /// </summary>
        public bool IsRunning { get; set; }

        public bool ApplicationSuspending { get; set; }

        /// <summary>
        /// Set on resume: the next sync runs even if it isn't forced.
        /// </summary>
        public bool ApplicationResumed { get; set; }

        /// <summary>
        /// A device that had synced before a database upgrade that asks for a full resync
        /// (Registration.ForceResync), once euros are the only currency, resyncs on the
        /// EuroSyncPage before anything else.
        /// </summary>
        public bool ShouldSyncEuro
        {
            get
            {
                // Reads the stored row on each access rather than ISettings.Registration, so it
                // reflects a flag Run has just cleared.
                var registration = Connection.Table<Registration>().FirstOrDefault();
                return registration != null && registration.ForceResync && registration.IsInitialSyncComplete && EuroHelpers.IsEuroPhase2();
            }
        }

        /// <summary>
        /// Every read and write in this class goes through this one locking connection.
        /// </summary>
        private SQLite.SQLiteConnectionWithLock Connection => _databaseConfig.ConnectionWithLock;

        /// <summary>
        /// Runs a sync unless one is running (Pending). Unforced, it is skipped (answering the last
        /// result) within 30 s of a successful one. Without a registration it answers
        /// NoAuthentication, as when the server refuses the device's session.
        /// </summary>
        public async Task<SyncResult> Sync(bool force = true)
        {
            // A second caller gets Pending at once instead of waiting for the running sync.
            if (IsRunning)
                return SyncResult.Pending;
            // Example: an unforced call 20 s after a Success returns Success without contacting
            // the server; at 40 s it runs. A null LastSyncTime compares false, so the first sync
            // is never skipped.
            if (!force && !ApplicationResumed && LastSyncResult == SyncResult.Success && LastSyncTime > DateTimeOffset.Now.AddSeconds(-30))
                return LastSyncResult;
            IsRunning = true;
            // Cleared here, so only the first sync after a resume gets past the 30 s window.
            ApplicationResumed = false;
            Exception error = null;
            try
            {
                LastSyncResult = await Run();
                SyncErrorMessage = null;
                // NoAuthentication from Run means no registration exists, so the time isn't
                // recorded.
                if (LastSyncResult != SyncResult.NoAuthentication)
                    LastSyncTime = DateTimeOffset.Now;
            }
            catch (ApiException ex) when (ex.StatusCode == 401)
            {
                // A 401 leaves error null: the caller sees NoAuthentication in the result and the
                // event, and no SyncException is thrown.
                _posClient.SetSessionID(null);
                LastSyncResult = SyncResult.NoAuthentication;
                SyncErrorMessage = ex.Response;
            }
            catch (OperationCanceledException ex) when (CancelSync)
            {
                // Only when CancelSync is set; a TaskCanceledException from an HTTP timeout also
                // lands here then, while with the flag clear it falls through to the next clause.
                LastSyncResult = SyncResult.Pending;
                SyncErrorMessage = "Sinkronizacija je prekinuta.";
                error = ex;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                // Covers unreachable servers and HTTP timeouts; the local data is left as the last
                // good sync wrote it.
                LastSyncResult = SyncResult.DataOutOdDate;
                SyncErrorMessage = "Poslužitelj nije dostupan: " + ex.Message;
                error = ex;
            }
            catch (Exception ex)
            {
                // The only clause that writes to the log service; any other exception, including a
                // missing local row, ends up here.
                LastSyncResult = SyncResult.DataCorrupted;
                SyncErrorMessage = "Greška sinkronizacije: " + ex.Message;
                error = ex;
                _logService.LogException(ex, nameof(Synchronization), nameof(Sync));
            }
            finally
            {
                // Cleared before the event below is published, so a handler reacting to SyncEvent
                // can start another sync.
                IsRunning = false;
            }
            // Published for every run that got past the two guards above, failures included.
            _eventAggregator.GetEvent<SyncEvent>().Publish(LastSyncResult);
            // Thrown only after the result and message are stored and published, so the state is
            // consistent for the catching caller.
            if (error != null)
                throw new SyncException(SyncErrorMessage, error);
            return LastSyncResult;
        }

        private async Task<SyncResult> Run()
        {
            // No registration means the device isn't set up; nothing is sent to the server.
            var registration = Connection.Table<Registration>().FirstOrDefault();
            if (registration == null)
                return SyncResult.NoAuthentication;
            // The session is fetched once here and read by every upload through
            // _posClient.SessionID.
            await _posClient.FetchSessionID();
            // The non-short-circuit & makes all four uploads run, in this order, even after one
            // reports a refused row. Example: invoices false, the rest true gives complete false
            // and the result SuccessWithExceptions.
            var complete = await UploadInvoices() & await UploadQuotations() & await UploadCustomers() & await UploadLogs();
            // With no version rows every table is treated as changed; ForceResync is cleared only
            // near the end, so a forced sync that fails deletes them again next time and starts
            // over.
            if (registration.ForceResync)
                Connection.DeleteAll<TableVersion>();
            // Read once; rows inserted inside the loop aren't needed in it because each table name
            // appears once.
            var local = Connection.Table<TableVersion>().ToList();
            // Tables download in the order the server lists them.
            foreach (var version in await _posClient.GetTableVersionsAsync())
            {
                var stored = local.FirstOrDefault(v => v.TableName == version.TableName);
                // A table downloads when its stored version differs, including when it has no
                // stored row and the server's version isn't null.
                if (stored?.Version == version.Version || !_downloads.TryGetValue(version.TableName, out var download))
                    continue;
                // Cancellation is honoured only between tables; a download already started runs to
                // its end.
                CheckCancel();
                _eventAggregator.GetEvent<SyncTableStartedEvent>().Publish(version.TableName);
                // The version row is written only after the download completes, so a table that
                // fails part way is fetched again on the next sync.
                await download(registration);
                var row = _mapper.Map<TableVersion>(version);
                if (stored == null)
                    Connection.Insert(row);
                else
                {
                    // Keeping the stored row's ID makes Update overwrite it instead of leaving a
                    // duplicate name.
                    row.ID = stored.ID;
                    Connection.Update(row);
                }
                _eventAggregator.GetEvent<SyncTableFinishedEvent>().Publish(version.TableName);
            }
            // Only on the first completed sync, after the downloads, because it needs the
            // PrinterSetting and LocalAppSetting rows to exist.
            if (!registration.IsInitialSyncComplete)
                await ApplyClientConfiguration();
            // If this throws, ForceResync and IsInitialSyncComplete stay as they were and the next
            // sync repeats those steps.
            await CheckHealth(registration);
            registration.ForceResync = false;
            registration.IsInitialSyncComplete = true;
            Connection.Update(registration);
            // Refreshes ISettings from the rows just downloaded and the updated registration.
            LoadSettings();
            return complete ? SyncResult.Success : SyncResult.SuccessWithExceptions;
        }

        /// <summary>
        /// The exception thrown here is the one Sync maps to Pending, because CancelSync is set
        /// when it is thrown.
        /// </summary>
        private void CheckCancel()
        {
            if (CancelSync)
                throw new OperationCanceledException();
        }

        /// <summary>
        /// The table's rows become the given ones.
        /// </summary>
        private void Replace<T>(IEnumerable<T> rows)
        {
            // The delete and insert commit together: if the insert throws, the delete rolls back
            // and the old rows stay. ToList runs inside the transaction, so lazy mapping lambdas
            // such as the tax ID reset execute there.
            Connection.RunInTransaction(() =>
            {
                Connection.DeleteAll<T>();
                Connection.InsertAll(rows.ToList());
            });
        }

        /// <summary>
        /// Customers made on this terminal that the server doesn't have yet are kept.
        /// </summary>
        private async Task DownloadCustomers(Registration registration)
        {
            var customers = _mapper.Map<List<Customer>>(await _posClient.GetCustomersAsync(null));
            Connection.RunInTransaction(() =>
            {
                // Only rows already known to the server are removed; local customers that the
                // earlier upload step couldn't send (refused by the server) survive.
                Connection.Execute("delete from Customers where IsSentToServer = ?", true);
                // Marking them sent keeps UploadCustomers from sending them back and lets the next
                // download replace them.
                customers.ForEach(c => c.IsSentToServer = true);
                Connection.InsertAll(customers);
            });
        }

        /// <summary>
        /// The offers with their items, locations and hour triggers. The mapping gives each
        /// location row the company's ID as its key; the rows are numbered here instead.
        /// </summary>
        private async Task DownloadSpecialOffers(Registration registration)
        {
            var offers = _mapper.Map<List<SpecialOffer>>(await _posClient.GetSpecialOffersAsync());
            // Each child table is replaced in its own transaction, so a failure part way leaves
            // the offers updated but some child tables old.
            Replace(offers);
            // An offer whose child list is null contributes no rows instead of throwing.
            Replace(offers.SelectMany(o => o.SpecialOffers_Items ?? new List<SpecialOfferItems>()));
            // Clearing ID before the insert is what lets the rows be numbered; left as mapped,
            // every location row would carry the same key.
            Replace(offers.SelectMany(o => o.SpecialOffers_Locations ?? new List<SpecialOfferLocations>()).Select(l => { l.ID = null; return l; }));
            Replace(offers.SelectMany(o => o.SpecialOffers_Triggers ?? new List<SpecialOfferTriggers>()));
        }

        /// <summary>
        /// The active notifications for this platform; a notification read here stays read.
        /// </summary>
        private async Task DownloadNotifications(Registration registration)
        {
            // ToList runs the query in SQLite before Select; the read IDs are captured before the
            // table is replaced below.
            var read = Connection.Table<Notification>().Where(n => n.IsRead).ToList().Select(n => n.ID).ToList();
            var notifications = _mapper.Map<List<Notification>>(await _posClient.GetActiveNotificationsAsync((int)_posClient.ClientType, _versionService.GetVersion().ToString()));
            // Example: a notification already read locally that the server sends again stays read;
            // new ones arrive unread, and ones the server no longer lists disappear.
            notifications.ForEach(n => n.IsRead = read.Contains(n.ID));
            Replace(notifications);
        }

        /// <summary>
        /// Numbers are given out offline, so a year's local counter only moves up to the server's.
        /// </summary>
        private static async Task Realign(SemaphoreSlim semaphore, IEnumerable<(int year, int next)> counters, Func<int, int?> get, Action<int, int?> set)
        {
            // Waits for any holder of the same semaphore, such as code issuing a number, before
            // comparing.
            await semaphore.WaitAsync();
            try
            {
                foreach (var (year, next) in counters)
                {
                    // A missing local counter counts as 0. Example: local 12 and server 10 keeps
                    // 12; local 8 and server 10 sets 10; a year with no local counter is set to
                    // the server's number.
                    if ((get(year) ?? 0) < next)
                        set(year, next);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// The terminal's last saved configuration, on its first sync: the printer settings and
        /// the terminal's screen settings it holds, which the app then uses.
        /// </summary>
        private async Task ApplyClientConfiguration()
        {
            var configuration = await _posClient.GetLastClientConfigurationAsync((int)_posClient.ClientType);
            // No stored configuration leaves the printer and screen settings untouched.
            if (configuration == null)
                return;
            var c = _mapper.Map<Models.ClientConfigurationEditData>(configuration);
            // First throws when no PrinterSetting row exists; the same holds for LocalAppSetting
            // below.
            var printer = Connection.Table<PrinterSetting>().First();
            // PrintFormat is the only setting taken without a fallback; every other line keeps the
            // local value when the configuration leaves it null.
            printer.PrintFormat = (PrintFormat)c.PrintFormat;
            printer.PrintPreview = c.PrintPreview ?? printer.PrintPreview;
            printer.LineWidth = c.PosLineWidth ?? printer.LineWidth;
            printer.CodePage = (PrinterCodePage?)c.PosCodePage ?? printer.CodePage;
            printer.BoldOn = c.PosBoldOn ?? printer.BoldOn;
            printer.BoldOff = c.PosBoldOff ?? printer.BoldOff;
            printer.DoubleHeightOn = c.PosDoubleHeightOn ?? printer.DoubleHeightOn;
            printer.DoubleHeightOff = c.PosDoubleHeightOff ?? printer.DoubleHeightOff;
            printer.DoubleWidthOn = c.PosDoubleWidthOn ?? printer.DoubleWidthOn;
            printer.DoubleWidthOff = c.PosDoubleWidthOff ?? printer.DoubleWidthOff;
            printer.PartialCut = c.PosPartialCut ?? printer.PartialCut;
            printer.Drawer = c.PosDrawer ?? printer.Drawer;
            printer.CompactPrint = c.PosCompactPrint ?? printer.CompactPrint;
            printer.TopMargin = c.MarginTop ?? printer.TopMargin;
            printer.LeftMargin = c.MarginLeft ?? printer.LeftMargin;
            printer.RightMargin = c.MarginRight ?? printer.RightMargin;
            printer.BottomMargin = c.MarginBottom ?? printer.BottomMargin;
            printer.PosInvoiceType = (PosInvoiceType?)c.PosInvoiceType ?? printer.PosInvoiceType;
            printer.QrCodeSize = (QrCodeSize?)c.PosQrCodeSize ?? printer.QrCodeSize;
            printer.QrCodePrintMethod = (QrCodePrintMethod?)c.PosQrCodePrintMethod ?? printer.QrCodePrintMethod;
            printer.LogoPrint = c.PosLogoPrint ?? printer.LogoPrint;
            Connection.Update(printer);
            var local = Connection.Table<LocalAppSetting>().First();
            local.ShowCategories = c.ShowCategories ?? local.ShowCategories;
            local.ItemSortOrder = c.ItemSortField ?? local.ItemSortOrder;
            local.UseBarcode = c.UseBarcode ?? local.UseBarcode;
            local.ShowItemImages = c.ShowItemImages ?? local.ShowItemImages;
            local.UseQuotations = c.UseQuotations ?? local.UseQuotations;
            local.SearchRemoveDiacritics = c.SearchRemoveDiacritics ?? local.SearchRemoveDiacritics;
            local.UseTables = c.UseDesks ?? local.UseTables;
            local.NumberOfTables = c.NumberOfDesks ?? local.NumberOfTables;
            local.NumberOfItemColumns = c.NumberOfItemColumns ?? local.NumberOfItemColumns;
            local.ShowItemCode = c.ShowItemCode ?? local.ShowItemCode;
            local.SearchDelay = c.SearchDelay ?? local.SearchDelay;
            local.ItemSelectionMode = (ItemSelectionMode?)c.ItemSelectionMode ?? local.ItemSelectionMode;
            local.ItemSearchType = (Common.Enums.ItemSearchTypes?)c.ItemSearchType ?? local.ItemSearchType;
            Connection.Update(local);
            // The updated row is handed to the application manager before the event, so handlers
            // read the new values.
            _applicationManager.LocalAppSettings = local;
            _eventAggregator.GetEvent<ClientConfigurationChangedEvent>().Publish();
        }

        /// <summary>
        /// The invoices not yet sent and those marked dirty; false when the server refused one.
        /// </summary>
        private async Task<bool> UploadInvoices()
        {
            var invoices = await new InvoiceRepository(_databaseConfig).GetUnsentInvoices();
            // Dirty IDs already in the unsent list are removed so no invoice is sent twice in one
            // sync.
            var dirty = Connection.Table<DirtyList>().ToList().Select(d => d.ClientID).Except(invoices.Select(i => i.ClientID)).ToList();
            // A dirty ID with no local invoice is skipped, and its DirtyList row stays.
            invoices.AddRange(dirty.Select(id => Connection.Table<Invoice>().FirstOrDefault(i => i.ClientID == id)).Where(i => i != null));
            return await UploadEach(invoices, SendInvoice);
        }

        private async Task<bool> UploadQuotations()
        {
            // Same scheme as invoices: unsent quotations plus dirty ones not already in the list.
            var quotations = Connection.Table<Quotation>().Where(q => !q.IsSentToServer).ToList();
            var dirty = Connection.Table<DirtyQuotationList>().ToList().Select(d => d.ClientID).Except(quotations.Select(q => q.ClientID)).ToList();
            quotations.AddRange(dirty.Select(id => Connection.Table<Quotation>().FirstOrDefault(q => q.ClientID == id)).Where(q => q != null));
            return await UploadEach(quotations, SendQuotation);
        }

        private Task<bool> UploadCustomers()
        {
            return UploadEach(Connection.Table<Customer>().Where(c => !c.IsSentToServer).ToList(), async customer =>
            {
                // The local row takes the ID the server answers before being marked sent.
                customer.ID = (await _posClient.InsertOrUpdateCustomerAsync(_mapper.Map<CustomerEditData>(customer))).ID;
                customer.IsSentToServer = true;
                Connection.Update(customer);
            });
        }

        private Task<bool> UploadLogs()
        {
            return UploadEach(Connection.Table<ClientLog>().Where(l => !l.IsSentToServer).ToList(), async log =>
            {
                var request = _mapper.Map<ClientLogReq>(log);
                // Each log request carries the session fetched at the start of Run.
                request.SessionID = _posClient.SessionID;
                await _posClient.LogAsync(request);
                log.IsSentToServer = true;
                Connection.Update(log);
            });
        }

        /// <summary>
        /// Sends each row; a row the server refuses is logged and left for the next sync, a
        /// server that can't be reached ends the sync.
        /// </summary>
        private async Task<bool> UploadEach<T>(List<T> rows, Func<T, Task> send)
        {
            // Example: three rows where the second is refused with a 400 still sends the third and
            // answers false.
            var complete = true;
            foreach (var row in rows)
            {
                // Cancellation is checked before each row, so a row already being sent is finished
                // first.
                CheckCancel();
                try
                {
                    await send(row);
                }
                catch (ApiException ex) when (ex.StatusCode != 401)
                {
                    complete = false;
                    _logService.LogException(ex, nameof(Synchronization), typeof(T).Name);
                }
            }
            return complete;
        }

        /// <summary>
        /// Sends the invoice with its lines, taxes and tag IDs; the server's answer is its JIR.
        /// </summary>
        private async Task SendInvoice(Invoice invoice)
        {
            var data = _mapper.Map<InvoiceEditData>(invoice);
            // Details already loaded on the invoice are used as they are; otherwise they are read
            // by the invoice's ClientID.
            data.Details = _mapper.Map<List<InvoiceDetailEditData>>(invoice.Details ?? Connection.Table<InvoiceDetail>().Where(d => d.ClientInvoiceID == invoice.ClientID).ToList());
            data.TaxDetails = _mapper.Map<List<InvoiceTaxEditData>>(invoice.TaxDetails ?? Connection.Table<InvoiceTax>().Where(t => t.ClientInvoiceID == invoice.ClientID).ToList());
            // Tags are always read from the database, never from the invoice object.
            data.Tags = Connection.Table<InvoiceTag>().Where(t => t.ClientInvoiceID == invoice.ClientID).ToList().Select(t => t.TagID).ToList();
            // A null answer keeps the JIR the invoice already had.
            invoice.JIR = await _posClient.InsertInvoiceAsync(new InsertInvoiceModel { SessionID = _posClient.SessionID, Data = data, ClientRequestTime = DateTimeOffset.Now }) ?? invoice.JIR;
            // Marking sent and clearing the dirty flag happen only after the server accepts; if
            // the call throws, both stay and the invoice is retried next sync.
            invoice.IsSentToServer = true;
            Connection.Update(invoice);
            Connection.Delete<DirtyList>(invoice.ClientID);
        }

        private async Task SendQuotation(Quotation quotation)
        {
            // Unlike invoices, details and taxes are always reloaded here, replacing any already
            // on the object.
            quotation.Details = Connection.Table<QuotationDetail>().Where(d => d.ClientQuotationID == quotation.ClientID).ToList();
            quotation.Taxes = Connection.Table<QuotationTax>().Where(t => t.ClientQuotationID == quotation.ClientID).ToList();
            var data = _mapper.Map<QuotationEditData>(quotation);
            quotation.JIR = await _posClient.InsertQuotationAsync(new InsertQuotationModel { SessionID = _posClient.SessionID, QuotationEditData = data, ClientRequestTime = DateTimeOffset.Now }) ?? quotation.JIR;
            quotation.IsSentToServer = true;
            Connection.Update(quotation);
            Connection.Delete<DirtyQuotationList>(quotation.ClientID);
        }

        /// <summary>
        /// The server's clock against this one, whether the terminal was archived or disabled, and
        /// the subscription's expiry message; each event is published when its state changes.
        /// </summary>
        private async Task CheckHealth(Registration registration)
        {
            // ServerTime.Value throws if the server answers null.
            ServerTime = await _posClient.GetServerTimeWithOffsetAsync();
            var localTime = DateTimeOffset.Now;
            // Duration makes the check symmetric. Example: local clock 7 minutes ahead or behind
            // is an error; 4 minutes either way isn't.
            var timeError = (localTime - ServerTime.Value).Duration() > AllowedClockDifference;
            if (timeError != ServerTimeError)
            {
                ServerTimeError = timeError;
                // The third tuple item is true when the clock is within bounds.
                _eventAggregator.GetEvent<ServerTimeErrorEvent>().Publish((ServerTime, localTime, !timeError));
            }
            var archived = await _posClient.IsTerminalArchivedAsync(registration.TerminalID);
            if (archived != _terminalArchived)
            {
                _terminalArchived = archived;
                _eventAggregator.GetEvent<TerminalArchivedEvent>().Publish(archived);
            }
            // Read from the Terminal rows just downloaded; a missing row counts as disabled.
            var enabled = Connection.Find<Terminal>(registration.TerminalID)?.IsEnabled ?? false;
            if (enabled != _applicationManager.IsTerminalEnabled)
            {
                _applicationManager.IsTerminalEnabled = enabled;
                _eventAggregator.GetEvent<TerminalEnabledEvent>().Publish(enabled);
            }
            var now = DateTimeOffset.Now;
            // The rows are loaded first and filtered in memory; ValidTo is compared against the
            // start of today, so a subscription ending earlier today still counts.
            var current = Connection.Table<Subscription>().ToList().FirstOrDefault(s => s.ValidFrom <= now && s.ValidTo >= now.Date);
            // Example: ValidTo 5 days ahead gives the expiring message with that date; 10 days
            // ahead gives null; no covering row gives the expired message.
            var message = current == null ? "Pretplata je istekla."
                : current.ValidTo.Value.AddDays(-7) < now ? "Pretplata ističe " + current.ValidTo.Value.ToCroatianTimeOffset().ToString("d.M.yyyy.")
                : null;
            // Publishes only on change, including a change back to null when the subscription is
            // renewed.
            if (message != _subscriptionMessage)
            {
                _subscriptionMessage = message;
                _eventAggregator.GetEvent<SubscriptionExpiryMessageChangedEvent>().Publish(message);
            }
        }

        /// <summary>
        /// Uploads the invoice now (right after it is issued) and answers its JIR.
        /// </summary>
        public async Task<string> SyncInvoice(string clientID)
        {
            // Runs outside Sync, so it fetches its own session; First throws when no invoice has
            // this ClientID, and a refused invoice's ApiException reaches the caller.
            await _posClient.FetchSessionID();
            var invoice = Connection.Table<Invoice>().First(i => i.ClientID == clientID);
            await SendInvoice(invoice);
            return invoice.JIR;
        }

        public async Task<string> SyncQuotation(string clientID)
        {
            await _posClient.FetchSessionID();
            // Same path as SyncInvoice, for a quotation.
            var quotation = Connection.Table<Quotation>().First(q => q.ClientID == clientID);
            await SendQuotation(quotation);
            return quotation.JIR;
        }

        public void MarkDirty(string clientID)
        {
            // InsertOrReplace keeps one row per ClientID; the next sync's UploadInvoices sends
            // that invoice again.
            Connection.InsertOrReplace(new DirtyList { ClientID = clientID });
        }

        public void MarkDirtyQuotation(string clientID)
        {
            // The quotation counterpart, read by UploadQuotations.
            Connection.InsertOrReplace(new DirtyQuotationList { ClientID = clientID });
        }

        /// <summary>
        /// Reads the registration, company, location, terminal and company settings into ISettings
        /// again from the local rows.
        /// </summary>
        public ISettings LoadSettings()
        {
            // Each value may be null when its table is empty; Location and Terminal are null
            // without a registration or when Find finds no row.
            _settings.Registration = Connection.Table<Registration>().FirstOrDefault();
            _settings.Company = Connection.Table<Company>().FirstOrDefault();
            _settings.CompanySettings = Connection.Table<CompanySetting>().FirstOrDefault();
            _settings.Location = _settings.Registration == null ? null : Connection.Find<Location>(_settings.Registration.LocationID);
            _settings.Terminal = _settings.Registration == null ? null : Connection.Find<Terminal>(_settings.Registration.TerminalID);
            return _settings;
        }

        /// <summary>
        /// Closes the terminal on the server for the logged-on user; answers the closure's ID.
        /// </summary>
        public async Task<int> CloseTerminal()
        {
            await _posClient.FetchSessionID();
            // Needs _settings.User set; reading ID from a null user throws.
            return await _posClient.CloseTerminalAsync(_settings.User.ID);
        }

        /// <summary>
        /// The server's summary of the invoices since the last closure.
        /// </summary>
        public async Task<Models.TerminalClosureSummary> GetTerminalClosureSummary()
        {
            await _posClient.FetchSessionID();
            // Fetches a session first, as the other calls made outside Sync do, and passes the
            // current time to the server.
            return _mapper.Map<Models.TerminalClosureSummary>(await _posClient.GetTerminalClosureSummaryAsync(null, DateTimeOffset.Now));
        }
    }
}
