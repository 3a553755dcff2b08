/*
 * Holds the client's shared runtime state and keeps it current from outside signals. The
 * constructor reads the first local settings row once, then subscribes to window-size and dialog
 * events and to page appearances, rebuilding a type-name path for each shown page and raising
 * CurrentPageChanged only when that path changes. Printer and printer settings are queried afresh
 * on every read. The exit check looks for unsent invoices and quotations, asks the user to confirm
 * if any remain, and otherwise marks the application destroyed and publishes that event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// The application's shared state: the local settings rows, the page on screen, the window
    /// size and whether a dialog is open, kept in step through the events that announce them.
    /// </summary>
    public class ApplicationManager : IApplicationManager
    {
        private readonly IDatabaseConfig _databaseConfig;
        private readonly IEventAggregator _eventAggregator;
        private string _currentPage;

        public NetworkStatus NetworkStatus { get; set; } = NetworkStatus.Unknown;
        public DatabaseHelper DatabaseHelper { get; }
        public event EventHandler<string> CurrentPageChanged;
        public bool RecoveryMode { get; set; }
        /// <summary>
        /// Each read runs a new query on the locked connection, so callers see the current row, and
        /// it yields null when the table is empty.
        /// </summary>
        public Printer Printer => _databaseConfig.ConnectionWithLock.Table<Printer>().FirstOrDefault();
        public PrinterSetting PrinterSettings => _databaseConfig.ConnectionWithLock.Table<PrinterSetting>().FirstOrDefault();
        public LocalAppSetting LocalAppSettings { get; set; }
        public bool HasUnsyncedInvoices { get; set; }
        public bool HasUnsyncedQuotations { get; set; }
        public bool InvoiceHasItems { get; set; }
        public bool IsTerminalEnabled { get; set; } = true;
        public bool ApplicationUpdateAvailable { get; set; }
        public bool ApplicationSilentUpdateAvailable { get; set; }
        public bool ApplicationMandatoryUpdateAvailable { get; set; }
        public bool ApplicationMandatoryUpdateDelayed { get; set; }
        public bool ApplicationRestartRequired { get; set; }
        public bool IsDialogShown { get; private set; }
        public WindowSize WindowSize { get; private set; }
        public bool IsAppDestroyed { get; private set; }
        public TerminalModeType TerminalMode { get; set; }

        public string CurrentPage
        {
            get => _currentPage;
            set
            {
                // Equal values return early, so a page that appears again with the same path
                // raises no CurrentPageChanged.
                if (_currentPage == value) return;
                _currentPage = value;
                CurrentPageChanged?.Invoke(this, value);
            }
        }

        public ApplicationManager(IDatabaseConfig databaseConfig, IEventAggregator eventAggregator, DatabaseHelper databaseHelper)
        {
            _databaseConfig = databaseConfig;
            _eventAggregator = eventAggregator;
            DatabaseHelper = databaseHelper;
            // Read only once here; later changes go through the setter, and an empty table leaves
            // this null.
            LocalAppSettings = databaseConfig.ConnectionWithLock.Table<LocalAppSetting>().FirstOrDefault();

            eventAggregator.GetEvent<WindowSizeChangedEvent>().Subscribe(size => WindowSize = size);
            eventAggregator.GetEvent<PopupDialogOpenedEvent>().Subscribe(() => IsDialogShown = true);
            eventAggregator.GetEvent<PopupDialogClosingEvent>().Subscribe(() => IsDialogShown = false);
            // The navigation path of the page shown ("/NavigationPage/TerminalPage"); a navigation
            // page appears after the page it shows.
            Application.Current.PageAppearing += (sender, page) =>
            {
                // Containers are skipped so a path is built when their inner page appears; the
                // container still shows up in that path through the Parent walk.
                if (page is IPageContainer<Page>)
                    return;
                var path = "";
                // Prepending while walking up puts the outermost page first; the loop stops at the
                // first parent that is not a Page, such as the application itself.
                for (Element element = page; element is Page; element = element.Parent)
                    path = "/" + element.GetType().Name + path;
                CurrentPage = path;
            };
        }

        /// <summary>
        /// True keeps the application open: the user chose to stay because invoices or quotations
        /// made on this device have not reached the server yet.
        /// </summary>
        public async Task<bool> HandleApplicationExitAsync()
        {
            var connection = _databaseConfig.ConnectionWithLock;
            // Either an unsent invoice or any row in DirtyList sets the flag, so leftover
            // DirtyList rows count as unsynced even when every invoice is marked sent.
            HasUnsyncedInvoices = connection.Table<Invoice>().Where(x => !x.IsSentToServer).Count() > 0 || connection.Table<DirtyList>().Count() > 0;
            HasUnsyncedQuotations = connection.Table<Quotation>().Where(x => !x.IsSentToServer).Count() > 0 || connection.Table<DirtyQuotationList>().Count() > 0;

            // The dialog appears only when something is unsynced; declining it returns true at
            // once, leaving IsAppDestroyed false and publishing nothing.
            if ((HasUnsyncedInvoices || HasUnsyncedQuotations)
                && !await UserDialogs.Instance.ConfirmAsync("Postoje računi ili ponude koji još nisu poslani na server. Želite li ipak zatvoriti aplikaciju?", "Upozorenje", "Da", "Ne"))
                return true;

            // The flag is set before publishing, so subscribers that read it while handling the
            // event already see true.
            IsAppDestroyed = true;
            _eventAggregator.GetEvent<ApplicationDestroyedEvent>().Publish();
            return false;
        }
    }
}
