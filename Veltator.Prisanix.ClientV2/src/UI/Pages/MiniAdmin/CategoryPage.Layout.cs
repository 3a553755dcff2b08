/*
 * Builds the category admin page in code: a search box runs SearchCategoriesCommand when typing
 * pauses or on Completed, and view-model flags choose between the list and an empty message.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Telerik.XamarinForms.DataControls;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TelerikListView = Telerik.XamarinForms.DataControls.ListView;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public partial class CategoryPage : ContentPage
    {
        /// <summary>
        /// Properties set only under isAndroid or isUwp keep their control defaults on other
        /// platforms.
        /// </summary>
        private void InitializeComponent()
        {
            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            var rootLayout = new StackLayout();
            var navigationBar = new NavigationBar();
            var lineBox = new BoxView();
            var contentGrid = new Grid();
            var headerLayout = new StackLayout();
            var toolbarLayout = new StackLayout();
            var titleLabel = new Label();
            var searchLayout = new StackLayout();
            var searchFrame = new Frame();
            var searchEntry = new CustomEntry();
            var stoppedTypingBehavior = new UserStoppedTypingBehavior();
            var completedBehavior = new Prism.Behaviors.EventToCommandBehavior();
            var clearFrame = new Frame();
            var clearButton = new ImageButton();
            var newItemLayout = new StackLayout();
            var newItemButton = new CustomButton();
            var emptyLayout = new StackLayout();
            var emptyLabel = new Label();
            var headerTemplate = new DataTemplate();
            var itemStyle = new TelerikListView.ListViewItemStyle();
            var itemTemplate = new DataTemplate();
            var categoryList = new RadListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);
            if (StyleId == null) StyleId = "page";
            nameScope.RegisterName("sbSearch", searchEntry);
            if (searchEntry.StyleId == null) searchEntry.StyleId = "sbSearch";
            nameScope.RegisterName("clearSearchButton", clearButton);
            if (clearButton.StyleId == null) clearButton.StyleId = "clearSearchButton";
            page = this;
            sbSearch = searchEntry;
            clearSearchButton = clearButton;

            ViewModelLocator.SetAutowireViewModel(this, true);

            rootLayout.Margin = new Thickness(0);
            rootLayout.Padding = new Thickness(0);
            if (isAndroid)
                rootLayout.BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"];
            rootLayout.Spacing = 0;
            rootLayout.Children.Add(navigationBar);

            if (isAndroid)
                lineBox.IsVisible = Device.Idiom == TargetIdiom.Phone;
            else if (isUwp)
                lineBox.IsVisible = false;
            lineBox.Style = (Style)Application.Current.Resources["BoxViewLine"];
            rootLayout.Children.Add(lineBox);

            contentGrid.Margin = new Thickness(0);
            contentGrid.Padding = new Thickness(15);
            if (isAndroid)
                contentGrid.BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"];
            else if (isUwp)
                contentGrid.BackgroundColor = (Color)Application.Current.Resources["UWP_StacklayoutBackgroundColor"];
            contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star }
            };
            contentGrid.RowSpacing = 0;
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            Grid.SetRow(headerLayout, 0);
            headerLayout.Margin = new Thickness(0);
            headerLayout.Padding = new Thickness(0);
            if (isAndroid)
                headerLayout.HeightRequest = 60;
            headerLayout.Spacing = 0;

            if (isAndroid)
                toolbarLayout.Margin = new Thickness(0, 0, 0, 15);
            else if (isUwp)
                toolbarLayout.Margin = new Thickness(0, 0, 0, 5);
            toolbarLayout.Padding = new Thickness(0);
            toolbarLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (isAndroid || isUwp)
                toolbarLayout.Orientation = StackOrientation.Horizontal;
            if (isAndroid)
                toolbarLayout.Spacing = 15;
            else if (isUwp)
                toolbarLayout.Spacing = 0;
            toolbarLayout.VerticalOptions = LayoutOptions.Center;

            if (isAndroid)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    titleLabel.FontSize = 15;
                else if (Device.Idiom == TargetIdiom.Tablet)
                    titleLabel.FontSize = 18;
            }
            else if (isUwp)
            {
                titleLabel.FontSize = 24;
            }
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            if (isUwp)
                titleLabel.IsVisible = true;
            else if (isAndroid)
                titleLabel.IsVisible = false;
            titleLabel.SetBinding(Label.TextProperty, "Parameter.DisplayName");
            if (isAndroid)
                titleLabel.TextColor = (Color)Application.Current.Resources["Droid_DefaultTextColor"];
            else if (isUwp)
                titleLabel.TextColor = (Color)Application.Current.Resources["UWP_AccentTextColor"];
            toolbarLayout.Children.Add(titleLabel);

            if (isUwp)
                searchLayout.Margin = new Thickness(20, 0);
            searchLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchLayout.Orientation = StackOrientation.Horizontal;
            searchLayout.Spacing = 0;

            if (isUwp)
                searchFrame.HorizontalOptions = LayoutOptions.Center;
            else if (isAndroid)
                searchFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchFrame.Style = (Style)Application.Current.Resources["InputControlFrame"];
            if (isUwp)
                searchFrame.WidthRequest = 300;

            searchEntry.Focused += sbSearch_Focused;
            if (isUwp)
                searchEntry.HorizontalOptions = LayoutOptions.Center;
            else if (isAndroid)
                searchEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchEntry.Placeholder = "Pretraga kategorija...";
            searchEntry.ReturnType = ReturnType.Search;
            searchEntry.SetBinding(Entry.TextProperty, "SearchedText");
            searchEntry.TextChanged += sbSearch_TextChanged;
            searchEntry.Unfocused += sbSearch_Unfocused;
            if (isUwp)
                searchEntry.WidthRequest = 300;

            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandProperty, "SearchCategoriesCommand");
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandParameterProperty, "Text");
            stoppedTypingBehavior.ShouldDismissKeyboardAutomatically = false;
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.StoppedTypingTimeThresholdProperty, new Binding("SearchDelay", source: this));
            searchEntry.Behaviors.Add(stoppedTypingBehavior);

            completedBehavior.SetBinding(Prism.Behaviors.EventToCommandBehavior.CommandProperty, "SearchCategoriesCommand");
            completedBehavior.SetBinding(Prism.Behaviors.EventToCommandBehavior.CommandParameterProperty, new Binding("Text", source: searchEntry));
            completedBehavior.EventName = "Completed";
            searchEntry.Behaviors.Add(completedBehavior);

            searchFrame.Content = searchEntry;
            searchLayout.Children.Add(searchFrame);

            clearFrame.Margin = new Thickness(-5, 0, 0, 0);
            clearFrame.Style = (Style)Application.Current.Resources["InputControlFrame"];
            clearFrame.WidthRequest = 30;

            clearButton.Padding = new Thickness(8);
            TouchEffect.SetAnimationDuration(clearButton, 50);
            TouchEffect.SetAnimationEasing(clearButton, Easing.CubicInOut);
            TouchEffect.SetPressedOpacity(clearButton, 0.7);
            TouchEffect.SetPressedScale(clearButton, 0.9);
            clearButton.BackgroundColor = Color.Transparent;
            clearButton.Clicked += clearSearchButton_Clicked;
            clearButton.HorizontalOptions = LayoutOptions.Center;
            clearButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanClearSearch", source: this));
            clearButton.Source = ImageSource.FromFile("deletearticlex.xml");
            clearButton.VerticalOptions = LayoutOptions.Center;
            clearButton.WidthRequest = 30;
            clearFrame.Content = clearButton;
            searchLayout.Children.Add(clearFrame);
            toolbarLayout.Children.Add(searchLayout);

            newItemLayout.Margin = new Thickness(0);
            newItemLayout.Padding = new Thickness(0);
            if (isAndroid)
                newItemLayout.HorizontalOptions = LayoutOptions.End;
            else if (isUwp)
                newItemLayout.HorizontalOptions = LayoutOptions.EndAndExpand;
            newItemLayout.Orientation = StackOrientation.Horizontal;
            newItemLayout.WidthRequest = 150;

            newItemButton.Padding = new Thickness(15, 0);
            newItemButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Primary);
            newItemButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NewItemCommand", source: this));
            newItemButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            newItemButton.SetValue(CustomButton.ShowImageProperty, false);
            newItemButton.Text = "Nova kategorija";
            newItemLayout.Children.Add(newItemButton);
            toolbarLayout.Children.Add(newItemLayout);
            headerLayout.Children.Add(toolbarLayout);
            contentGrid.Children.Add(headerLayout);

            Grid.SetRow(emptyLayout, 1);
            emptyLayout.Padding = new Thickness(15);
            emptyLayout.HorizontalOptions = LayoutOptions.Center;
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "NoItemsOrLoadingError");
            emptyLayout.VerticalOptions = LayoutOptions.Center;

            emptyLabel.FontSize = Device.Idiom == TargetIdiom.Phone ? 16 : 24;
            emptyLabel.SetBinding(Label.TextProperty, "EmptyListMessage");
            emptyLabel.TextColor = (Color)Application.Current.Resources["LightTextColor"];
            emptyLayout.Children.Add(emptyLabel);
            contentGrid.Children.Add(emptyLayout);

            Grid.SetRow(categoryList, 1);
            categoryList.Margin = new Thickness(0, 0, 0, 15);
            categoryList.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
            categoryList.SetBinding(RadListView.ItemsSourceProperty, "AdminItems");
            categoryList.SelectionMode = TelerikListView.SelectionMode.None;
            categoryList.VerticalOptions = LayoutOptions.FillAndExpand;
            categoryList.VerticalScrollBarVisibility = ScrollBarVisibility.Always;

            var headerLoader = new HeaderTemplateLoader();
            headerLoader.parentValues = new object[] { headerTemplate, categoryList, contentGrid, rootLayout, this };
            headerLoader.root = this;
            ((IDataTemplate)headerTemplate).LoadTemplate = headerLoader.LoadDataTemplate;
            categoryList.HeaderTemplate = headerTemplate;

            itemStyle.BorderColor = Color.FromHex("#E0E0E0");
            itemStyle.BorderLocation = Telerik.XamarinForms.Common.Location.Top;
            itemStyle.BorderWidth = 1;
            categoryList.ItemStyle = itemStyle;

            var itemLoader = new ItemTemplateLoader();
            itemLoader.parentValues = new object[] { itemTemplate, categoryList, contentGrid, rootLayout, this };
            itemLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            categoryList.ItemTemplate = itemTemplate;
            contentGrid.Children.Add(categoryList);

            rootLayout.Children.Add(contentGrid);
            Content = rootLayout;
        }
    }
}
