/*
 * Code-behind for a quotations report page. It takes its view model from the BindingContext that
 * the XAML sets. It exposes a search delay, read from local app settings and kept current through
 * a configuration-changed event, and a flag that controls the clear option. Searches go to the
 * view model when the search bar loses focus or is emptied. The clear button empties the text,
 * waits briefly, then unfocuses the bar.
 */
using Prism.Events;

using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalQuotationsReportPage : ContentPage
    {
        private int _searchDelay;
        private bool _canClearSearch = false;
        private LocalQuotationsReportPageViewModel _viewModel;
        private IEventAggregator _eventAggregator;
        private IApplicationManager _applicationManager;

        public int SearchDelay
        {
            get => _searchDelay;
            set
            {
                // Equal values return early, so bindings get no change notification for a repeated
                // value.
                if (_searchDelay == value)
                {
                    return;
                }

                _searchDelay = value;
                OnPropertyChanged("SearchDelay");
            }
        }

        public bool CanClearSearch
        {
            get => _canClearSearch;
            set
            {
                if (_canClearSearch == value)
                {
                    return;
                }

                _canClearSearch = value;
                OnPropertyChanged("CanClearSearch");
            }
        }

        public LocalQuotationsReportPage(IEventAggregator eventAggregator, IApplicationManager applicationManager)
        {
            InitializeComponent();

            // InitializeComponent must run first, since it creates the BindingContext; the cast
            // expects that context to be this view-model type.
            _viewModel = (LocalQuotationsReportPageViewModel)BindingContext;

            _eventAggregator = eventAggregator;
            _applicationManager = applicationManager;

            SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;

            configureEvents();
        }

        private void configureEvents()
        {
            // Rereads the delay whenever the client configuration changes, so bindings to
            // SearchDelay follow new settings without reopening the page.
            _eventAggregator.GetEvent<Events.ClientConfigurationChangedEvent>().Subscribe(() =>
            {
                SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;
                OnPropertyChanged("SearchDelay");
            });
        }

        private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a change from some text to empty runs the search here. Clearing the bar
            // refreshes the results at once, while ordinary typing waits for unfocus.
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
                _viewModel.ExecuteSearchQuotation(e.NewTextValue);
        }

        private void sbSearch_Unfocused(object sender, FocusEventArgs e)
        {
            // For example, leaving the bar with "abc" keeps the clear option, and leaving it empty
            // hides it.
            CanClearSearch = !string.IsNullOrEmpty(sbSearch.Text);
            _viewModel.ExecuteSearchQuotation(sbSearch.Text);
        }

        private void sbSearch_Focused(object sender, FocusEventArgs e)
        {
            CanClearSearch = true;
        }

        private async void clearSearchButton_Clicked(object sender, EventArgs e)
        {
            sbSearch.Text = "";
            await Task.Delay(100);
            sbSearch.Unfocus();
            CanClearSearch = false;
        }
    }
}
