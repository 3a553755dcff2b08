/*
 * Base view model for an admin list: Initialize reads the AdminPage from the navigation parameters
 * and then calls LoadListData, which fills AdminItems from the subclass's LoadListDataInternal.
 * Load failures are caught and logged, leaving an empty list with NoItemsOrLoadingError set, so
 * the page can show EmptyListMessage instead. The new and edit commands do nothing until a
 * subclass overrides NewItemInternal or EditItemInternal.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// A mini-admin list page: Parameter is the AdminPage it was opened for; the list loads when
    /// the page is shown, and the new and edit commands open the item's dialog.
    /// </summary>
    public abstract class ViewModelAdminBase<TItem> : ViewModelBase
    {
        private AdminPage _parameter;
        private int _totalItems;
        private bool _noItemsOrLoadingError;
        private DelegateCommand _newItemCommand;
        private DelegateCommand<TItem> _editItemCommand;

        public AdminPage Parameter
        {
            get => _parameter;
            // EmptyListMessage is read through Parameter, so its change is raised here as well.
            set { _parameter = value; OnPropertyChanged(); OnPropertyChanged(nameof(EmptyListMessage)); }
        }

        public ObservableCollection<TItem> AdminItems { get; } = new ObservableCollection<TItem>();

        public int TotalItems
        {
            get => _totalItems;
            set { _totalItems = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Computed from the collection and never raised by it; LoadListData raises it once the
        /// rows are in.
        /// </summary>
        public bool HasItems => AdminItems.Count > 0;

        public bool NoItemsOrLoadingError
        {
            get => _noItemsOrLoadingError;
            private set { _noItemsOrLoadingError = value; OnPropertyChanged(); }
        }

        public string EmptyListMessage => Parameter?.EmptyListMessage;

        /// <summary>
        /// Created on first read and cached, so every binding gets the same command object.
        /// </summary>
        public DelegateCommand NewItemCommand => _newItemCommand ?? (_newItemCommand = new DelegateCommand(async () => await NewItemInternal()));

        public DelegateCommand<TItem> EditItemCommand => _editItemCommand ?? (_editItemCommand = new DelegateCommand<TItem>(async item => await EditItemInternal(item)));

        protected ViewModelAdminBase(INavigationService navigationService) : base(navigationService)
        {
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without the key, Parameter keeps its value and the list still loads.
            if (parameters.ContainsKey(NavigationExtensions.ParameterKey))
                Parameter = parameters.GetValue<AdminPage>(NavigationExtensions.ParameterKey);
            await LoadListData();
        }

        public async Task LoadListData()
        {
            // Clearing before the await lets the old rows vanish while loading, and leaves the
            // list empty if the load throws.
            AdminItems.Clear();
            try
            {
                var items = await LoadListDataInternal();
                // A load that overlapped this one (two searches at once) may have added its rows.
                AdminItems.Clear();
                foreach (var item in items)
                    AdminItems.Add(item);
                NoItemsOrLoadingError = AdminItems.Count == 0;
            }
            catch (System.Exception ex)
            {
                NoItemsOrLoadingError = true;
                ex.LogException();
            }
            // Raised on both paths, after a successful load and after a failed one.
            OnPropertyChanged(nameof(HasItems));
        }

        protected abstract Task<List<TItem>> LoadListDataInternal();

        protected virtual Task NewItemInternal() => Task.CompletedTask;

        protected virtual Task EditItemInternal(TItem item) => Task.CompletedTask;
    }
}
