/*
 * Builds the tablet terminal page: after the compiled XAML loads, the constructor hands every
 * injected service to a new TerminalPageModel, makes that model the page's binding context, and
 * then calls SetupUpdates with the app settings service. The constructor's order matters: the view
 * is built first, the model is attached next, and update setup runs last.
 */
using System.Timers;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;
using Prism;
using Prism.AppModel;
using Prism.Navigation;
using DryIoc;
using Veltator.Prisanix.ClientV2.ApiServices;
using Veltator.Prisanix.ClientV2.ApiServices.Factories;
using Veltator.Prisanix.ClientV2.Mapping;
using Veltator.Prisanix.ClientV2.DatabaseServices;
using Veltator.Prisanix.ClientV2.ViewModels;
using Veltator.Prisanix.ClientV2.Models.Terminals;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Xamarin.CommunityToolkit.Effects;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Invoices;
using Veltator.Prisanix.ClientV2.Database.Models;
using Veltator.Prisanix.ClientV2.Common.Validation;
using Veltator.Prisanix.ClientV2.ViewModels.Invoices;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Factories;
using Veltator.Prisanix.ClientV2.Common.Helpers;
using Veltator.Prisanix.ClientV2.Common.CommandBuilders;
using Veltator.Prisanix.ClientV2.Pipelines.Terminal;
using System.Diagnostics.CodeAnalysis;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminalPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Holds the page model created in the constructor. It is the same instance assigned to
        /// BindingContext, so the page and its bindings share one model.
        /// </summary>
        private TerminalPageModel viewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves this constructor out of code coverage measurement.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TerminalPage(IDialogService dialogService, INavigationService navigationService, IPageDialogService pageDialogService,
            IUserDialogs userDialogs, IMapperService mapper, ITerminalSearchService searchService, ITerminalApiService apiService,
            ICompanyApiService companyApiService, IShiftTypeApiService shiftTypeApiService, ITotalApiService totalApiService, ITotalUnitApiService totalUnitApiService,
            ISupplyApiService supplyApiService, ITerminalCacheService cacheService, ISalespersonApiService salespersonApiService, ILocationApiService locationApiService, 
            IItemSearchService itemSearchService, IAppSettingsService appSettingsService, IInvoiceApiService invoiceApiService, IInternalFiscalizationService fiscalizationService,
            IInvoiceItemBuilderFactory invoiceItemBuilderFactory, IInvoiceValidator invoiceValidator, IReceiptPrintingService printingService, IDatabase databaseService,
            IPrinterApiService printerService)
        {
            // Loads the compiled XAML. It must run before anything here reads the page's named
            // elements or sets bindings.
            InitializeComponent();

            // Passes each injected service to the page model unchanged and in the same order. A
            // new dependency must be added to both parameter lists in matching position.
            viewModel = new TerminalPageModel(dialogService, navigationService, pageDialogService,
            userDialogs, mapper, searchService, apiService, companyApiService, shiftTypeApiService, totalApiService, totalUnitApiService,
            supplyApiService, cacheService, salespersonApiService, locationApiService, itemSearchService, appSettingsService, invoiceApiService, fiscalizationService,
            invoiceItemBuilderFactory, invoiceValidator, printingService, databaseService, printerService);
            // Makes the XAML bindings resolve against viewModel from here on.
            BindingContext = viewModel;

            // Called last, so the view and its binding context are already set up when it runs.
            SetupUpdates(appSettingsService);
        }

        #endregion
    }
}
