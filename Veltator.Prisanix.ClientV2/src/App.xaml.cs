/*
 * Starts the shared application on top of Prism with the DryIoc container. Prism calls
 * RegisterTypes before OnInitialized. RegisterTypes fixes the data folder and the database
 * settings, and loads the configuration. It registers the long-lived services as single instances,
 * the pages under their type names and the dialogs under their class names. OnInitialized then
 * sets up localization, keeps the container in a static property, creates or checks the local
 * database and starts the event, special offer and notification managers. Finally it picks the
 * first page from the registration state and the euro sync flag.
 */
using System;
using System.IO;
using System.Resources;
using AutoMapper;
using DryIoc;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Invoices;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Mapping;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.Quotations;
using Veltator.Prisanix.ClientV2.Sync;
using Veltator.Prisanix.ClientV2.Tables;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;
using Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;
using Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin;
using Veltator.Prisanix.ClientV2.UI.Pages.Reports;
using Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login;
using Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Pages.Setup;
using Veltator.Prisanix.ClientV2.UI.Pages.Terminal;
using Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Setup;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// The shared application: registers the services, pages and dialogs, prepares the local
    /// database and opens the first page. The data folder is PRISANIX_DATA_DIR, or one under
    /// the user's local application data.
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Null until OnInitialized assigns it, so code that runs during RegisterTypes can't read
        /// it.
        /// </summary>
        public static DryIoc.IContainer AppContainer { get; private set; }

        /// <summary>
        /// The platform project passes its initializer, and Prism adds that platform's own
        /// registrations to the same container.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// A set PRISANIX_DATA_DIR takes the place of the local application data folder entirely;
        /// nothing is appended to it. CreateDirectory does nothing when the folder already exists,
        /// so repeated starts are harmless.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var dataFolder = Environment.GetEnvironmentVariable("PRISANIX_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Veltator.Prisanix.ClientV2");
            Directory.CreateDirectory(dataFolder);
            // A single config object is shared by every service that resolves IDatabaseConfig, so
            // they all point at the same database and backup file in the data folder.
            containerRegistry.RegisterInstance<IDatabaseConfig>(new DatabaseConfig
            {
                AppDataLocation = dataFolder,
                DatabaseName = "Prisanix.db3",
                BackupDatabaseName = "Prisanix.backup.db3",
                LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion
            });
            // The configuration is read once, here, from clientsettings.json. A later change to
            // the file or to PRISANIX_API_BASE_ADDRESS only takes effect on the next start.
            containerRegistry.RegisterInstance<IAppConfiguration>(AppConfiguration.Load());
            // Each singleton below is built once on first resolve and shared afterwards.
            // OnInitialized resolves DatabaseHelper twice and gets the same object both times.
            containerRegistry.RegisterSingleton<DatabaseHelper>();
            containerRegistry.RegisterSingleton<IApplicationManager, ApplicationManager>();
            containerRegistry.RegisterSingleton<ISettings, Settings>();
            containerRegistry.RegisterSingleton<ILogService, LogService>();
            containerRegistry.RegisterSingleton<IPosClient, PosClient>();
            containerRegistry.RegisterSingleton<ISpecialOfferManager, SpecialOfferManager>();
            // Replaces Prism's dialog service, so every ShowDialog call in the app, including
            // ShowDialogAsync in NavigationExtensions, goes through DialogDrawerService.
            containerRegistry.RegisterSingleton<IDialogService, DialogDrawerService>();
            containerRegistry.RegisterSingleton<ISynchronization, Synchronization>();
            // The AutoMapper configuration is built and validated against PrisanixMappingProfile
            // once here. Every resolve of IMapper then gets this one mapper.
            containerRegistry.RegisterInstance<IMapper>(new MapperConfiguration(c => c.AddProfile<PrisanixMappingProfile>()).CreateMapper());
            containerRegistry.RegisterSingleton<INotificationManager, NotificationManager>();
            containerRegistry.RegisterSingleton<ITableManager, TableManager>();
            containerRegistry.RegisterSingleton<IEventManager, EventManager>();
            containerRegistry.RegisterSingleton<IInvoiceService, InvoiceService>();
            containerRegistry.RegisterSingleton<IQuotationService, QuotationService>();

            // Without a name, each page is registered under its type name. That is the name
            // NavigationExtensions.NavigateAsync derives with typeof(TPage).Name and the name the
            // URIs in OnInitialized use.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<WelcomeScreenPage, WelcomeScreenPageViewModel>();
            containerRegistry.RegisterForNavigation<EuroSyncPage>();
            containerRegistry.RegisterForNavigation<PdvWarningPage>();
            containerRegistry.RegisterForNavigation<UsersPage>();
            containerRegistry.RegisterForNavigation<FinalSuccessPage>();
            containerRegistry.RegisterForNavigation<LocationAndTerminalSelectionPage>();
            containerRegistry.RegisterForNavigation<AdminMainPage>();
            containerRegistry.RegisterForNavigation<CompanySubscriptionsPage>();
            containerRegistry.RegisterForNavigation<LocationsPage>();
            containerRegistry.RegisterForNavigation<AdminUsersPage>();
            containerRegistry.RegisterForNavigation<AdminCertificatePage>();
            containerRegistry.RegisterForNavigation<AdminCompanySettingsPage>();
            containerRegistry.RegisterForNavigation<WebAdminPage>();
            containerRegistry.RegisterForNavigation<ReportsMainPage>();
            containerRegistry.RegisterForNavigation<InventoryReportPage>();
            containerRegistry.RegisterForNavigation<InventoryStatusReportPage>();
            containerRegistry.RegisterForNavigation<SaleSummaryByItemReportPage>();
            containerRegistry.RegisterForNavigation<ServerInvoicesReportPage>();
            containerRegistry.RegisterForNavigation<ServerQuotationsReportPage>();
            containerRegistry.RegisterForNavigation<LocalQuotationsReportPage>();
            containerRegistry.RegisterForNavigation<TerminalClosuresReportPage>();
            containerRegistry.RegisterForNavigation<RecapitulationByTaxGroupsReportPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<DemoPage>();
            containerRegistry.RegisterForNavigation<CompanyPage>();
            containerRegistry.RegisterForNavigation<AdminUserPage>();
            containerRegistry.RegisterForNavigation<CertificatePage>();
            containerRegistry.RegisterForNavigation<TermsAndConditionsPage>();
            containerRegistry.RegisterForNavigation<ReferralPage>();
            containerRegistry.RegisterForNavigation<AdminTagsPage>();
            containerRegistry.RegisterForNavigation<CategoryPage>();
            containerRegistry.RegisterForNavigation<UnitOfMeasurePage>();
            containerRegistry.RegisterForNavigation<ItemsPage>();
            // One navigation name, TerminalPage, maps to three views that share
            // TerminalPageViewModel. The phone view is the default, and the desktop and tablet
            // idioms get their own views, so "/NavigationPage/TerminalPage" resolves per device.
            containerRegistry.RegisterForNavigationOnIdiom<UI.Phone.Pages.Terminal.TerminalPage, TerminalPageViewModel>("TerminalPage",
                desktopView: typeof(TerminalPage), tabletView: typeof(UI.Tablet.Pages.Terminal.TerminalPage));

            // Each dialog is registered under its class name because ShowDialogAsync opens dialogs
            // by typeof(TDialog).Name. Renaming a dialog class keeps both sides in step.
            containerRegistry.RegisterDialog<AlertDialog>(nameof(AlertDialog));
            containerRegistry.RegisterDialog<MissingRegistrationConfirmationDialog>(nameof(MissingRegistrationConfirmationDialog));
            containerRegistry.RegisterDialog<AdvancedOptionsDialog>(nameof(AdvancedOptionsDialog));
            containerRegistry.RegisterDialog<DebugDialog>(nameof(DebugDialog));
            containerRegistry.RegisterDialog<NumberInputAndroidDialog>(nameof(NumberInputAndroidDialog));
            containerRegistry.RegisterDialog<PayCekPaymentStatusDialog>(nameof(PayCekPaymentStatusDialog));
            containerRegistry.RegisterDialog<InvoiceOptionsDialog>(nameof(InvoiceOptionsDialog));
            containerRegistry.RegisterDialog<ResidenceTaxDialog>(nameof(ResidenceTaxDialog));
            containerRegistry.RegisterDialog<InvoiceViewerPdfDialog>(nameof(InvoiceViewerPdfDialog));
            containerRegistry.RegisterDialog<NotificationListDialog>(nameof(NotificationListDialog));
            containerRegistry.RegisterDialog<AdminCertificateDialog>(nameof(AdminCertificateDialog));
            containerRegistry.RegisterDialog<AdminCompanySettingsDialog>(nameof(AdminCompanySettingsDialog));
            containerRegistry.RegisterDialog<AdminUserDialog>(nameof(AdminUserDialog));
            containerRegistry.RegisterDialog<LocationsDialog>(nameof(LocationsDialog));
            containerRegistry.RegisterDialog<UserDialog>(nameof(UserDialog));
            containerRegistry.RegisterDialog<TerminalItemDialog>(nameof(TerminalItemDialog));
            containerRegistry.RegisterDialog<SettingsDialog>(nameof(SettingsDialog));
            containerRegistry.RegisterDialog<PrintSettingsDialog>(nameof(PrintSettingsDialog));
            containerRegistry.RegisterDialog<InfoDialog>(nameof(InfoDialog));
            containerRegistry.RegisterDialog<AdminTagDialog>(nameof(AdminTagDialog));
            containerRegistry.RegisterDialog<ItemCategoryDialog>(nameof(ItemCategoryDialog));
            containerRegistry.RegisterDialog<UnitOfMeasureDialog>(nameof(UnitOfMeasureDialog));
            containerRegistry.RegisterDialog<ItemDialog>(nameof(ItemDialog));
            containerRegistry.RegisterDialog<InvoiceStornoDialog>(nameof(InvoiceStornoDialog));
            containerRegistry.RegisterDialog<TerminalInfoDialog>(nameof(TerminalInfoDialog));
            containerRegistry.RegisterDialog<TerminalClosureDialog>(nameof(TerminalClosureDialog));
            containerRegistry.RegisterDialog<DateIntervalDialog>(nameof(DateIntervalDialog));
        }

        /// <summary>
        /// Declared async void by the Prism override, so an exception after the first await is not
        /// seen by any caller. The order of the steps below matters: the database must exist before
        /// settings are read, and the managers are initialized before the first page shows.
        /// </summary>
        protected override async void OnInitialized()
        {
            // The resource manager is set before the XAML of the application is loaded by
            // InitializeComponent.
            LocalizationResourceManager.Current.Init(new ResourceManager("Veltator.Prisanix.ClientV2.src.UI.Resources.AppResources", typeof(App).Assembly));
            InitializeComponent();
            // Exposes the underlying DryIoc container through the static AppContainer from here
            // on.
            AppContainer = Container.GetContainer();

            // When CreateDatabase reports true, a force resync flag is set so that the local data
            // is fetched again from the server.
            if (Container.Resolve<DatabaseHelper>().CreateDatabase())
                Container.Resolve<DatabaseHelper>().SetForceResync();

            var settings = Container.Resolve<ISettings>();
            // With no terminal in the settings yet, the terminal counts as enabled.
            Container.Resolve<IApplicationManager>().IsTerminalEnabled = settings.Terminal?.IsEnabled ?? true;
            // Event monitoring is started before the awaited initializations. The two Init calls
            // run one after the other, not in parallel.
            Container.Resolve<IEventManager>().MonitorEvents();
            await Container.Resolve<ISpecialOfferManager>().Init();
            await Container.Resolve<INotificationManager>().Init();

            // Absolute URIs starting with "/" replace the whole navigation stack. No registration
            // leads to the welcome screen. A registered client goes to the euro sync page while
            // ShouldSyncEuro is true, and to the terminal otherwise.
            var result = await NavigationService.NavigateAsync(settings.Registration == null ? "/NavigationPage/WelcomeScreenPage"
                : Container.Resolve<ISynchronization>().ShouldSyncEuro ? "/NavigationPage/EuroSyncPage" : "/NavigationPage/TerminalPage");
            // The terminal waits in the confirmation dialog while the company is unconfirmed.
            if (result.Success && settings.Registration?.IsConfirmed == false)
                Container.Resolve<IDialogService>().ShowDialog(nameof(MissingRegistrationConfirmationDialog), new DialogParameters(), null);
        }
    }
}
