using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
        private string _searchedText;
        private int _totalItems;
        private int _loadedPages;
        private bool _isBusy;
        private bool _noItemsOrLoadingError;
        private DelegateCommand _loadItemsCommand;
        private DelegateCommand<object> _printItemCommand;
        private DelegateCommand _printAllCommand;
        private DelegateCommand<object> _selectDateCommand;

        public Report Parameter
        {
            get => _parameter;
            set { _parameter = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanPrint)); OnPropertyChanged(nameof(CanPrintAll)); OnPropertyChanged(nameof(EmptyListMessage)); }
        }

        public string SearchedText
        {
            get => _searchedText;
            set { _searchedText = value; OnPropertyChanged(); }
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

        public bool CanPrintAll => CanPrint && Parameter.SupportsPrintAll;

        public DelegateCommand LoadItemsCommand => _loadItemsCommand ?? (_loadItemsCommand = new DelegateCommand(async () => await LoadNextPage(), () => !IsBusy));

        public DelegateCommand<object> PrintItemCommand => _printItemCommand ?? (_printItemCommand = new DelegateCommand<object>(async item => await PrintItem((TItem)item), item => !PrintItemCommand.IsActive));

        public DelegateCommand PrintAllCommand => _printAllCommand ?? (_printAllCommand = new DelegateCommand(async () => await PrintAll(), () => !PrintAllCommand.IsActive));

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
            await Reload();
        }

        /// <summary>
        /// In the preview when the print settings ask for it (not while printing all), else on
        /// the default printer.
        /// </summary>
        private async Task PrintItem(TItem item, bool allowPreview = true)
        {
            PrintItemCommand.IsActive = true;
            try
            {
                await PrintOrPreview(await GetPrintableItemInternal(item), allowPreview);
            }
            catch (System.Exception ex)
            {
                await UserDialogsHelper.NetworkExceptionAlert(ex);
            }
            finally
            {
                PrintItemCommand.IsActive = false;
            }
        }

        /// <summary>
        /// The list again from its first page (another search or period), unless a page is being
        /// loaded (the list's refresh follows IsBusy).
        /// </summary>
        protected async Task Reload()
        {
            if (IsBusy)
                return;
            ReportItems.Clear();
            _loadedPages = 0;
            await LoadNextPage();
        }

        /// <summary>
        /// Whether a document of the time falls in the report's period (whole Croatian days; a local
        /// document's time is read back from the database in UTC).
        /// </summary>
        protected bool InPeriod(System.DateTimeOffset time)
        {
            var interval = Parameter?.DateInterval;
            var day = time.ToCroatianTime().Date;
            return (interval?.StartDate == null || day >= interval.StartDate.Value.Date) && (interval?.EndDate == null || day <= interval.EndDate.Value.Date);
        }

        /// <summary>
        /// Whether one of the texts holds the searched text (any when nothing is searched).
        /// </summary>
        protected bool Matches(params string[] texts)
        {
            return string.IsNullOrEmpty(SearchedText) || texts.Any(text => text?.IndexOf(SearchedText, System.StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// Every item of the report, the load under way (a search's) awaited and its remaining pages
        /// loaded first, printed one after another.
        /// </summary>
        private async Task PrintAll()
        {
            PrintAllCommand.IsActive = true;
            try
            {
                for (var count = -1; count != ReportItems.Count || IsBusy;)
                {
                    count = ReportItems.Count;
                    await (IsBusy ? Task.Delay(100) : LoadNextPage());
                }
                foreach (var item in ReportItems.ToList())
                    await PrintItem(item, false);
            }
            finally
            {
                PrintAllCommand.IsActive = false;
            }
        }

        protected abstract Task<IPrintable> GetPrintableItemInternal(TItem item);

        protected abstract Task<List<TItem>> LoadListDataInternal(int? page);
    }
}
