/*
 * Builds the page's layout in code: a navigation bar, a phone-only separator, and a grid whose
 * second row holds an empty-state message and a list, each shown by its own binding.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin {
    public partial class LocationsPage : ContentPage {
        private void InitializeComponent() {
            page = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);

            var rootLayout = new StackLayout();
            rootLayout.Margin = new Thickness(0);
            rootLayout.Padding = new Thickness(0);
            rootLayout.BackgroundColor = PlatformValue(Resource<Color>("Droid_DefaultBackgroundColor"), Color.Default);
            rootLayout.Spacing = 0;

            var navigationBar = new NavigationBar();
            rootLayout.Children.Add(navigationBar);

            var separator = new BoxView();
            separator.IsVisible = PlatformValue(Device.Idiom == TargetIdiom.Phone, false);
            separator.Style = Resource<Style>("BoxViewLine");
            rootLayout.Children.Add(separator);

            var contentGrid = new Grid();
            contentGrid.Margin = new Thickness(0);
            contentGrid.Padding = new Thickness(15);
            contentGrid.BackgroundColor = PlatformValue(Resource<Color>("Droid_DefaultBackgroundColor"), Resource<Color>("UWP_StacklayoutBackgroundColor"));
            contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*");
            contentGrid.RowSpacing = 0;
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            var titleLayout = new StackLayout();
            titleLayout.Margin = PlatformValue(new Thickness(0, 0, 0, 15), new Thickness(0, 0, 0, 5));
            titleLayout.Padding = new Thickness(0);
            titleLayout.HeightRequest = PlatformValue(55d, 35d);
            titleLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleLayout.IsVisible = PlatformValue(false, true);
            titleLayout.Orientation = PlatformValue(StackOrientation.Vertical, StackOrientation.Horizontal);
            titleLayout.Spacing = PlatformValue(15d, 0d);
            titleLayout.VerticalOptions = LayoutOptions.Center;

            var titleLabel = new Label();
            titleLabel.FontSize = PlatformValue(Device.Idiom == TargetIdiom.Phone ? 15d : 18d, 24d);
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            titleLabel.SetBinding(Label.TextProperty, "Parameter.DisplayName");
            titleLabel.TextColor = PlatformValue(Resource<Color>("Droid_DefaultTextColor"), Resource<Color>("UWP_AccentTextColor"));
            titleLayout.Children.Add(titleLabel);
            contentGrid.Children.Add(titleLayout);

            var emptyLayout = new StackLayout();
            Grid.SetRow(emptyLayout, 1);
            emptyLayout.Padding = new Thickness(15);
            emptyLayout.HorizontalOptions = LayoutOptions.Center;
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "NoItemsOrLoadingError");
            emptyLayout.VerticalOptions = LayoutOptions.Center;

            var emptyLabel = new Label();
            emptyLabel.FontSize = Device.Idiom == TargetIdiom.Phone ? 16d : 24d;
            emptyLabel.SetBinding(Label.TextProperty, "EmptyListMessage");
            emptyLabel.TextColor = Resource<Color>("LightTextColor");
            emptyLayout.Children.Add(emptyLabel);
            contentGrid.Children.Add(emptyLayout);

            var listView = new RadListView();
            Grid.SetRow(listView, 1);
            listView.Margin = new Thickness(0, 0, 0, 15);
            listView.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
            listView.SetBinding(RadListView.ItemsSourceProperty, "AdminItems");
            listView.SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None;
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            listView.VerticalScrollBarVisibility = ScrollBarVisibility.Always;

            var headerLoader = new HeaderTemplateLoader { root = this };
            var headerTemplate = new DataTemplate(headerLoader.LoadDataTemplate);
            headerLoader.parentValues = new object[] { headerTemplate, listView, contentGrid, rootLayout, this };
            listView.HeaderTemplate = headerTemplate;

            var itemStyle = new Telerik.XamarinForms.DataControls.ListView.ListViewItemStyle();
            itemStyle.BorderColor = Color.FromRgb(224, 224, 224);
            itemStyle.BorderLocation = Location.Top;
            itemStyle.BorderWidth = 1;
            listView.ItemStyle = itemStyle;

            var itemLoader = new ItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, listView, contentGrid, rootLayout, this };
            listView.ItemTemplate = itemTemplate;

            contentGrid.Children.Add(listView);
            rootLayout.Children.Add(contentGrid);

            Content = rootLayout;
        }

        /// <summary>
        /// Any platform other than UWP, including iOS, gets the Android value, so the first
        /// argument is the default.
        /// </summary>
        private static T PlatformValue<T>(T android, T uwp) {
            // For example, PlatformValue(false, true) makes the title row visible only on UWP.
            return Device.RuntimePlatform == Device.UWP ? uwp : android;
        }

        /// <summary>
        /// Throws if the key is missing from the application resources or holds another type.
        /// </summary>
        private static T Resource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }
	}
}
