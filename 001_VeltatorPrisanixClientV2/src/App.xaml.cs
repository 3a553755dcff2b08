using System;
using System.IO;
using DryIoc;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Pages.Setup;
using Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Setup;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// The shared application: registers the services, pages and dialogs, prepares the local
    /// database and opens the first page. The data folder is PRISANIX_DATA_DIR, or Prisanix under
    /// the user's local application data.
    /// </summary>
    public partial class App : PrismApplication
    {
        public static DryIoc.IContainer AppContainer { get; private set; }

        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var dataFolder = Environment.GetEnvironmentVariable("PRISANIX_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Prisanix");
            Directory.CreateDirectory(dataFolder);
            containerRegistry.RegisterInstance<IDatabaseConfig>(new DatabaseConfig
            {
                AppDataLocation = dataFolder,
                DatabaseName = "Prisanix.db3",
                BackupDatabaseName = "Prisanix.backup.db3",
                LastDatabaseVersion = DatabaseUpdates.CurrentDatabaseVersion
            });
            containerRegistry.RegisterInstance<IAppConfiguration>(AppConfiguration.Load());
            containerRegistry.RegisterSingleton<DatabaseHelper>();
            containerRegistry.RegisterSingleton<IApplicationManager, ApplicationManager>();
            containerRegistry.RegisterSingleton<ISettings, Settings>();
            containerRegistry.RegisterSingleton<ILogService, LogService>();
            containerRegistry.RegisterSingleton<ISpecialOfferManager, SpecialOfferManager>();
            containerRegistry.RegisterSingleton<IDialogService, DialogDrawerService>();

            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<WelcomeScreenPage, WelcomeScreenPageViewModel>();
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            AppContainer = Container.GetContainer();

            if (Container.Resolve<DatabaseHelper>().CreateDatabase())
                Container.Resolve<DatabaseHelper>().SetForceResync();

            var settings = Container.Resolve<ISettings>();
            await Container.Resolve<ISpecialOfferManager>().Init();

            await NavigationService.NavigateAsync(settings.Registration == null ? "/NavigationPage/WelcomeScreenPage" : "/NavigationPage/TerminalPage");
        }
    }
}
