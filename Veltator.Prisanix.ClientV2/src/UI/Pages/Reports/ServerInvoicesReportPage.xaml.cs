/*
 * Code-behind for an invoice search page that reads its view model from the XAML binding context
 * and the search delay from local app settings. The search bar's text goes to the view model's
 * search when the bar loses focus, when its text is emptied, or on pull-to-refresh. CanClearSearch
 * tracks whether clearing is offered.
 */
using System;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServerInvoicesReportPage : ContentPage
    {
        IApplicationManager _applicationManager;
        ServerInvoicesReportPageViewModel _viewModel;

        /// <summary>
        /// Both bindable properties skip equal values, so bindings get no repeated change notices.
        /// </summary>
        public int SearchDelay
        {
            get { return _searchDelay; }
            set
            {
                if (_searchDelay == value)
                    return;

                _searchDelay = value;
                OnPropertyChanged(nameof(SearchDelay));
            }
        }
        int _searchDelay;

        public bool CanClearSearch
        {
            get { return _canClearSearch; }
            set
            {
                if (_canClearSearch == value)
                    return;

                _canClearSearch = value;
                OnPropertyChanged(nameof(CanClearSearch));
            }
        }
        bool _canClearSearch = false;

        public ServerInvoicesReportPage(IApplicationManager applicationManager)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            // This must follow InitializeComponent, because the XAML creates the view model; the
            // cast throws if the binding context is another type.
            _viewModel = (ServerInvoicesReportPageViewModel)BindingContext;
            _applicationManager = applicationManager;
            SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;
            Resources.Add("TagItemTemplate", CreateTagItemTemplate());
        }

        void sbSearch_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Searches only when text goes from filled to empty, such as "abc" to "", so clearing
            // resets results at once. Ordinary typing waits for unfocus.
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
                _viewModel.ExecuteSearchInvoices(e.NewTextValue);
        }
        void sbSearch_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Focus sets this true; on leaving, it stays true only while text remains.
            CanClearSearch = !string.IsNullOrEmpty(sbSearch.Text);

            _viewModel.ExecuteSearchInvoices(sbSearch.Text);
        }
        void sbSearch_Focused(object sender, FocusEventArgs e)
        {
            CanClearSearch = true;
        }
        async void clearSearchButton_Clicked(System.Object sender, System.EventArgs e)
        {
            sbSearch.Text = "";
            await Task.Delay(100);
            // If the bar has focus, unfocusing runs sbSearch_Unfocused with the empty text. The
            // next line then forces the flag false in any case.
            sbSearch.Unfocus();
            CanClearSearch = false;
        }

        void RefreshView_Refreshing(object sender, EventArgs e)
        {
            // A pull on the list runs the current search again from the first page.
            _viewModel.ExecuteSearchInvoices(sbSearch.Text);
        }

    }
}
