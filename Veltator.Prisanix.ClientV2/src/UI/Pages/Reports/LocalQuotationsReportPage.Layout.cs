/*
 * Builds the local quotations page in code: a search entry with a clear button, a print-all
 * button, the item count, an empty or loading state, and a refreshable list that loads more rows
 * near its end. All of these are bound by name to the autowired view model.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class LocalQuotationsReportPage : ContentPage
    {
        private LocalQuotationsReportPage page;
        private CustomEntry sbSearch;
        private ImageButton clearSearchButton;

        private void UpdateSearchDelay()
        {
            SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;
            // Raise the change explicitly so bindings pick up the delay from settings.
            OnPropertyChanged(nameof(SearchDelay));
        }

        private void InitializeComponent()
        {
            page = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            this.SetBinding(TitleProperty, "Parameter.DisplayName", BindingMode.TwoWay);

            sbSearch = new CustomEntry();
            sbSearch.SetBinding(Entry.TextProperty, "SearchedText", BindingMode.TwoWay);

            sbSearch.TextChanged += sbSearch_TextChanged;
            sbSearch.Focused += sbSearch_Focused;
            sbSearch.Unfocused += sbSearch_Unfocused;

            clearSearchButton = new ImageButton();
            clearSearchButton.Clicked += clearSearchButton_Clicked;

            var searchLayout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            searchLayout.Children.Add(sbSearch, 0, 0);
            searchLayout.Children.Add(clearSearchButton, 1, 0);

            var printAllButton = new Button { Text = "Ispis svih" };
            printAllButton.SetBinding(Button.CommandProperty, "PrintAllCommand");
            printAllButton.SetBinding(IsVisibleProperty, "CanPrintAll", BindingMode.TwoWay);

            var totalItemsLabel = new Label();
            totalItemsLabel.SetBinding(Label.TextProperty, "TotalItems");

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy", BindingMode.TwoWay);

            var emptyListLabel = new Label();
            emptyListLabel.SetBinding(Label.TextProperty, "EmptyListMessage", BindingMode.TwoWay);

            var emptyLayout = new StackLayout
            {
                Children = { busyIndicator, emptyListLabel }
            };
            emptyLayout.SetBinding(IsVisibleProperty, "NoItemsOrLoadingError");

            var itemsView = new CollectionView();
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, "ReportItems", BindingMode.TwoWay);
            itemsView.SetBinding(ItemsView.RemainingItemsThresholdProperty, "PageSize");
            itemsView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "LoadItemsCommand");
            itemsView.ItemTemplate = LoadDataTemplate();

            var refreshView = new RefreshView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = itemsView
            };
            refreshView.SetBinding(IsVisibleProperty, "HasItems");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.TwoWay);

            Content = new StackLayout
            {
                Children = { searchLayout, printAllButton, totalItemsLabel, emptyLayout, refreshView }
            };
        }
    }
}
