/*
 * Runs the sales terminal screen. It loads this location's items with special offers applied,
 * filters them by category and search text through SQL, and orders them for display. Taps,
 * dialogs, the multiple-add bucket and residence tax add or change lines of a cart that the table
 * manager also holds, and every change ends in UpdateInvoice, which refreshes the per-table
 * invoice options, the quotation options and the bound amounts. Issuing runs through Issue, which
 * blocks double taps and shows failures, then resets the bill through InvoiceResetEvent and prints
 * or previews. Table switching saves and swaps the table manager's lists while keeping one bound
 * collection, and event-aggregator subscriptions reload items, settings and status flags after
 * syncs and setting changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CloneExtensions;
using Diacritics.Extensions;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Quotations;
using Veltator.Prisanix.ClientV2.Reports;
using Veltator.Prisanix.ClientV2.Tables;
using Veltator.Prisanix.ClientV2.UI;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Pages.Terminal
{
    /// <summary>
    /// The terminal: the items of this location (special offers applied) and the search over
    /// them, the cart (TerminalList, the table manager's DisplayList), the side menu, the operator,
    /// the bill's document options, issuing the invoice or quotation (printed or previewed), and
    /// the status indicators. The desktop, tablet and phone TerminalPage and the tabs bind to it.
    /// </summary>
    public class TerminalPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Name of the category entry with ID 0 that LoadItems always puts first; selecting it
        /// leaves the category filter out of the search.
        /// </summary>
        private const string AllItemsCategoryName = "Svi artikli";

        private readonly ITableManager _tableManager;
        private readonly ISpecialOfferManager _specialOfferManager;
        private readonly INotificationManager _notificationManager;
        private readonly IInvoiceService _invoiceService;
        private readonly IQuotationService _quotationService;
        private readonly IPrintService _printService;
        /// <summary>
        /// Set by LoadQuotation; while set, an issued invoice is linked to the quotation's ClientID
        /// and the quotation button issues the invoice instead. ClearBill resets it.
        /// </summary>
        private Quotation _fromQuotation;
        /// <summary>
        /// Keyed by table number, 0 being the sale without a table; CurrentInvoiceOptions creates
        /// entries on first read, MoveInvoiceOptions moves them and ClearBill drops them.
        /// </summary>
        private readonly Dictionary<int, InvoiceOptions> _invoiceOptions = new Dictionary<int, InvoiceOptions>();
        /// <summary>
        /// One set of quotation options shared by all tables, unlike the invoice options;
        /// CopyOptions converts it to and from InvoiceOptions.
        /// </summary>
        private QuotationOptions _quotationOptions = new QuotationOptions();
        private ItemCategory _selectedCategory;
        private TerminalItem _selectedItem;
        private string _searchedText;
        private bool _showItemImages, _showItemCode, _showCategories, _isSideMenuExpanded, _hasItemsDefined, _hasResidenceTaxModule;
        private decimal _invoiceAmount;
        private int _itemColumns = 3;
        private bool _canUseQuotations, _quotationSwitchIsToggled, _isDemo;
        private string _operatorDisplayValue;
        private bool _isNetworkNotConnected, _isPrinterNotAvailable, _isBatteryError, _isTerminalArchived;
        /// <summary>
        /// _syncedItems records, across SyncTableFinishedEvent notifications, whether items or
        /// categories were synced; LoadItems clears it.
        /// </summary>
        private bool _isItemMultipleAddMode, _syncedItems;
        /// <summary>
        /// The location whose items were last loaded; a SyncEvent that finds another location
        /// reloads the items.
        /// </summary>
        private int? _loadedLocationID;
        private string _urgentNotificationMessage, _subscriptionExpiryMessage, _serverTimeErrorMessage;

        /// <summary>
        /// The dialogs of the page: the registered dialog service, or the drawer the page sets.
        /// </summary>
        public IDialogService _dialogCommonService;

        /// <summary>
        /// The commands are created before ApplyLocalAppSettings and ApplySettings run, because
        /// turning quotations off can reach ExecuteToggleTerminalMode, whose UpdateInvoice raises
        /// CanExecuteChanged on PrintInvoiceCommand and CreateQuotationCommand.
        /// </summary>
        public TerminalPageViewModel(INavigationService navigationService, ITableManager tableManager, ISpecialOfferManager specialOfferManager, INotificationManager notificationManager,
            IInvoiceService invoiceService, IQuotationService quotationService, IPrintService printService) : base(navigationService)
        {
            _invoiceService = invoiceService;
            _quotationService = quotationService;
            _printService = printService;
            _tableManager = tableManager;
            _specialOfferManager = specialOfferManager;
            _notificationManager = notificationManager;
            _dialogCommonService = ContainerLocator.Container.Resolve<IDialogService>();
            // TerminalList is the same object as the table manager's DisplayList, so lines added
            // here are the table manager's lines; ShowTableCart keeps it so after a table switch.
            TerminalList = _tableManager.DisplayList;
            _tableManager.GetTableData();

            // These CanExecute predicates read CanSell, so RaiseCanSellChanged must requery the
            // commands whenever the archived or enabled state changes.
            ItemSelectionCommand = new DelegateCommand<TerminalItem>(ExecuteItemSelection, _ => CanSell);
            ItemLongSelectionCommand = new DelegateCommand<TerminalItem>(async item => await AddThroughDialog(item), _ => CanSell);
            // Deletes the selected line, or the last one when none is selected; an empty cart
            // gives null, which DeleteLine ignores.
            ItemDeleteCommand = new DelegateCommand<object>(_ => DeleteLine(SelectedItem ?? TerminalList.LastOrDefault()));
            MenuOptionCommand = new DelegateCommand<QuickMenuItem>(ExecuteMenuOption);
            ToggleTerminalModeCommand = new DelegateCommand(ExecuteToggleTerminalMode);
            ExitDemoModeCommand = new DelegateCommand(ExecuteExitDemoMode);
            AddMultipleItemsCommand = new DelegateCommand(ExecuteAddMultipleItems);
            DeleteBucketListCommand = new DelegateCommand(() => ClearBucket());
            OpenInvoiceOptionsDialogCommand = new DelegateCommand(ExecuteOpenInvoiceOptionsDialog);
            OpenResidenceTaxDialogCommand = new DelegateCommand(ExecuteOpenResidenceTaxDialog, () => CanSell);
            OpenMiniAdminCommand = new DelegateCommand(ExecuteOpenMiniAdmin);
            OpenNetworkStatusCommand = new DelegateCommand(async () => await UserDialogs.Instance.AlertAsync(IsNetworkNotConnected ? "Veza sa serverom nije dostupna; računi se šalju kad se veza uspostavi." : "Veza sa serverom je dostupna.", "Status veze", "U redu"));
            OpenPrinterStatusCommand = new DelegateCommand(async () => await UserDialogs.Instance.AlertAsync(IsPrinterNotAvailable ? "Printer nije dostupan." : "Printer je dostupan.", "Status printera", "U redu"));
            OpenQuantityDialogCommand = new DelegateCommand<TerminalItem>(ExecuteOpenQuantityDialog);
            OpenTerminalItemDialogCommand = new DelegateCommand<TerminalItem>(ExecuteOpenTerminalItemDialog);
            DeleteTerminalListCommand = new DelegateCommand(ExecuteDeleteTerminalList);
            DeleteTerminalListItemCommand = new DelegateCommand<TerminalItem>(DeleteLine);
            // Goes back to the first category, which is always the all-items entry; the setter
            // reruns the search only if another category was selected.
            CategorySelectedCommand = new DelegateCommand(() => SelectedCategory = ItemCategories.FirstOrDefault());
            CategorySelectedPhoneCommand = new DelegateCommand<ItemCategory>(category => _eventAggregator.GetEvent<CategorySelectedEvent>().Publish());
            SearchItemsCommand = new DelegateCommand<string>(ExecuteSearchItems);
            SortItemsCommand = new DelegateCommand<string>(sortOrder => _eventAggregator.GetEvent<ItemSortOrderChangeEvent>().Publish(sortOrder));
            // Issuing needs a terminal that can sell and at least one line; UpdateInvoice
            // requeries these after every cart change.
            PrintInvoiceCommand = new DelegateCommand(ExecutePrintInvoice, () => CanSell && InvoiceHasItems);
            CreateQuotationCommand = new DelegateCommand(ExecuteCreateQuotation, () => CanSell && InvoiceHasItems);
            OpenQuotationsOptionsDialogCommand = new DelegateCommand(ExecuteOpenQuotationsOptionsDialog);

            ApplyLocalAppSettings();
            ApplySettings();
            // An empty urgent-message string is stored as null, as the UrgentNotificationEvent
            // handler also does.
            UrgentNotificationMessage = string.IsNullOrEmpty(_notificationManager.UrgentMessagesString) ? null : _notificationManager.UrgentMessagesString;
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.Reports, Text = "Izvještaji", ToolTip = "Izvještaji", ImageSource = "reports.png" });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.TerminalInfo, Text = "Promet blagajne", ToolTip = "Promet blagajne", ImageSource = "terminalinfo.png" });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.TerminalClosure, Text = "Zaključenje blagajne", ToolTip = "Zaključenje blagajne", ImageSource = "terminalclosure.png" });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.ItemMultipleAdd, Text = "Višestruki unos", ToolTip = "Višestruki unos artikala", ImageSource = "additembtn.png" });
            // The unread count is read once here; UnreadNotificationEvent keeps it current
            // afterwards.
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.Notifications, Text = "Obavijesti", ToolTip = "Obavijesti", ImageSource = "notifications.png", NotificationCount = _notificationManager.UnreadNotifications.Count });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.MiniAdmin, Text = "Administracija", ToolTip = "Administracija", ImageSource = "admin.png" });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.Settings, Text = "Postavke", ToolTip = "Postavke", ImageSource = "settings.png" });
            QuickMenuList.Add(new QuickMenuItem { Action = QuickMenuAction.PrintSettings, Text = "Postavke ispisa", ToolTip = "Postavke ispisa", ImageSource = "printsettings.png" });
            QuickMenuBottomList.Add(new QuickMenuItem { Action = QuickMenuAction.LogOff, Text = "Odjava", ToolTip = "Odjava korisnika", ImageSource = "logoff.png" });
            QuickMenuBottomList.Add(new QuickMenuItem { Action = QuickMenuAction.Info, Text = "Info", ToolTip = "Info", ImageSource = "info.png" });
            // ApplyLocalAppSettings already ran this on the empty menu, so a Tables entry inserted
            // then ended up first; this call finds it and adds no second one.
            UpdateTablesMenu();
            SubscribeEvents();
        }

        #region Properties

        /// <summary>
        /// The items shown: those of the search and the category, in the chosen order.
        /// </summary>
        public ObservableCollection<TerminalItem> Items { get; } = new ObservableCollection<TerminalItem>();

        /// <summary>
        /// Every item of this location, with the special offers applied.
        /// </summary>
        public List<TerminalItem> AllItems { get; private set; } = new List<TerminalItem>();

        /// <summary>
        /// The cart: the sale without a table (table 0), or the table being served.
        /// </summary>
        public TerminalItemList TerminalList { get; }

        /// <summary>
        /// "Svi artikli" first, then the categories of this location.
        /// </summary>
        public ObservableCollection<ItemCategory> ItemCategories { get; } = new ObservableCollection<ItemCategory>();

        public ItemCategory SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                // Set also notifies IsCategorySelected; the search reruns only when the category
                // changed to a non-null one, so clearing it or reassigning the same object leaves
                // Items as they are.
                if (!Set(ref _selectedCategory, value, nameof(IsCategorySelected)) || value == null)
                    return;
                ExecuteSearchItems(SearchedText);
            }
        }

        /// <summary>
        /// The all-items entry (ID 0) counts as no category, so the search then covers every
        /// category.
        /// </summary>
        public bool IsCategorySelected => SelectedCategory != null && SelectedCategory.ID != 0;

        public TerminalItem SelectedItem { get => _selectedItem; set => Set(ref _selectedItem, value); }
        public ObservableCollection<QuickMenuItem> QuickMenuList { get; } = new ObservableCollection<QuickMenuItem>();
        public ObservableCollection<QuickMenuItem> QuickMenuBottomList { get; } = new ObservableCollection<QuickMenuItem>();
        public string SearchedText { get => _searchedText; set => Set(ref _searchedText, value); }
        /// <summary>
        /// Any sort setting other than "Code", including missing settings, sorts by name.
        /// </summary>
        public bool IsSortedByName => _applicationManager.LocalAppSettings?.ItemSortOrder != "Code";

        public bool ShowItemImages { get => _showItemImages; set => Set(ref _showItemImages, value); }
        public bool ShowItemCode { get => _showItemCode; set => Set(ref _showItemCode, value); }
        /// <summary>
        /// The items' grid columns; a setting of 0 keeps the layout's 3.
        /// </summary>
        public int ItemColumns { get => _itemColumns; set => Set(ref _itemColumns, value); }
        public bool ShowCategories { get => _showCategories; set => Set(ref _showCategories, value); }
        public bool IsSideMenuExpanded { get => _isSideMenuExpanded; set => Set(ref _isSideMenuExpanded, value); }
        public bool HasItemsDefined { get => _hasItemsDefined; set => Set(ref _hasItemsDefined, value); }
        public bool HasResidenceTaxModule { get => _hasResidenceTaxModule; set => Set(ref _hasResidenceTaxModule, value); }

        /// <summary>
        /// The lines' amounts less the whole-bill discount.
        /// </summary>
        public decimal InvoiceAmount { get => _invoiceAmount; private set => Set(ref _invoiceAmount, value); }
        /// <summary>
        /// Reads the live cart, so bindings learn of a change only when UpdateInvoice raises it.
        /// </summary>
        public bool InvoiceHasItems => TerminalList.Count > 0;
        public bool IsQuotation => _applicationManager.TerminalMode == TerminalModeType.Quote;
        public bool IsInvoiceFromQuotation => _fromQuotation != null;
        public bool IsInvoiceOrInvoiceFromQuotation => !IsQuotation;
        /// <summary>
        /// The comparison is ordered and covers item ID, name, price, discount and quantity, so
        /// raising one line's quantity from 2 to 3, reordering, or adding a line shows the warning,
        /// and undoing the change hides it again.
        /// </summary>
        public bool HasInvoiceFromQuotationWarning => IsInvoiceFromQuotation
            && !TerminalList.Select(x => (x.ID, x.Name, x.Price, x.DiscountPercent, x.Quantity)).SequenceEqual(_fromQuotation.Details.Select(x => (x.ItemID, x.ItemName, x.Price, x.Discount, x.Quantity)));

        /// <summary>
        /// "Račun, Gotovina", "R1 račun, Kartica (Visa)": the options of the bill on screen (the
        /// dialog's R1 is InvoiceType.Proforma, its R2 Advance, as InvoicePos prints them).
        /// </summary>
        public string InvoiceTypeAndPayment
        {
            get
            {
                var options = CurrentInvoiceOptions;
                return $"{(options.InvoiceType == InvoiceType.Standard ? "Račun" : options.InvoiceType.GetDescription() + " račun")}, {options.PaymentMethod.GetDescription()}"
                    + (options.PaymentMethod == PaymentMethod.Card && !string.IsNullOrEmpty(options.CreditCardString) ? $" ({options.CreditCardString})" : "");
            }
        }

        /// <summary>
        /// The document options of the bill on screen; each table keeps its own.
        /// </summary>
        public InvoiceOptions CurrentInvoiceOptions
        {
            get
            {
                // Reading the property stores new empty options for a table that has none yet, so
                // it never returns null.
                if (!_invoiceOptions.TryGetValue(_tableManager.CurrentTableNumber, out var options))
                    _invoiceOptions[_tableManager.CurrentTableNumber] = options = new InvoiceOptions();
                return options;
            }
        }

        public bool CanUseQuotations { get => _canUseQuotations; set => Set(ref _canUseQuotations, value); }
        public bool QuotationSwitchIsToggled { get => _quotationSwitchIsToggled; set => Set(ref _quotationSwitchIsToggled, value, nameof(QuotationSwitchColor)); }
        /// <summary>
        /// One of two fixed colors chosen by the switch; the setter of QuotationSwitchIsToggled
        /// raises this property's change as well.
        /// </summary>
        public Color QuotationSwitchColor => QuotationSwitchIsToggled ? Color.FromHex("#EC7D45") : Color.FromHex("#43B4DB");
        public string TerminalModeString => IsQuotation ? "Ponuda" : "Račun";
        public string OperatorDisplayValue { get => _operatorDisplayValue; set => Set(ref _operatorDisplayValue, value); }
        public bool IsDemo { get => _isDemo; set => Set(ref _isDemo, value); }

        public bool IsNetworkNotConnected { get => _isNetworkNotConnected; set => Set(ref _isNetworkNotConnected, value); }
        public bool IsPrinterNotAvailable { get => _isPrinterNotAvailable; set => Set(ref _isPrinterNotAvailable, value); }
        public bool IsBatteryError { get => _isBatteryError; set => Set(ref _isBatteryError, value); }
        public string UrgentNotificationMessage { get => _urgentNotificationMessage; set => Set(ref _urgentNotificationMessage, value); }
        public string SubscriptionExpiryMessage { get => _subscriptionExpiryMessage; set => Set(ref _subscriptionExpiryMessage, value); }
        public string ServerTimeErrorMessage { get => _serverTimeErrorMessage; set => Set(ref _serverTimeErrorMessage, value); }

        /// <summary>
        /// Selling stops on a terminal that the server archived or disabled.
        /// </summary>
        public bool CanSell => _applicationManager.IsTerminalEnabled && !_isTerminalArchived;

        /// <summary>
        /// Null while selling is allowed; otherwise the archived message takes precedence over the
        /// disabled one.
        /// </summary>
        public string TerminalBlockedMessage => CanSell ? null
            : _isTerminalArchived ? "Blagajna je arhivirana: prodaja nije moguća." : "Blagajna je onemogućena: prodaja nije moguća.";

        /// <summary>
        /// The table being served, none for the sale without a table.
        /// </summary>
        public Table CurrentTable => _tableManager.TableDisplayList.FirstOrDefault(x => x.ID == _tableManager.CurrentTableNumber);

        /// <summary>
        /// In multiple-add mode a tap gathers the item on its tile (BucketQuantity) until the
        /// gathered items are added together.
        /// </summary>
        public bool IsItemMultipleAddMode { get => _isItemMultipleAddMode; set => Set(ref _isItemMultipleAddMode, value); }
        /// <summary>
        /// The bucket lives on the items themselves (BucketQuantity), so these totals sum over
        /// AllItems and are raised through RaiseBucketChanged.
        /// </summary>
        public decimal BucketListQuantity => AllItems.Sum(x => x.BucketQuantity);
        /// <summary>
        /// Each item's amount is rounded to two decimals before summing: three taps on an item
        /// priced 0.333 give 0.999, counted as 1.00.
        /// </summary>
        public decimal BucketListItemPrice => AllItems.Sum(x => (x.BucketQuantity * x.DiscountedPrice).Round(2));
        public bool CanTransferBucketList => BucketListQuantity != 0;

        #endregion

        #region Commands

        public DelegateCommand<TerminalItem> ItemSelectionCommand { get; }
        public DelegateCommand<TerminalItem> ItemLongSelectionCommand { get; }
        public DelegateCommand<object> ItemDeleteCommand { get; }
        public DelegateCommand<QuickMenuItem> MenuOptionCommand { get; }
        public DelegateCommand ToggleTerminalModeCommand { get; }
        public DelegateCommand ExitDemoModeCommand { get; }
        public DelegateCommand AddMultipleItemsCommand { get; }
        public DelegateCommand DeleteBucketListCommand { get; }
        public DelegateCommand OpenInvoiceOptionsDialogCommand { get; }
        public DelegateCommand OpenResidenceTaxDialogCommand { get; }
        public DelegateCommand OpenMiniAdminCommand { get; }
        public DelegateCommand OpenNetworkStatusCommand { get; }
        public DelegateCommand OpenPrinterStatusCommand { get; }
        public DelegateCommand<TerminalItem> OpenQuantityDialogCommand { get; }
        public DelegateCommand<TerminalItem> OpenTerminalItemDialogCommand { get; }
        public DelegateCommand DeleteTerminalListCommand { get; }
        public DelegateCommand<TerminalItem> DeleteTerminalListItemCommand { get; }
        public DelegateCommand CategorySelectedCommand { get; }
        public DelegateCommand<ItemCategory> CategorySelectedPhoneCommand { get; }
        public DelegateCommand<string> SearchItemsCommand { get; }
        public DelegateCommand<string> SortItemsCommand { get; }

        public DelegateCommand OpenQuotationsOptionsDialogCommand { get; }
        public DelegateCommand PrintInvoiceCommand { get; }

        /// <summary>
        /// Issues the quotation, or in an invoice from a quotation the invoice (the phone's button).
        /// </summary>
        public DelegateCommand CreateQuotationCommand { get; }

        #endregion

        public override async void Initialize(INavigationParameters parameters)
        {
            // Items are loaded before anyone is logged on; LogOn returns at once when a user is
            // already set.
            base.Initialize(parameters);
            await LoadItems();
            await LogOn();
        }

        /// <summary>
        /// With nobody logged on, the default user is, else a cashier by PIN once the users are
        /// known.
        /// </summary>
        private async Task LogOn()
        {
            // A user already logged on is kept; only a missing one starts the logon.
            if (_settings.User != null)
                return;
            var users = await _databaseConfig.AsyncConnection.Table<User>().Where(x => x.IsActive).ToListAsync();
            var defaultUser = users.FirstOrDefault(x => x.IsDefault);
            // A default active user is logged on without a PIN; with active users but no default
            // the PIN dialog opens, and with no active users nobody is logged on.
            if (defaultUser != null)
                _settings.LogOnUser(defaultUser);
            else if (users.Count > 0)
                await LogOnByPin();
        }

        protected override async void OnKeyDown(VirtualKey key)
        {
            base.OnKeyDown(key);
            // F3 asks the view to start an item search.
            if (key == VirtualKey.F3)
                _eventAggregator.GetEvent<ItemSearchInitiatedEvent>().Publish();
            // The digit keys choose the tables (Table.KeyboardShortcut) unless they read barcodes.
            var table = _tableManager.TableDisplayList.FirstOrDefault(x => x.KeyboardShortcut == (char)key);
            if (_applicationManager.LocalAppSettings.UseTables && !_applicationManager.LocalAppSettings.UseBarcode && table != null)
                await ChooseTable(table.ID);
        }

        #region Items and search

        /// <summary>
        /// Reads the items and categories of this location and shows the search's result again.
        /// </summary>
        private async Task LoadItems()
        {
            // Cleared before the reload, so only syncs from this point on mark the items as stale
            // again.
            _syncedItems = false;
            // Kept nullable, so the SyncEvent handler can tell a first location (null to an ID)
            // from an unchanged one.
            _loadedLocationID = _settings.Location?.ID;
            // Without a location the queries use 0, so items with no LocationID, or with
            // LocationID 0, match.
            var locationID = _settings.Location?.ID ?? 0;
            var models = await _databaseConfig.AsyncConnection.QueryAsync<ItemModel>("select * from View_Items where LocationID is null or LocationID = ?", locationID);
            // Special offers are applied to the database models before they are mapped, and an
            // item is flagged as on offer when its model carries a SpecialOfferID.
            AllItems = _specialOfferManager.ApplySpecialOffers(models).Select(model =>
            {
                var item = _mapper.Map<TerminalItem>(model);
                item.HasSpecialOffer = model.SpecialOfferID.HasValue;
                return item;
            }).ToList();
            HasItemsDefined = AllItems.Count > 0;
            // AllItems was replaced, so the bucket totals computed from it are raised again.
            RaiseBucketChanged();

            var categories = await _databaseConfig.AsyncConnection.QueryAsync<ItemCategory>("select * from ItemCategories where LocationID is null or LocationID = ? order by SeqNo, Name", locationID);
            // The reloaded list holds new category objects, so the selection is remembered by ID
            // and restored below; a category that no longer exists falls back to the all-items
            // entry.
            var selectedID = SelectedCategory?.ID ?? 0;
            // Clearing the field without the setter makes the later assignment a change from null,
            // so the setter always reruns the search over the reloaded items.
            _selectedCategory = null;
            ItemCategories.Clear();
            // The all-items entry is always present, so First() below never meets an empty list.
            ItemCategories.Add(new ItemCategory { ID = 0, Name = AllItemsCategoryName });
            categories.ForEach(ItemCategories.Add);
            _eventAggregator.GetEvent<ItemCategoriesBoundEvent>().Publish();
            SelectedCategory = ItemCategories.FirstOrDefault(x => x.ID == selectedID) ?? ItemCategories.First();
            _eventAggregator.GetEvent<CategoryVisibilityChangedEvent>().Publish(ShowCategories);
            _eventAggregator.GetEvent<TerminalReadyEvent>().Publish();
        }

        /// <summary>
        /// The items of the chosen category whose name or code starts with the text, or whose
        /// barcode is the text; letters are compared without case and, as set, without
        /// diacritics (SearchHelper).
        /// </summary>
        public async void ExecuteSearchItems(string text)
        {
            SearchedText = text;
            var settings = _applicationManager.LocalAppSettings;
            var sql = "select ID from View_Items where (LocationID is null or LocationID = ?)";
            var args = new List<object> { _settings.Location?.ID ?? 0 };
            if (IsCategorySelected)
            {
                sql += " and CategoryID = ?";
                args.Add(SelectedCategory.ID);
            }
            if (!string.IsNullOrWhiteSpace(text))
            {
                var fold = settings.SearchRemoveDiacritics;
                // The trimmed text is optionally stripped of diacritics and lowercased. Its
                // backslashes are doubled before % and _ get their backslash, so the escapes added
                // for them are not doubled, and the trailing % makes a starts-with pattern: " 12_a
                // " becomes 12\_a%.
                var pattern = (fold ? text.Trim().RemoveDiacritics() : text.Trim()).ToLower().Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
                sql += $" and ({SearchHelper.LikeFormatter("Name", fold)} or {SearchHelper.LikeFormatter("Code", fold)} or Barcode = ?)";
                // The arguments follow the placeholders in order: location, the category when one
                // is selected, the name pattern, the code pattern, then the barcode, compared with
                // the trimmed text as entered, not lowercased.
                args.AddRange(new object[] { pattern, pattern, text.Trim() });
            }
            // The query returns only IDs; the items shown are taken from AllItems, so they carry
            // the applied special offers, and an ID with no loaded item is dropped.
            var ids = new HashSet<int>(await _databaseConfig.AsyncConnection.QueryScalarsAsync<int>(sql, args.ToArray()));
            var found = AllItems.Where(x => ids.Contains(x.ID));
            // When sorting by code, numeric codes come first in numeric order and the rest follow
            // by text: codes "10", "9" and "A1" show as 9, 10, A1, where a plain text sort would
            // put 10 before 9.
            found = IsSortedByName ? found.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
                : found.OrderBy(x => long.TryParse(x.Code, out var number) ? number : long.MaxValue).ThenBy(x => x.Code, StringComparer.CurrentCultureIgnoreCase);
            // Items is refilled in place because it is the get-only collection the views bind to.
            Items.Clear();
            foreach (var item in found.ToList())
                Items.Add(item);
            _eventAggregator.GetEvent<ItemListChanged>().Publish();
        }

        /// <summary>
        /// A scanned code adds the item whose barcode it is.
        /// </summary>
        public void ExecuteBarcodeInput(BarcodeInput barcodeInput)
        {
            // Items without a barcode are skipped, so an empty scan matches nothing; the match
            // goes through ItemSelectionCommand, so CanSell, multiple-add mode and the selection
            // mode apply as they do to a tap.
            var item = AllItems.FirstOrDefault(x => !string.IsNullOrEmpty(x.Barcode) && x.Barcode == barcodeInput?.Barcode);
            if (item != null && ItemSelectionCommand.CanExecute(item))
                ItemSelectionCommand.Execute(item);
        }

        #endregion

        #region Cart

        /// <summary>
        /// A tap on an item: gathered in multiple-add mode, asked for its price or quantity when
        /// the selection mode says so, else added as one more piece.
        /// </summary>
        private async void ExecuteItemSelection(TerminalItem item)
        {
            if (item == null)
                return;
            if (IsItemMultipleAddMode)
            {
                // Each tap adds one to the tile's gathered quantity; nothing reaches the cart
                // until ExecuteAddMultipleItems.
                item.BucketQuantity++;
                RaiseBucketChanged();
            }
            else if (_applicationManager.LocalAppSettings.ItemSelectionMode != ItemSelectionMode.All)
                await AddThroughDialog(item);
            else
                AddLine(item, 1);
        }

        /// <summary>
        /// Adds the quantity of the item to its line (the same item at the same price and
        /// discount, unchanged by hand), or as a new line.
        /// </summary>
        public void AddLine(TerminalItem item, decimal quantity)
        {
            // Lines added while a table is served (table number not 0) are marked new on the table
            // and merge only with lines marked the same, so lines already saved on the table stay
            // apart from new ones.
            var isTableNew = _tableManager.CurrentTableNumber != 0;
            // A merge needs the same ID, name, price and discount, and a line that was not
            // renamed, repriced or made for residence tax: tapping an item twice gives one line of
            // quantity 2, but once its price was changed by hand, the next tap starts a new line.
            var line = TerminalList.FirstOrDefault(x => x.ID == item.ID && x.Name == item.Name && x.Price == item.Price && x.DiscountPercent == item.DiscountPercent
                && !x.IsNameChanged && !x.IsPriceChanged && !x.IsResidenceTaxItem && x.IsTableNew == isTableNew);
            if (line != null)
                line.Quantity += quantity;
            else
            {
                line = NewLine(item);
                line.Quantity = quantity;
                TerminalList.Add(line);
            }
            // Every cart change ends here, so amounts, options, flags and command states follow
            // the cart.
            UpdateInvoice();
        }

        private TerminalItem NewLine(TerminalItem item)
        {
            // The line is the mapper's result for the item; its BucketQuantity is cleared so a
            // gathered count never shows on a cart line, and its table-new mark follows the rule
            // in AddLine.
            var line = _mapper.Map<TerminalItem, TerminalItem>(item);
            line.BucketQuantity = 0;
            line.IsTableNew = _tableManager.CurrentTableNumber != 0;
            return line;
        }

        /// <summary>
        /// TerminalItemDialog on a new line of the item: its quantity, price, discount and name
        /// as entered; a changed name or price is marked.
        /// </summary>
        private async Task AddThroughDialog(TerminalItem item)
        {
            if (item == null)
                return;
            var line = NewLine(item);
            // The line opens in free-entry mode and leaves it before it joins the cart.
            line.IsFreeEntryMode = true;
            var result = await ShowDialog<TerminalItemDialog, TerminalItem>(line, 450);
            // Null means the dialog was cancelled or could not open (see ShowDialog); the cart is
            // then untouched.
            if (result == null)
                return;
            result.IsFreeEntryMode = false;
            MarkChanges(result);
            // The dialog's line is always added as a line of its own, even when it equals an
            // existing one.
            TerminalList.Add(result);
            UpdateInvoice();
        }

        private async void ExecuteOpenTerminalItemDialog(TerminalItem line)
        {
            if (line == null)
                return;
            // The dialog edits a mapped copy, so cancelling leaves the line as it was.
            var copy = _mapper.Map<TerminalItem, TerminalItem>(line);
            copy.IsFreeEntryMode = false;
            var result = await ShowDialog<TerminalItemDialog, TerminalItem>(copy, 450);
            if (result == null)
                return;
            // A result with ID -1 deletes the line instead of updating it.
            if (result.ID == -1)
            {
                DeleteLine(line);
                return;
            }
            // The marks come first, so that the row shows the new name and amount marked.
            MarkChanges(result);
            line.IsNameChanged = result.IsNameChanged;
            line.IsPriceChanged = result.IsPriceChanged;
            // The result is mapped onto the existing line object, so the line keeps its place in
            // the cart and the table manager's list holds the change.
            _mapper.Map(result, line);
            UpdateInvoice();
        }

        /// <summary>
        /// A name or price other than the item's own is marked (shown with "*").
        /// </summary>
        private void MarkChanges(TerminalItem line)
        {
            // A line whose item is no longer in AllItems gets neither mark.
            var item = AllItems.FirstOrDefault(x => x.ID == line.ID);
            line.IsNameChanged = item != null && item.Name != line.Name;
            line.IsPriceChanged = item != null && item.Price != line.Price;
        }

        /// <summary>
        /// The quantity of a line (NumberInputAndroidDialog); it can't be zero.
        /// </summary>
        private async void ExecuteOpenQuantityDialog(TerminalItem line)
        {
            if (line == null)
                return;
            // Negative quantities with up to three decimals are allowed; only zero is refused.
            var input = new NumberInput { Title = "Količina", Subtitle = line.Name, Value = line.Quantity, AllowDecimal = true, MaxDecimalDigits = 3, AllowNegative = true, ClearOnValidationFail = true };
            // On a zero, the validator puts the error in the subtitle and returns false.
            input.ValidateInputCommand = _ =>
            {
                if (IsValidQuantity(input.Value))
                    return true;
                input.Subtitle = "Količina ne može biti 0!";
                return false;
            };
            var result = await ShowDialog<NumberInputAndroidDialog, NumberInput>(input, 350);
            // A cancelled dialog or an empty value leaves the quantity unchanged.
            if (result?.Value == null)
                return;
            line.Quantity = result.Value.Value;
            UpdateInvoice();
        }

        /// <summary>
        /// Null and zero are invalid and anything else is valid, so 0.001 and -2 pass while 0 does
        /// not.
        /// </summary>
        public static bool IsValidQuantity(decimal? quantity) => quantity.HasValue && quantity.Value != 0;

        private void DeleteLine(TerminalItem line)
        {
            // Remove's result also checks membership, so a null line or one not in the cart is
            // ignored.
            if (line == null || !TerminalList.Remove(line))
                return;
            // The selection is cleared when it pointed at the removed line, so ItemDeleteCommand
            // never aims at a line that is gone.
            if (SelectedItem == line)
                SelectedItem = null;
            UpdateInvoice();
        }

        private async void ExecuteDeleteTerminalList()
        {
            // An empty cart skips the question; answering no keeps the bill.
            if (!InvoiceHasItems || !await UserDialogs.Instance.ConfirmAsync("Obrisati sve stavke računa?", "Brisanje", "Da", "Ne"))
                return;
            ClearBill();
        }

        /// <summary>
        /// The bill on screen emptied, with its options.
        /// </summary>
        private void ClearBill()
        {
            // The quotation link goes first, so a cleared bill is never issued as an invoice from
            // a quotation.
            _fromQuotation = null;
            RaisePropertyChanged(nameof(IsInvoiceFromQuotation));
            TerminalList.Clear();
            // The options are removed, not reset; CurrentInvoiceOptions creates fresh ones on its
            // next read, which UpdateInvoice below makes.
            _invoiceOptions.Remove(_tableManager.CurrentTableNumber);
            _quotationOptions = new QuotationOptions();
            UpdateInvoice();
        }

        /// <summary>
        /// The amounts and flags of the cart after a change; the bill's options learn its total (in
        /// quotation mode it takes the quotation's discount).
        /// </summary>
        private void UpdateInvoice()
        {
            var options = CurrentInvoiceOptions;
            // The cart's amount becomes both the total and the document amount before the discount
            // amount is recomputed from the options' own discount percent.
            options.TotalAmount = options.TerminalDocumentAmount = TerminalList.Amount;
            options.ItemsHaveIndividualDiscounts = TerminalList.Any(x => x.HasDiscount);
            options.RecalculateDiscountAmount(options.DiscountPercent);
            // In quotation mode the shown amount comes from a throwaway copy of the quotation
            // options, filled with the cart's amount by CopyOptions, so the quotation's discount
            // applies; otherwise it comes from the table's invoice options. Either way it is
            // rounded to two decimals.
            InvoiceAmount = (IsQuotation ? CopyOptions<TerminalDocumentOptions>(_quotationOptions, new QuotationOptions()) : options).AmountWithDiscount.Round(2);
            _applicationManager.InvoiceHasItems = InvoiceHasItems;
            RaisePropertyChanged(nameof(InvoiceHasItems));
            RaisePropertyChanged(nameof(HasInvoiceFromQuotationWarning));
            PrintInvoiceCommand.RaiseCanExecuteChanged();
            CreateQuotationCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(InvoiceTypeAndPayment));
            RaisePropertyChanged(nameof(CurrentTable));
            // The event is published last, once all amounts, flags and command states are current.
            _eventAggregator.GetEvent<TerminalListChangedEvent>().Publish();
        }

        private void ExecuteAddMultipleItems()
        {
            // The gathered items are listed first and then added with their quantities through
            // AddLine's merge rule: three taps on A and one on B add 3 to A's line and 1 to B's.
            foreach (var item in AllItems.Where(x => x.BucketQuantity != 0).ToList())
                AddLine(item, item.BucketQuantity);
            // The bucket is emptied after the transfer, so the same taps are never added twice.
            ClearBucket();
        }

        private void ClearBucket()
        {
            // Every item's gathered quantity is reset, then the totals are raised once.
            AllItems.ForEach(x => x.BucketQuantity = 0);
            RaiseBucketChanged();
        }

        private void RaiseBucketChanged()
        {
            RaisePropertyChanged(nameof(BucketListQuantity));
            RaisePropertyChanged(nameof(BucketListItemPrice));
            RaisePropertyChanged(nameof(CanTransferBucketList));
        }

        #endregion

        #region Document options

        /// <summary>
        /// InvoiceOptionsDialog on a copy of the bill's options; its result replaces them.
        /// </summary>
        private async void ExecuteOpenInvoiceOptionsDialog()
        {
            // Runs first, so the clone the dialog gets carries the cart's current totals.
            UpdateInvoice();
            // The dialog edits a clone, so cancelling leaves the bill's options unchanged, and an
            // accepted result replaces the stored options of the current table.
            var result = await ShowDialog<InvoiceOptionsDialog, InvoiceOptions>(CurrentInvoiceOptions.GetClone(), 600);
            if (result == null)
                return;
            _invoiceOptions[_tableManager.CurrentTableNumber] = result;
            UpdateInvoice();
        }

        /// <summary>
        /// ResidenceTaxDialog: the company's residence-tax items for adults and for children
        /// become lines (persons times nights), and the tax's message the bill's comment.
        /// </summary>
        private async void ExecuteOpenResidenceTaxDialog()
        {
            var companySettings = _settings.CompanySettings;
            // The residence-tax item IDs may be null; the bill's current comment goes in as the
            // previous message.
            var residenceTax = new ResidenceTax { ResidenceTaxAdultsID = companySettings?.ResidenceTaxAdultsID, ResidenceTaxChildrenID = companySettings?.ResidenceTaxChildrenID, PreviousMessage = CurrentInvoiceOptions.Comment };
            var result = await ShowDialog<ResidenceTaxDialog, ResidenceTax>(residenceTax, 500);
            if (result == null)
                return;
            // Adults and children are handled alike: the line's quantity is persons times nights,
            // so 2 adults for 3 nights give 6. A pair is skipped when its item is not loaded, as
            // with a null ID, or when the product is 0.
            foreach (var (itemID, persons) in new[] { (companySettings?.ResidenceTaxAdultsID, result.NumberOfAdults), (companySettings?.ResidenceTaxChildrenID, result.NumberOfChildren) })
            {
                var item = AllItems.FirstOrDefault(x => x.ID == itemID);
                if (item == null || persons * result.NumberOfDays == 0)
                    continue;
                var line = NewLine(item);
                line.Quantity = persons * result.NumberOfDays;
                // Residence-tax lines are marked, so AddLine never merges later taps into them.
                line.IsResidenceTaxItem = true;
                TerminalList.Add(line);
            }
            // The dialog's message replaces the bill's comment.
            CurrentInvoiceOptions.Comment = result.Message;
            UpdateInvoice();
        }

        /// <summary>
        /// InvoiceOptionsDialog on the quotation's options (buyer, payment, discount, comment).
        /// </summary>
        private async void ExecuteOpenQuotationsOptionsDialog()
        {
            // The quotation options go into the invoice-options dialog as an InvoiceOptions copy
            // and come back as a new QuotationOptions; only buyer, payment, card, comment and
            // discount survive the round trip.
            var result = await ShowDialog<InvoiceOptionsDialog, InvoiceOptions>(CopyOptions(_quotationOptions, new InvoiceOptions()), 600);
            if (result != null)
                _quotationOptions = CopyOptions(result, new QuotationOptions());
            // The amount is refreshed whether or not the dialog was accepted.
            UpdateInvoice();
        }

        private T CopyOptions<T>(TerminalDocumentOptions from, T to) where T : TerminalDocumentOptions
        {
            // Both amounts come from the current cart, not from the source options, so a discount
            // is always worked out on the present total.
            to.TotalAmount = to.TerminalDocumentAmount = TerminalList.Amount;
            to.Customer = from.Customer;
            to.PaymentMethod = from.PaymentMethod;
            to.CreditCardID = from.CreditCardID;
            to.CreditCardString = from.CreditCardString;
            to.Comment = from.Comment;
            to.DiscountPercent = from.DiscountPercent;
            return to;
        }

        private void ExecuteToggleTerminalMode()
        {
            // The mode is stored in the application manager and follows the switch's state.
            _applicationManager.TerminalMode = QuotationSwitchIsToggled ? TerminalModeType.Quote : TerminalModeType.Invoice;
            RaisePropertyChanged(nameof(IsQuotation));
            RaisePropertyChanged(nameof(IsInvoiceOrInvoiceFromQuotation));
            RaisePropertyChanged(nameof(TerminalModeString));
            // Refreshes the shown amount, which comes from the quotation options in quotation mode
            // and from the invoice options otherwise.
            UpdateInvoice();
        }

        #endregion

        #region Issuing

        /// <summary>
        /// Issues the invoice of the bill (from the quotation loaded into the terminal, if one is),
        /// clears the terminal and prints or previews the receipt.
        /// </summary>
        private async void ExecutePrintInvoice()
        {
            await Issue(PrintInvoiceCommand, async () =>
            {
                // Runs first, so the options sent with the invoice hold the current totals.
                UpdateInvoice();
                // PayCek: a crypto payment is confirmed here, before the invoice is issued.
                if (!await PaidThroughPayCek())
                    return;
                // The lines are passed as a snapshot list; the quotation's ClientID links the
                // invoice when the bill came from a quotation, and is null otherwise.
                var invoice = await _invoiceService.NewAsync(TerminalList.ToList(), CurrentInvoiceOptions, _fromQuotation?.ClientID);
                // InvoiceResetEvent clears the table's stored bill and the bill on screen (see
                // SubscribeEvents) before the receipt is printed, so an exception while printing
                // leaves the invoice issued and the bill empty.
                _eventAggregator.GetEvent<InvoiceResetEvent>().Publish();
                // The print format comes from the printer settings; the company logo and the
                // footer anchoring come from the company's settings.
                var printable = new InvoicePrintable(invoice, _applicationManager.PrinterSettings.PrintFormat, PrintPreviewOperation.Print | PrintPreviewOperation.Storno | PrintPreviewOperation.Share | PrintPreviewOperation.Save,
                    _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true);
                await PrintOrPreview(printable);
                // A PDF carries no drawer sequence, as the POS receipt does (InvoicePos).
                if (invoice.PaymentMethodID == PaymentMethod.Cash && printable.PrintFormat == PrintFormat.pdf)
                    await PrintOrPreview(new PosPrintable(new OpenDrawerPos(), PrintPreviewOperation.Print, "Ladica", "Otvaranje ladice..."), false);
            });
        }

        private async void ExecuteCreateQuotation()
        {
            // In an invoice from a quotation, the quotation button issues the invoice.
            if (IsInvoiceFromQuotation)
            {
                ExecutePrintInvoice();
                return;
            }
            await Issue(CreateQuotationCommand, async () =>
            {
                // The quotation gets a fresh copy of the quotation options filled with the cart's
                // amount.
                var quotation = await _quotationService.NewAsync(TerminalList.ToList(), CopyOptions(_quotationOptions, new QuotationOptions()));
                _eventAggregator.GetEvent<InvoiceResetEvent>().Publish();
                await PrintOrPreview(new QuotationPrintable(quotation, PrintPreviewOperation.Print | PrintPreviewOperation.Share | PrintPreviewOperation.Save | PrintPreviewOperation.InvoiceFromQuotation,
                    _settings.Company?.Logo, _settings.CompanySettings?.AnchorInvoiceFooterAtBottom == true));
            });
        }

        /// <summary>
        /// One document at a time, from a bill with lines; what fails is shown and the bill stays.
        /// </summary>
        private async Task Issue(DelegateCommand command, Func<Task> issue)
        {
            // Nothing is issued from an empty cart, on a terminal that can't sell, or while the
            // same command is still running; IsActive marks it busy across the await.
            if (!InvoiceHasItems || !CanSell || command.IsActive)
                return;
            command.IsActive = true;
            try
            {
                await issue();
            }
            catch (Exception ex)
            {
                // The alert is titled with TerminalModeString, so it names the document that
                // failed.
                await UserDialogs.Instance.AlertAsync(ex.Message, TerminalModeString, "U redu");
            }
            finally
            {
                // The command is freed even when issuing throws, so it can be used again.
                command.IsActive = false;
            }
        }

        /// <summary>
        /// The preview (InvoiceViewerPdfDialog) when the printer settings ask for it, else the print
        /// on the default printer.
        /// </summary>
        private async Task PrintOrPreview(IPrintable printable, bool allowPreview = true)
        {
            // A preview needs both the caller's permission and the printer settings' PrintPreview;
            // missing printer settings mean printing.
            if (allowPreview && _applicationManager.PrinterSettings?.PrintPreview == true)
                await ShowDialog<InvoiceViewerPdfDialog, IPrintable>(printable, 700);
            else if (_printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting))
                await _printService.Print(printable, printer, printerSetting);
        }

        /// <summary>
        /// A bill paid in crypto, where the company has PayCek, is paid through
        /// PayCekPaymentStatusDialog before it is issued: false when the payment was cancelled.
        /// </summary>
        private async Task<bool> PaidThroughPayCek()
        {
            // A bill not paid in this crypto currency, or a company without it enabled, needs no
            // payment dialog.
            if (CurrentInvoiceOptions.CryptoCurrency != CryptoCurrency.PayCek || _settings.Company?.IsPayCekEnabled != true)
                return true;
            // The dialog gets a summary invoice: the shown total and, for each line, its name,
            // quantity and amount.
            var bill = new Invoice { TotalAmount = InvoiceAmount, Details = TerminalList.Select(x => new InvoiceDetail { ItemName = x.Name, Quantity = x.Quantity, TotalAmount = x.Amount }).ToList() };
            // The dialog opens as not cancelable; a null result, as from a dialog that failed to
            // open, counts as not paid.
            return await ShowDialog<PayCekPaymentStatusDialog, Invoice>(bill, 700, cancelable: false) != null;
        }

        /// <summary>
        /// "Račun iz ponude": the quotation's lines, buyer, payment and discount on an empty bill in
        /// invoice mode; the invoice issued from them is linked to it.
        /// </summary>
        private async Task LoadQuotation(Quotation quotation)
        {
            // The details are read from the database only when the quotation does not carry them,
            // and ??= stores them back on it.
            var details = quotation.Details ??= await _databaseConfig.AsyncConnection.Table<QuotationDetail>().Where(x => x.ClientQuotationID == quotation.ClientID).ToListAsync();
            // ClearBill resets _fromQuotation, so the link is set only after it.
            ClearBill();
            _fromQuotation = quotation;
            // A terminal in quotation mode is switched to invoice mode through the switch, the
            // same path a user's toggle takes.
            if (IsQuotation)
            {
                QuotationSwitchIsToggled = false;
                ExecuteToggleTerminalMode();
            }
            _mapper.Map<List<TerminalItem>>(details).ForEach(TerminalList.Add);
            var options = CurrentInvoiceOptions;
            // A quotation without a customer name gives no customer.
            options.Customer = quotation.CustomerName == null ? null : new Customer { ID = quotation.CustomerID, Name = quotation.CustomerName, OIB = quotation.CustomerOIB, Address = quotation.CustomerAddress, City = quotation.CustomerCity, ZipCode = quotation.CustomerZipCode };
            options.PaymentMethod = quotation.PaymentMethod;
            options.CreditCardID = quotation.CreditCardID;
            // The first UpdateInvoice gives the options the cart's total; only then is the
            // quotation's discount set, and the second UpdateInvoice recomputes the discount
            // amount from it.
            UpdateInvoice();
            options.DiscountPercent = quotation.Discount;
            UpdateInvoice();
            RaisePropertyChanged(nameof(IsInvoiceFromQuotation));
        }

        #endregion

        #region Tables

        /// <summary>
        /// The table chosen by its key or from the list: the table being served is saved first, so
        /// each table keeps its bill; the sale without a table is parked on the chosen table;
        /// choosing the table being served saves it and goes back to the sale without a table.
        /// </summary>
        public async Task ChooseTable(int tableNumber)
        {
            var current = _tableManager.CurrentTableNumber;
            // The table being served is saved before anything changes, so leaving it keeps its
            // bill.
            if (current != 0)
            {
                _tableManager.SaveTable();
            }
            if (current == tableNumber)
            {
                ShowTableCart();
                return;
            }
            // The lines of the sale without a table are captured before SelectTable and
            // ShowTableCart replace the cart's contents.
            var parked = current == 0 ? TerminalList.ToList() : new List<TerminalItem>();
            _tableManager.SelectTable(tableNumber);
            ShowTableCart();
            if (parked.Count > 0)
            {
                // Parked lines are marked new on the table and appended, table 0's options move
                // with them, and the table is saved at once: with two lines sold without a table
                // and table 5 chosen, table 5 shows its saved lines plus those two.
                parked.ForEach(x => { x.IsTableNew = true; TerminalList.Add(x); });
                MoveInvoiceOptions(0, tableNumber);
                _tableManager.SaveTable();
                ShowTableCart();
                await UserDialogs.Instance.AlertAsync($"Račun je spremljen na stol {tableNumber}.", "Stolovi", "U redu");
            }
        }

        /// <summary>
        /// Leaves the table being served without saving what changed on it.
        /// </summary>
        public void CancelTable()
        {
            _tableManager.CancelTable();
            ShowTableCart();
        }

        /// <summary>
        /// The target's options are overwritten only when the source has some; the source entry is
        /// always removed.
        /// </summary>
        private void MoveInvoiceOptions(int from, int to)
        {
            if (_invoiceOptions.TryGetValue(from, out var options))
                _invoiceOptions[to] = options;
            _invoiceOptions.Remove(from);
        }

        /// <summary>
        /// The table manager's cart on screen, in the one collection that the views bind to.
        /// </summary>
        private void ShowTableCart()
        {
            // TerminalList must stay the same object because the views bind to it, so the table
            // manager's list is copied into it and the table manager is pointed back at it.
            var list = _tableManager.DisplayList;
            if (list != TerminalList)
            {
                TerminalList.Clear();
                foreach (var item in list.ToList())
                    TerminalList.Add(item);
                TerminalList.TableNumber = list.TableNumber;
                TerminalList.IsNew = list.IsNew;
                _tableManager.DisplayList = TerminalList;
            }
            // The selection is cleared so that ItemDeleteCommand can't aim at a line of the
            // previous cart.
            SelectedItem = null;
            UpdateInvoice();
        }

        private async Task ExecuteTables()
        {
            _tableManager.GetTableData();
            // Each table is keyed by the text the action sheet shows: its selection name and its
            // total as currency.
            var tables = _tableManager.TableDisplayList.ToDictionary(x => $"{x.TableSelectionName}: {x.Total.ToCurrency()}");
            var choice = await Application.Current.MainPage.DisplayActionSheet(CurrentTable == null ? "Stolovi" : $"Stolovi ({CurrentTable.TerminalDisplayValue})", "Zatvori",
                CurrentTable == null ? null : "Odustani od promjena", tables.Keys.ToArray());
            // The sheet returns the chosen text, the close button's text, or null; null becomes an
            // empty string for the lookup, which matches no table.
            tables.TryGetValue(choice ?? "", out var table);
            // The entry for dropping changes is offered only while a table is served.
            if (choice == "Odustani od promjena")
                CancelTable();
            else if (table != null)
                await ChooseTable(table.ID);
        }

        private void UpdateTablesMenu()
        {
            // The Tables entry is kept first in the menu and at most once, following UseTables.
            var entry = QuickMenuList.FirstOrDefault(x => x.Action == QuickMenuAction.Tables);
            if (_applicationManager.LocalAppSettings.UseTables && entry == null)
                QuickMenuList.Insert(0, new QuickMenuItem { Action = QuickMenuAction.Tables, Text = "Stolovi", ToolTip = "Stolovi", ImageSource = "tables.png" });
            else if (!_applicationManager.LocalAppSettings.UseTables && entry != null)
                QuickMenuList.Remove(entry);
        }

        #endregion

        #region Side menu

        /// <summary>
        /// Opens what the entry names; an entry whose dialog is not registered does nothing.
        /// </summary>
        private async void ExecuteMenuOption(QuickMenuItem item)
        {
            // QuickMenuCommandEvent is published for every entry, before its action runs.
            _eventAggregator.GetEvent<QuickMenuCommandEvent>().Publish();
            // A null entry matches no case.
            switch (item?.Action)
            {
                case QuickMenuAction.Reports:
                    await _navigationService.NavigateAsync("ReportsMainPage");
                    break;
                case QuickMenuAction.MiniAdmin:
                    ExecuteOpenMiniAdmin();
                    break;
                case QuickMenuAction.Tables:
                    await ExecuteTables();
                    break;
                case QuickMenuAction.ItemMultipleAdd:
                    // Switching multiple-add mode either way empties the bucket.
                    IsItemMultipleAddMode = !IsItemMultipleAddMode;
                    ClearBucket();
                    break;
                case QuickMenuAction.Notifications:
                    _dialogCommonService.ShowDialog("NotificationListDialog", new DialogParameters(), null);
                    break;
                case QuickMenuAction.LogOff:
                    _settings.LogOffUser();
                    // Logging off is followed at once by the PIN logon, which can't be cancelled.
                    await LogOnByPin();
                    break;
                case QuickMenuAction.TerminalInfo:
                case QuickMenuAction.TerminalClosure:
                case QuickMenuAction.Settings:
                case QuickMenuAction.PrintSettings:
                case QuickMenuAction.Info:
                    // These entries open the dialog named after the action, so Settings opens
                    // "SettingsDialog" and Info "InfoDialog".
                    _dialogCommonService.ShowDialog(item.Action + "Dialog", new DialogParameters(), null);
                    break;
            }
        }

        private async void ExecuteOpenMiniAdmin()
        {
            // Only a logged-on administrator reaches the admin page.
            if (_settings.User?.IsAdmin != true)
                await UserDialogs.Instance.AlertAsync("Administracija je dostupna samo administratoru.", "Administracija", "U redu");
            else
                await _navigationService.NavigateAsync("AdminMainPage");
        }

        /// <summary>
        /// Asks for a cashier's PIN until an active user has it.
        /// </summary>
        private async Task LogOnByPin()
        {
            // The dialog can't be cancelled and refuses empty input, so the operator must enter a
            // PIN.
            var input = new NumberInput { Title = "Prijava korisnika", Subtitle = "Unesite PIN", IsPassword = true, AllowOnlyNumber = true, CanCancel = false, AllowEmptySubmit = false, ClearOnValidationFail = true };
            input.ValidateInputCommand = pin =>
            {
                // The check runs synchronously on the locked connection and accepts the PIN of any
                // active user.
                if (_databaseConfig.ConnectionWithLock.Table<User>().Where(x => x.IsActive && x.PosPin == pin).Count() > 0)
                    return true;
                input.Subtitle = "Pogrešan PIN!";
                return false;
            };
            var result = await ShowDialog<NumberInputAndroidDialog, NumberInput>(input, 350, cancelable: false);
            if (result != null)
                _settings.LogOnUser(result.StringValue);
        }

        private async void ExecuteExitDemoMode()
        {
            if (!await UserDialogs.Instance.ConfirmAsync("Izlaskom iz demo načina rada brišu se svi podaci demo tvrtke. Nastaviti?", "Demo", "Da", "Ne"))
                return;
            // The database is recreated, dropping the demo company's data, before the restart is
            // requested.
            _applicationManager.DatabaseHelper.RecreateDatabase();
            _eventAggregator.GetEvent<AppRestartEvent>().Publish();
        }

        #endregion

        #region Settings and events

        private void ApplyLocalAppSettings()
        {
            var local = _applicationManager.LocalAppSettings;
            ShowItemImages = local.ShowItemImages;
            ShowItemCode = local.ShowItemCode;
            // A column setting of 0 or below falls back to 3.
            ItemColumns = local.NumberOfItemColumns > 0 ? local.NumberOfItemColumns : 3;
            ShowCategories = local.ShowCategories;
            IsSideMenuExpanded = local.IsSideMenuOpen;
            CanUseQuotations = local.UseQuotations;
            // When quotations were turned off while the switch was on, the terminal goes back to
            // invoice mode.
            if (!CanUseQuotations && QuotationSwitchIsToggled)
            {
                QuotationSwitchIsToggled = false;
                ExecuteToggleTerminalMode();
            }
            // Table data is read again, and the Tables menu entry follows the UseTables setting.
            _tableManager.GetTableData();
            UpdateTablesMenu();
        }

        private void ApplySettings()
        {
            IsDemo = _settings.Company?.IsDemo == true;
            HasResidenceTaxModule = _settings.CompanySettings?.ResidenceTaxModule == true;
            OperatorDisplayValue = _settings.User?.Name;
            // The switch follows the mode stored in the application manager.
            QuotationSwitchIsToggled = IsQuotation;
            IsNetworkNotConnected = _applicationManager.NetworkStatus == NetworkStatus.Offline;
            // The battery flag shows whether energy-saver mode is on, as Xamarin.Essentials
            // reports it.
            IsBatteryError = Battery.EnergySaverStatus == EnergySaverStatus.On;
        }

        private void SubscribeEvents()
        {
            var events = _eventAggregator;
            events.GetEvent<SideMenuOpenChangeEvent>().Subscribe(isOpen => IsSideMenuExpanded = isOpen);
            events.GetEvent<ItemSortOrderChangeEvent>().Subscribe(_ =>
            {
                RaisePropertyChanged(nameof(IsSortedByName));
                ExecuteSearchItems(SearchedText);
            });
            // The flag is ORed, so it stays set across the tables of one sync until LoadItems
            // clears it.
            events.GetEvent<SyncTableFinishedEvent>().Subscribe(table => _syncedItems |= table == "Items" || table == "ItemCategories");
            // A sync ends with the settings read again: the first one brings the location.
            events.GetEvent<SyncEvent>().Subscribe(async _ =>
            {
                ApplySettings();
                // Items reload when items or categories were synced or the location changed; the
                // first sync that brings a location where there was none loads that location's
                // items.
                if (_syncedItems || _loadedLocationID != _settings.Location?.ID)
                    await LoadItems();
                await LogOn();
            });
            events.GetEvent<SpecialOffersEvent>().Subscribe(async () => await LoadItems());
            events.GetEvent<ItemsChangedEvent>().Subscribe(async () => await LoadItems());
            events.GetEvent<ItemCategoriesChangedEvent>().Subscribe(async () => await LoadItems());
            events.GetEvent<ClientConfigurationChangedEvent>().Subscribe(ApplyLocalAppSettings);
            events.GetEvent<ItemImageVisibiltyChangedEvent>().Subscribe(ApplyLocalAppSettings);
            events.GetEvent<CompanySettingsChangedEvent>().Subscribe(ApplySettings);
            events.GetEvent<UserLoginChangedEvent>().Subscribe(ApplySettings);
            events.GetEvent<TableSettingsChangedEvent>().Subscribe(_ =>
            {
                _tableManager.GetTableData();
                UpdateTablesMenu();
            });
            events.GetEvent<InvoiceResetEvent>().Subscribe(() =>
            {
                // The stored bill of the current table is emptied as well as the one on screen, so
                // an issued bill does not come back with the table.
                _tableManager.InvoiceList.Find(x => x.TableNumber == _tableManager.CurrentTableNumber)?.Clear();
                ClearBill();
            });
            events.GetEvent<InvoiceFromQuotationEvent>().Subscribe(async quotation => await LoadQuotation(quotation));
            events.GetEvent<UnreadNotificationEvent>().Subscribe(count => QuickMenuList.Where(x => x.Action == QuickMenuAction.Notifications).ToList().ForEach(x => x.NotificationCount = count));
            events.GetEvent<UrgentNotificationEvent>().Subscribe(message => UrgentNotificationMessage = string.IsNullOrEmpty(message) ? null : message);
            events.GetEvent<NetworkConnectivityEvent>().Subscribe(status => IsNetworkNotConnected = status == NetworkStatus.Offline);
            events.GetEvent<PrinterStatusAvailableChanged>().Subscribe(isAvailable => IsPrinterNotAvailable = !isAvailable);
            events.GetEvent<EnergySaverStatusChangedEvent>().Subscribe(status => IsBatteryError = status == EnergySaverStatus.On);
            events.GetEvent<SubscriptionExpiryMessageChangedEvent>().Subscribe(message => SubscriptionExpiryMessage = message);
            // A valid time clears the message; otherwise both times are shown, the server's
            // converted to local time.
            events.GetEvent<ServerTimeErrorEvent>().Subscribe(time => ServerTimeErrorMessage = time.isValid ? null
                : $"Vrijeme na uređaju ({time.localTime:d.M.yyyy. H:mm}) razlikuje se od vremena na serveru ({time.serverTime?.ToLocalTime():d.M.yyyy. H:mm}).");
            // The archived flag is kept here, while the enabled state is read from the application
            // manager, so its event only needs the requery.
            events.GetEvent<TerminalArchivedEvent>().Subscribe(archived => { _isTerminalArchived = archived; RaiseCanSellChanged(); });
            events.GetEvent<TerminalEnabledEvent>().Subscribe(_ => RaiseCanSellChanged());
        }

        private void RaiseCanSellChanged()
        {
            // CanSell is computed, so its dependents and the commands whose CanExecute reads it
            // must be raised by hand.
            RaisePropertyChanged(nameof(CanSell));
            RaisePropertyChanged(nameof(TerminalBlockedMessage));
            ItemSelectionCommand.RaiseCanExecuteChanged();
            ItemLongSelectionCommand.RaiseCanExecuteChanged();
            OpenResidenceTaxDialogCommand.RaiseCanExecuteChanged();
            PrintInvoiceCommand.RaiseCanExecuteChanged();
            CreateQuotationCommand.RaiseCanExecuteChanged();
        }

        #endregion

        /// <summary>
        /// The dialog's result, or default when it was cancelled or could not be opened.
        /// </summary>
        private async Task<TParam> ShowDialog<TDialog, TParam>(TParam parameter, int widthRequest, bool cancelable = true)
        {
            try
            {
                // Any exception from opening or running the dialog yields default, which the
                // callers treat as a cancelled dialog.
                return await _dialogCommonService.ShowDialogAsync<TDialog, TParam>(this, parameter, cancelable, widthRequest);
            }
            catch (Exception)
            {
                return default;
            }
        }

        private bool Set<T>(ref T field, T value, string alsoChanged = null, [CallerMemberName] string propertyName = null)
        {
            // An unchanged value raises nothing and returns false; SelectedCategory relies on this
            // to skip a needless search.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            if (alsoChanged != null)
                RaisePropertyChanged(alsoChanged);
            return true;
        }
    }
}
