/*
 * Builds the inventory report page in code: a navigation bar above a padded grid whose first row
 * holds the title, print button and empty message, and whose second holds a list that calls the
 * view model's LoadItemsCommand when more rows are needed. The converter and header templates go
 * into page resources first, since later lookups read them.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Prism.Mvvm;

    using Veltator.Prisanix.ClientV2.Common;
    using Veltator.Prisanix.ClientV2.UI.Converters;
    using Veltator.Prisanix.ClientV2.UI.Renderers;

    using Telerik.XamarinForms.DataControls;
    using Telerik.XamarinForms.DataControls.ListView;
    using Telerik.XamarinForms.DataControls.ListView.Commands;
    using Telerik.XamarinForms.Primitives;
    using Telerik.XamarinForms.Common;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryReportPage : ContentPage
    {
        /// <summary>
        /// Assigned to this page inside InitializeComponent.
        /// </summary>
        private InventoryReportPage page;

        /// <summary>
        /// Page is built entirely in code; the view model is wired by Prism's locator, so bindings
        /// like ReportItems, IsBusy and PageSize resolve against it.
        /// </summary>
        public InventoryReportPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources must be added before use; the template and converter lookups below throw if a
        /// key is missing.
        /// </summary>
        private void InitializeComponent()
        {
            this.Resources.Add("NotConverter", new NotConverter());

            Resources.Add("MobileHeader", new DataTemplate(() =>
            {
                return new InventoryReportHeader();
            }));

            Resources.Add("inventoryReportHeader", new DataTemplate(() =>
            {
                return new InventoryReportHeader();
            }));

            page = this;
            ViewModelLocator.SetAutowireViewModel(this, true);

            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            var rootGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            if (isAndroid)
            {
                rootGrid.BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"];
            }
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationBar = new NavigationBar();
            rootGrid.Children.Add(navigationBar);

            var contentGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(contentGrid, 1);
            if (isAndroid)
            {
                contentGrid.BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"];
            }
            else if (isUwp)
            {
                contentGrid.BackgroundColor = (Color)Application.Current.Resources["UWP_DefaultBackgroundColor"];
            }
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetRow(headerLayout, 0);

            var titleLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = !isAndroid
            };
            if (isAndroid)
            {
                titleLabel.FontSize = 18;
                titleLabel.TextColor = (Color)Application.Current.Resources["Droid_DefaultTextColor"];
            }
            else if (isUwp)
            {
                titleLabel.FontSize = 24;
                titleLabel.TextColor = (Color)Application.Current.Resources["UWP_AccentTextColor"];
            }
            titleLabel.SetBinding(Label.TextProperty, new Binding("Parameter.DisplayName"));
            titleLayout.Children.Add(titleLabel);

            var printButton = new CustomButton
            {
                Margin = new Thickness(0, 5),
                BackgroundColor = (Color)Application.Current.Resources["Droid_AccentTextColor"],
                Text = "Ispiši izvještaj"
            };
            printButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Default);
            printButton.SetBinding(Button.CommandProperty, new Binding("PrintItemCommand"));
            if (isAndroid)
            {
                printButton.CornerRadius = 5;
                printButton.HeightRequest = 35;
                printButton.TextColor = Color.White;
            }
            printButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanPrint"));
            titleLayout.Children.Add(printButton);

            headerLayout.Children.Add(titleLayout);

            var emptyLayout = new StackLayout
            {
                Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 15, 15, 15) : new Thickness(15),
                HorizontalOptions = LayoutOptions.Center
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoItemsOrLoadingError"));

            var emptyLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label))
            };
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)Resources["NotConverter"]));
            emptyLabel.SetBinding(Label.TextProperty, new Binding("EmptyListMessage"));
            if (isAndroid)
            {
                emptyLabel.TextColor = (Color)Application.Current.Resources["Droid_DefaultTextColor"];
            }
            else if (isUwp)
            {
                emptyLabel.TextColor = (Color)Application.Current.Resources["UWP_DefaultTextColor"];
            }
            emptyLayout.Children.Add(emptyLabel);

            headerLayout.Children.Add(emptyLayout);
            contentGrid.Children.Add(headerLayout);

            var listGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listGrid, 1);
            listGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems"));
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var reportListView = new RadListView
            {
                HeaderTemplate = Device.Idiom == TargetIdiom.Phone
                    ? (DataTemplate)Resources["MobileHeader"]
                    : (DataTemplate)Resources["inventoryReportHeader"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsLoadOnDemandEnabled = true,
                LoadOnDemandMode = LoadOnDemandMode.Automatic,
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always
            };
            Grid.SetRow(reportListView, 0);
            reportListView.SetBinding(RadListView.IsLoadOnDemandActiveProperty, new Binding("IsBusy"));
            reportListView.SetBinding(RadListView.ItemsSourceProperty, new Binding("ReportItems"));
            reportListView.SetBinding(RadListView.LoadOnDemandBufferItemsCountProperty, new Binding("PageSize"));

            var loadItemsCommand = new ListViewUserCommand
            {
                Id = CommandId.LoadOnDemand
            };
            loadItemsCommand.SetBinding(ListViewUserCommand.CommandProperty, new Binding("LoadItemsCommand"));
            reportListView.Commands.Add(loadItemsCommand);

            reportListView.ItemStyle = new ListViewItemStyle
            {
                BorderColor = Color.FromRgb(224, 224, 224),
                BorderLocation = Location.Top,
                BorderWidth = 1
            };

            reportListView.ItemTemplate = LoadDataTemplate();

            listGrid.Children.Add(reportListView);
            contentGrid.Children.Add(listGrid);
            rootGrid.Children.Add(contentGrid);

            Content = rootGrid;
        }
    }
}
