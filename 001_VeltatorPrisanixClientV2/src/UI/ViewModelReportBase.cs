using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CloneExtensions;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// A report page: Parameter is the Report it was opened for; items load a page of PageSize at
    /// a time while the list asks for more, the period command asks a new period and loads the
    /// list again, and the print command prints the report on the default printer.
    /// </summary>
    public abstract class ViewModelReportBase<TItem> : ViewModelBase
    {
        private Report _parameter;
        private int _totalItems;
        private int _loadedPages;
        private bool _isBusy;
        private bool _noItemsOrLoadingError;
        private DelegateCommand _loadItemsCommand;
        private DelegateCommand<object> _printItemCommand;
        private DelegateCommand<object> _selectDateCommand;

        public Report Parameter
        {
            get => _parameter;
            set { _parameter = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanPrint)); OnPropertyChanged(nameof(EmptyListMessage)); }
        }

        public ObservableCollection<TItem> ReportItems { get; } = new ObservableCollection<TItem>();

        public int PageSize { get; set; } = 50;

        public int TotalItems
        {
            get => _totalItems;
            set { _totalItems = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public bool HasItems => ReportItems.Count > 0;

        public bool NoItemsOrLoadingError
        {
            get => _noItemsOrLoadingError;
            private set { _noItemsOrLoadingError = value; OnPropertyChanged(); }
        }

        public string EmptyListMessage => Parameter?.EmptyListMessage;

        public bool CanPrint => Parameter != null && Parameter.PrintSupport != ReportPrintSupport.None;

        public DelegateCommand LoadItemsCommand => _loadItemsCommand ?? (_loadItemsCommand = new DelegateCommand(async () => await LoadNextPage(), () => !IsBusy));

        public DelegateCommand<object> PrintItemCommand => _printItemCommand ?? (_printItemCommand = new DelegateCommand<object>(async item => await PrintItem((TItem)item), item => !PrintItemCommand.IsActive));

        public DelegateCommand<object> SelectDateCommand => _selectDateCommand ?? (_selectDateCommand = new DelegateCommand<object>(async _ => await SelectDate()));

        protected ViewModelReportBase(INavigationService navigationService) : base(navigationService)
        {
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey(NavigationExtensions.ParameterKey))
                Parameter = parameters.GetValue<Report>(NavigationExtensions.ParameterKey);
            await LoadNextPage();
        }

        private async Task LoadNextPage()
        {
            if (IsBusy || (_loadedPages > 0 && ReportItems.Count >= TotalItems))
                return;

            IsBusy = true;
            try
            {
                foreach (var item in await LoadListDataInternal(++_loadedPages))
                    ReportItems.Add(item);
                NoItemsOrLoadingError = ReportItems.Count == 0;
            }
            catch (System.Exception ex)
            {
                NoItemsOrLoadingError = true;
                ex.LogException();
            }
            finally
            {
                IsBusy = false;
            }
            OnPropertyChanged(nameof(HasItems));
        }

        private async Task SelectDate()
        {
            var interval = await ContainerLocator.Container.Resolve<IDialogService>().ShowDialogAsync<DateIntervalDialog, DateInterval>(this, Parameter.DateInterval.GetClone(), true, 450);
            if (interval == null)
                return;
            Parameter.DateInterval = interval;
            Parameter = Parameter;
            ReportItems.Clear();
            _loadedPages = 0;
            await LoadNextPage();
        }

        private async Task PrintItem(TItem item)
        {
            PrintItemCommand.IsActive = true;
            try
            {
                var printable = await GetPrintableItemInternal(item);
                var printService = ContainerLocator.Container.Resolve<IPrintService>();
                if (printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting))
                    await printService.Print(printable, printer, printerSetting);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
                await UserDialogs.Instance.AlertAsync("Ispis nije uspio. " + ex.Message, Parameter.DisplayName, "U redu");
            }
            finally
            {
                PrintItemCommand.IsActive = false;
            }
        }

        protected abstract Task<IPrintable> GetPrintableItemInternal(TItem item);

        protected abstract Task<List<TItem>> LoadListDataInternal(int? page);
    }
}
