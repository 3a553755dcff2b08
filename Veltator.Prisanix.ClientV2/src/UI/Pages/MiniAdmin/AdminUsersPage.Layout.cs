/*
 * Builds the users admin page in code. It holds a navigation bar, then a header with a title and a
 * new-user button, then a list area. In the list area, an empty-state message and the list swap
 * visibility through the NoItemsOrLoadingError and HasItems bindings.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Pages;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public partial class AdminUsersPage : ContentPage
    {
        /// <summary>
        /// Used as the binding source so the button's command comes from the page's BindingContext.
        /// </summary>
        private AdminUsersPage page;

        /// <summary>
        /// Builds the whole layout in code; the NotConverter goes in before any lookup so
        /// GetResource finds it.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            Resources = new ResourceDictionary();
            Resources.Add("NotConverter", new Converters.NotConverter());
            ViewModelLocator.SetAutowireViewModel(this, true);

            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            var root = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0
            };
            if (isAndroid)
                root.BackgroundColor = (Color)GetResource("Droid_DefaultBackgroundColor");

            root.Children.Add(new NavigationBar());

            var separator = new BoxView
            {
                Style = (Style)GetResource("BoxViewLine")
            };
            if (isAndroid)
                separator.IsVisible = Device.Idiom == TargetIdiom.Phone;
            else if (isUwp)
                separator.IsVisible = false;
            root.Children.Add(separator);

            var contentGrid = new Grid
            {
                Margin = 0,
                Padding = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            if (isAndroid)
                contentGrid.BackgroundColor = (Color)GetResource("Droid_DefaultBackgroundColor");
            else if (isUwp)
                contentGrid.BackgroundColor = (Color)GetResource("UWP_StacklayoutBackgroundColor");

            var headerLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0
            };
            if (isAndroid)
                headerLayout.HeightRequest = 60;
            Grid.SetRow(headerLayout, 0);

            var headerBar = new StackLayout
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            if (isAndroid)
            {
                headerBar.Margin = new Thickness(0, 0, 0, 15);
                headerBar.HeightRequest = 55;
                headerBar.Orientation = StackOrientation.Vertical;
                headerBar.Spacing = 15;
            }
            else if (isUwp)
            {
                headerBar.Margin = new Thickness(0, 0, 0, 5);
                headerBar.HeightRequest = 35;
                headerBar.Orientation = StackOrientation.Horizontal;
                headerBar.Spacing = 0;
            }

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start
            };
            if (isAndroid)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    titleLabel.FontSize = 15;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    titleLabel.FontSize = 18;
                titleLabel.IsVisible = false;
                titleLabel.TextColor = (Color)GetResource("Droid_DefaultTextColor");
            }
            else if (isUwp)
            {
                titleLabel.FontSize = 24;
                titleLabel.IsVisible = true;
                titleLabel.TextColor = (Color)GetResource("UWP_AccentTextColor");
            }
            titleLabel.SetBinding(Label.TextProperty, "Parameter.DisplayName");
            headerBar.Children.Add(titleLabel);

            var buttonLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var newItemButton = new CustomButton
            {
                Padding = new Thickness(15, 0),
                ButtonType = CustomButtonType.Primary,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ShowImage = false,
                Text = "Novi korisnik"
            };
            newItemButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NewItemCommand", source: page));
            buttonLayout.Children.Add(newItemButton);

            headerBar.Children.Add(buttonLayout);
            headerLayout.Children.Add(headerBar);
            contentGrid.Children.Add(headerLayout);

            var emptyLayout = new StackLayout
            {
                Padding = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyLayout, 1);
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "NoItemsOrLoadingError");

            var emptyLabel = new Label
            {
                FontSize = Device.Idiom == TargetIdiom.Phone ? 16 : 24,
                TextColor = (Color)GetResource("LightTextColor")
            };
            emptyLabel.SetBinding(Label.TextProperty, "EmptyListMessage");
            emptyLayout.Children.Add(emptyLabel);
            contentGrid.Children.Add(emptyLayout);

            var listView = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 15),
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                HeaderTemplate = new DataTemplate(CreateHeaderTemplate),
                ItemStyle = new ListViewItemStyle
                {
                    BorderColor = Color.FromRgb(224, 224, 224),
                    BorderLocation = Location.Top,
                    BorderWidth = 1
                },
                ItemTemplate = new DataTemplate(CreateItemTemplate)
            };
            Grid.SetRow(listView, 1);
            listView.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
            listView.SetBinding(RadListView.ItemsSourceProperty, "AdminItems");
            contentGrid.Children.Add(listView);

            root.Children.Add(contentGrid);
            Content = root;
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then the application's; a key missing from
        /// both makes the indexer throw, and the casts at each call site assume the stored type.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
