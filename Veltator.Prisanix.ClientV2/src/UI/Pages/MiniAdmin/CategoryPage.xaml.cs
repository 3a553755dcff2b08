/*
 * Code-behind for a page that hides the navigation bar, takes its view model from the XAML binding
 * context, and hands that view model a dialog service. The search bar drives category searches on
 * the view model, which run when the bar loses focus or when its text is cleared. CanClearSearch
 * tracks whether clearing is offered. Other buttons publish a menu-opening event or navigate back
 * to the root.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using DryIoc;
    using Veltator.Prisanix.ClientV2.Common;
    using Prism.Common;
    using Veltator.Prisanix.ClientV2.Events;
    using Prism.Events;
    using Prism.Navigation;
    using Veltator.Prisanix.ClientV2.UI.Dialogs;
    using System.Threading.Tasks;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPage : ContentPage
    {
        private IApplicationManager _applicationManager;
        private CategoryPageViewModel _viewModel;

        public int SearchDelay { get; set; }

        private bool _canClearSearch = false;
        public bool CanClearSearch
        {
            // On UWP the getter returns false whatever the stored flag holds.
            get => _canClearSearch && Device.RuntimePlatform != GlobalValues.Platforms.UWP;
            set
            {
                // The early return keeps PropertyChanged from firing when the value is unchanged.
                if (_canClearSearch == value) return;
                _canClearSearch = value;
                OnPropertyChanged();
            }
        }

        public CategoryPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();
            // The cast relies on BindingContext being a CategoryPageViewModel once
            // InitializeComponent has run; any other type throws InvalidCastException.
            _viewModel = (CategoryPageViewModel)BindingContext;
            _applicationManager = App.AppContainer.Resolve<IApplicationManager>();

            // Read once at construction, so later setting changes do not reach this page.
            SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;

            configureDrawerService();
        }

        private void configureDrawerService()
        {
            var applicationProvider = App.AppContainer.Resolve<IApplicationProvider>();
            var containerProvider = App.AppContainer.Resolve<Prism.Ioc.IContainerProvider>();
            // Android uses the container's dialog service; every other platform gets a new
            // DialogDrawerService.
            _viewModel._dialogCommonService = Device.RuntimePlatform == Device.Android ?
                App.AppContainer.Resolve<Prism.Services.Dialogs.IDialogService>() :
                new DialogDrawerService(applicationProvider, containerProvider);
        }

        private async void clearSearchButton_Clicked(object sender, EventArgs e)
        {
            sbSearch.Text = "";
            await Task.Delay(100);
            // Unfocusing raises the Unfocused handler, which searches with the now empty text.
            sbSearch.Unfocus();
            CanClearSearch = false;
        }

        // Searchbar
        private void sbSearch_Focused(object sender, FocusEventArgs e)
        {
            CanClearSearch = true;
        }

        private void sbSearch_Unfocused(object sender, FocusEventArgs e)
        {
            // A search runs on every unfocus, even when the text is empty or unchanged.
            CanClearSearch = string.IsNullOrEmpty(sbSearch.Text) ? false : true;
            _viewModel.ExecuteSearchCategories(sbSearch.Text);
        }

        private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a change from non-empty to empty searches, so "ab" to "" runs one, while "" to
            // "a" does not.
            if (string.IsNullOrEmpty(e.OldTextValue) == false && string.IsNullOrEmpty(e.NewTextValue))
                _viewModel.ExecuteSearchCategories(e.NewTextValue);
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            IEventAggregator ea = App.AppContainer.Resolve<IEventAggregator>();
            ea.GetEvent<MasterDetailPageOpeningEvent>().Publish();
        }

        private void GoBackToRoot(object sender, EventArgs e)
        {
            var navigationService = App.AppContainer.Resolve<INavigationService>();
            navigationService.GoBackToRootAsync();
        }
    }
}
