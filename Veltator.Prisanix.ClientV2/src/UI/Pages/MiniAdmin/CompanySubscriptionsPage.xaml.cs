/*
 * Builds the subscriptions page in code: a navigation bar, a separator line, and a three-row grid
 * holding the title, the list or empty message sharing row 1, and a footer of fixed notes. Colors
 * and styles come from application resources, and the list gets its header and row templates from
 * the page's loader methods.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanySubscriptionsPage : ContentPage
    {
        /// <summary>
        /// Set to this page as the first step of InitializeComponent.
        /// </summary>
        private CompanySubscriptionsPage page;

        public CompanySubscriptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws KeyNotFoundException if the key is missing from application resources, and
        /// InvalidCastException if the stored value is not a T.
        /// </summary>
        private static T FindResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the page in code; header, empty message and list share grid rows, with the list
        /// and empty message both in row 1, toggled by bindings.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            var rootLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            if (isAndroid)
            {
                rootLayout.BackgroundColor = FindResource<Color>("Droid_DefaultBackgroundColor");
            }

            rootLayout.Children.Add(new NavigationBar());

            var line = new BoxView { Style = FindResource<Style>("BoxViewLine") };
            if (isAndroid)
            {
                line.IsVisible = Device.Idiom != TargetIdiom.Tablet;
            }
            else if (isUwp)
            {
                line.IsVisible = false;
            }
            rootLayout.Children.Add(line);

            var grid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            if (isAndroid)
            {
                grid.BackgroundColor = FindResource<Color>("Droid_DefaultBackgroundColor");
            }
            else if (isUwp)
            {
                grid.BackgroundColor = FindResource<Color>("UWP_StacklayoutBackgroundColor");
            }

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var titleLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            if (isAndroid)
            {
                headerLayout.Margin = new Thickness(0, 0, 0, 15);
                headerLayout.HeightRequest = 55;
                headerLayout.IsVisible = false;
                headerLayout.Orientation = StackOrientation.Vertical;
                headerLayout.Spacing = 15;
                titleLabel.FontSize = Device.Idiom == TargetIdiom.Tablet ? 18 : 15;
                titleLabel.TextColor = FindResource<Color>("Droid_DefaultTextColor");
            }
            else if (isUwp)
            {
                headerLayout.Margin = new Thickness(0, 0, 0, 5);
                headerLayout.HeightRequest = 35;
                headerLayout.IsVisible = true;
                headerLayout.Orientation = StackOrientation.Horizontal;
                headerLayout.Spacing = 0;
                titleLabel.FontSize = 24;
                titleLabel.TextColor = FindResource<Color>("UWP_AccentTextColor");
            }
            titleLabel.SetBinding(Label.TextProperty, "Parameter.DisplayName");
            headerLayout.Children.Add(titleLabel);
            grid.Children.Add(headerLayout);

            var emptyLayout = new StackLayout
            {
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyLayout, 1);
            emptyLayout.SetBinding(IsVisibleProperty, "NoItemsOrLoadingError");
            var emptyLabel = new Label
            {
                FontSize = Device.Idiom == TargetIdiom.Phone ? 16 : 24,
                TextColor = FindResource<Color>("LightTextColor")
            };
            emptyLabel.SetBinding(Label.TextProperty, "EmptyListMessage");
            emptyLayout.Children.Add(emptyLabel);
            grid.Children.Add(emptyLayout);

            var listView = new RadListView
            {
                Margin = new Thickness(0, 0, 0, 15),
                SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeaderTemplate = new DataTemplate(LoadHeaderTemplate),
                ItemStyle = new ListViewItemStyle
                {
                    BorderColor = Color.FromRgb(224, 224, 224),
                    BorderLocation = Location.Top,
                    BorderWidth = 1
                },
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            Grid.SetRow(listView, 1);
            listView.SetBinding(IsVisibleProperty, "HasItems");
            listView.SetBinding(RadListView.ItemsSourceProperty, "AdminItems");
            listView.SetValue(RadListView.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Always);
            grid.Children.Add(listView);

            var footerLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 10),
                Spacing = 7
            };
            Grid.SetRow(footerLayout, 2);
            footerLayout.Children.Add(new Label
            {
                Style = FindResource<Style>("SmallerDefaultColorLabel"),
                Text = "Unutar aplikacije moguće je samo produljiti postojeće pretplate."
            });
            footerLayout.Children.Add(new Label
            {
                Style = FindResource<Style>("SmallerDefaultColorLabel"),
                Text = "Za pregled detalja pretplata, kreiranje potpuno novih pretplata, pristup vezanim dokumentima ili dodjelu pretplata terminalima, molimo pristupite web administracijskom sučelju ili kontaktirajte Kasa.example korisničku podršku na tel. 01/0000-000."
            });
            grid.Children.Add(footerLayout);

            rootLayout.Children.Add(grid);
            Content = rootLayout;
        }
    }
}
