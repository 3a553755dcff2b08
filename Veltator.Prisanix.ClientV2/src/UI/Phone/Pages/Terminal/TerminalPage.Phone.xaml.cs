/*
 * Builds the phone terminal page in code: a right-hand drawer with two quick-menu lists, a
 * quotation switch and an operator label, over a title bar, two tab views and status icons. The
 * menu, logo and search buttons hide while the search bar is visible. ShowCategories picks which
 * tab view shows. Taps and search input reach the view model as bound commands.
 */
using System.Collections.Generic;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Behaviors;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using EventToCommandBehavior = Prism.Behaviors.EventToCommandBehavior;

namespace Veltator.Prisanix.ClientV2.UI.Phone.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        /// <summary>
        /// Builds the phone terminal page in code. The page-level converters must be in Resources
        /// before any binding refers to them, and the drawer's Content is assigned only at the end.
        /// </summary>
        private void InitializeComponent()
        {
            var hasValueConverter = new HasValueConverter();
            var notConverter = new NotConverter();
            var substringConverter = new NotificationSubstringConverter();
            var tableBackground = new NewTableItemBackgroundConverter();
            var resourceDictionary = new ResourceDictionary();

            page = this;
            Resources = resourceDictionary;
            resourceDictionary.Add("HasValueConverter", hasValueConverter);
            resourceDictionary.Add("NotConverter", notConverter);
            resourceDictionary.Add("SubstringConverter", substringConverter);
            resourceDictionary.Add("tableBackground", tableBackground);
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            drawer = new Telerik.XamarinForms.Primitives.RadSideDrawer();
            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.DrawerLengthProperty, 350d);
            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.DrawerLocationProperty, Telerik.XamarinForms.Primitives.SideDrawer.SideDrawerLocation.Right);
            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.DrawerTransitionDurationProperty, 0.2);
            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.DrawerTransitionTypeProperty, Telerik.XamarinForms.Primitives.SideDrawerTransitionType.Push);
            drawer.VerticalOptions = LayoutOptions.FillAndExpand;

            // Side menu
            var drawerContent = new StackLayout
            {
                BackgroundColor = (Color)GetStaticResource("UWP_DefaultBackgroundColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var menuHeader = new StackLayout
            {
                Padding = new Thickness(15),
                BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor"),
                Orientation = StackOrientation.Horizontal
            };

            var menuTitle = new Label
            {
                FontSize = 17,
                HorizontalOptions = LayoutOptions.Start,
                Text = "Izbornik",
                TextColor = (Color)GetStaticResource("Droid_DefaultTextColor"),
                TextTransform = TextTransform.Uppercase,
                VerticalOptions = LayoutOptions.Center
            };
            menuHeader.Children.Add(menuTitle);

            var closeMenuButton = new ImageButton();
            closeMenuButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            closeMenuButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            closeMenuButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
            closeMenuButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            closeMenuButton.BackgroundColor = Color.Transparent;
            closeMenuButton.Clicked += SideMenuToggle;
            closeMenuButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            closeMenuButton.Source = "close.xml";
            menuHeader.Children.Add(closeMenuButton);
            drawerContent.Children.Add(menuHeader);

            var sideMenu = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 0,
                Style = (Style)GetStaticResource("TerminalPageSideMenu")
            };

            var menuGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 15 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 15 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 }
                },
                RowSpacing = 0
            };

            var quickMenuList = new CustomListView();
            Grid.SetRow(quickMenuList, 0);
            quickMenuList.BackgroundColor = Color.White;
            quickMenuList.ItemTapped += closeSideMenu;
            quickMenuList.SetBinding(ListView.ItemsSourceProperty, "QuickMenuList");
            quickMenuList.SeparatorVisibility = SeparatorVisibility.None;
            quickMenuList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            var quickMenuCommand = new EventToCommandBehavior();
            quickMenuCommand.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.MenuOptionCommand", source: this));
            quickMenuCommand.SetValue(EventToCommandBehavior.EventArgsParameterPathProperty, "Item");
            quickMenuCommand.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            quickMenuList.Behaviors.Add(quickMenuCommand);
            var quickMenuTemplateLoader = new QuickMenuTemplateLoader { root = this };
            var quickMenuTemplate = new DataTemplate(quickMenuTemplateLoader.LoadDataTemplate);
            quickMenuTemplateLoader.parentValues = new object[] { quickMenuTemplate, quickMenuList, menuGrid, sideMenu, drawerContent, drawer, this };
            quickMenuList.ItemTemplate = quickMenuTemplate;
            menuGrid.Children.Add(quickMenuList);

            var quotationRow = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(quotationRow, 2);
            quotationRow.SetBinding(VisualElement.IsVisibleProperty, "CanUseQuotations");

            var quotationSwitch = new Switch { Margin = new Thickness(7, 1, 0, 0) };
            quotationSwitch.SetBinding(Switch.IsToggledProperty, "QuotationSwitchIsToggled");
            quotationSwitch.SetBinding(Switch.OnColorProperty, "QuotationSwitchColor");
            quotationSwitch.ThumbColor = (Color)GetStaticResource("LightTextColor");
            var toggleModeCommand = new EventToCommandBehavior();
            toggleModeCommand.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.ToggleTerminalModeCommand", source: this));
            toggleModeCommand.SetValue(EventToCommandBehavior.EventNameProperty, "Toggled");
            quotationSwitch.Behaviors.Add(toggleModeCommand);
            quotationRow.Children.Add(quotationSwitch);

            var terminalModeLabel = new Label();
            terminalModeLabel.SetBinding(Label.TextProperty, "TerminalModeString");
            terminalModeLabel.TextColor = (Color)GetStaticResource("Droid_DefaultTextColor");
            terminalModeLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            terminalModeLabel.VerticalTextAlignment = TextAlignment.Center;
            quotationRow.Children.Add(terminalModeLabel);
            menuGrid.Children.Add(quotationRow);

            var operatorLabel = new Label
            {
                Padding = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(operatorLabel, 4);
            operatorLabel.SetBinding(Label.TextProperty, "OperatorDisplayValue");
            operatorLabel.TextColor = (Color)GetStaticResource("Droid_DefaultTextColor");
            operatorLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            operatorLabel.VerticalTextAlignment = TextAlignment.Center;
            menuGrid.Children.Add(operatorLabel);

            var quickMenuBottomList = new CustomListView();
            Grid.SetRow(quickMenuBottomList, 5);
            quickMenuBottomList.BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor");
            quickMenuBottomList.HorizontalOptions = LayoutOptions.FillAndExpand;
            quickMenuBottomList.ItemTapped += closeSideMenu;
            quickMenuBottomList.SetBinding(ListView.ItemsSourceProperty, "QuickMenuBottomList");
            quickMenuBottomList.SelectionMode = ListViewSelectionMode.Single;
            quickMenuBottomList.SeparatorVisibility = SeparatorVisibility.None;
            quickMenuBottomList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            var quickMenuBottomCommand = new EventToCommandBehavior();
            quickMenuBottomCommand.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.MenuOptionCommand", source: this));
            quickMenuBottomCommand.SetValue(EventToCommandBehavior.EventArgsParameterPathProperty, "Item");
            quickMenuBottomCommand.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            quickMenuBottomList.Behaviors.Add(quickMenuBottomCommand);
            var quickMenuBottomTemplateLoader = new QuickMenuBottomTemplateLoader { root = this };
            var quickMenuBottomTemplate = new DataTemplate(quickMenuBottomTemplateLoader.LoadDataTemplate);
            quickMenuBottomTemplateLoader.parentValues = new object[] { quickMenuBottomTemplate, quickMenuBottomList, menuGrid, sideMenu, drawerContent, drawer, this };
            quickMenuBottomList.ItemTemplate = quickMenuBottomTemplate;
            menuGrid.Children.Add(quickMenuBottomList);

            sideMenu.Children.Add(menuGrid);
            drawerContent.Children.Add(sideMenu);
            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.DrawerContentProperty, drawerContent);

            // Main content
            var mainLayout = new AbsoluteLayout();

            var mainContent = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetColumn(mainContent, 0);
            AbsoluteLayout.SetLayoutBounds(mainContent, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainContent, AbsoluteLayoutFlags.All);
            mainContent.BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor");
            mainContent.Orientation = StackOrientation.Vertical;
            mainContent.Spacing = 0;

            var titleBar = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            searchTitleBar = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15
            };

            var menuButton = new ImageButton
            {
                Margin = new Thickness(7, 5, 7, 5),
                Padding = new Thickness(10, 5, 0, 5)
            };
            menuButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            menuButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.Linear);
            menuButton.SetValue(TouchEffect.PressedOpacityProperty, 0.9);
            menuButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            menuButton.BackgroundColor = Color.Transparent;
            menuButton.Clicked += SideMenuToggle;
            menuButton.HorizontalOptions = LayoutOptions.Start;
            menuButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", converter: notConverter, source: searchTitleBar));
            menuButton.Source = "hamburger.xml";
            titleBar.Children.Add(menuButton);

            var logoImage = new Image { Margin = new Thickness(10, 18) };
            logoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", converter: notConverter, source: searchTitleBar));
            logoImage.Source = "fiskalnaLogoSvg.xml";
            titleBar.Children.Add(logoImage);

            var searchButton = new ImageButton
            {
                Margin = new Thickness(7, 5, 7, 5),
                Padding = new Thickness(5, 12, 10, 12)
            };
            searchButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            searchButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.Linear);
            searchButton.SetValue(TouchEffect.PressedOpacityProperty, 0.9);
            searchButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            searchButton.BackgroundColor = Color.Transparent;
            searchButton.Clicked += searchButtonClicked;
            searchButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            searchButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", converter: notConverter, source: searchTitleBar));
            searchButton.Source = "search.xml";
            titleBar.Children.Add(searchButton);

            var searchFrame = new Frame { HorizontalOptions = LayoutOptions.FillAndExpand };
            searchFrame.Style = (Style)GetStaticResource("InputControlFrame");

            sbSearch = new CustomEntry();
            sbSearch.Completed += sbSearch_Completed;
            sbSearch.SetValue(CustomEntry.FocusOnTextChangeProperty, false);
            sbSearch.FontSize = 15;
            sbSearch.Placeholder = "Pretraži...";
            sbSearch.ReturnType = ReturnType.Search;
            sbSearch.SetBinding(Entry.TextProperty, "SearchedText");
            sbSearch.TextChanged += sbSearch_TextChanged;
            sbSearch.Unfocused += sbSearch_Unfocused;

            var stoppedTypingBehavior = new UserStoppedTypingBehavior();
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandProperty, "SearchItemsCommand");
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandParameterProperty, "Text");
            stoppedTypingBehavior.SetValue(UserStoppedTypingBehavior.ShouldDismissKeyboardAutomaticallyProperty, false);
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.StoppedTypingTimeThresholdProperty, new Binding("SearchDelay", source: this));
            sbSearch.Behaviors.Add(stoppedTypingBehavior);

            var searchCompletedCommand = new EventToCommandBehavior();
            searchCompletedCommand.SetBinding(EventToCommandBehavior.CommandProperty, "SearchItemsCommand");
            searchCompletedCommand.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("Text", source: sbSearch));
            searchCompletedCommand.SetValue(EventToCommandBehavior.EventNameProperty, "Completed");
            sbSearch.Behaviors.Add(searchCompletedCommand);

            searchFrame.Content = sbSearch;
            searchTitleBar.Children.Add(searchFrame);

            var clearSearchFrame = new Frame();
            clearSearchFrame.Style = (Style)GetStaticResource("InputControlFrame");
            clearSearchFrame.WidthRequest = 27;

            clearSearchButton = new ImageButton { Padding = new Thickness(8) };
            clearSearchButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            clearSearchButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            clearSearchButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
            clearSearchButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            clearSearchButton.BackgroundColor = Color.Transparent;
            clearSearchButton.Clicked += clearSearchButton_Clicked;
            clearSearchButton.HorizontalOptions = LayoutOptions.Center;
            clearSearchButton.Source = "deletearticlex.xml";
            clearSearchButton.VerticalOptions = LayoutOptions.Center;
            clearSearchButton.WidthRequest = 30;
            clearSearchFrame.Content = clearSearchButton;
            searchTitleBar.Children.Add(clearSearchFrame);

            titleBar.Children.Add(searchTitleBar);
            mainContent.Children.Add(titleBar);

            tabViewWithCategories = new TabView();
            tabViewWithCategories.BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor");
            tabViewWithCategories.IsSwipeEnabled = false;
            tabViewWithCategories.SetBinding(VisualElement.IsVisibleProperty, "ShowCategories");
            tabViewWithCategories.SelectionChanged += tabView_SelectionChanged;
            tabViewWithCategories.TabItems.Add(new CategoriesTab());
            var itemsTab = new ItemsTab();
            itemsTab.IsSelected = true;
            tabViewWithCategories.TabItems.Add(itemsTab);
            tabViewWithCategories.TabItems.Add(new InvoiceTab());
            mainContent.Children.Add(tabViewWithCategories);

            tabViewBasic = new TabView();
            tabViewBasic.BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor");
            tabViewBasic.IsSwipeEnabled = false;
            tabViewBasic.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCategories", converter: notConverter));
            tabViewBasic.SelectionChanged += tabView_SelectionChanged;
            var basicItemsTab = new ItemsTab();
            basicItemsTab.IsSelected = true;
            tabViewBasic.TabItems.Add(basicItemsTab);
            tabViewBasic.TabItems.Add(new InvoiceTab());
            mainContent.Children.Add(tabViewBasic);

            mainLayout.Children.Add(mainContent);

            var demoButton = new CustomButton();
            AbsoluteLayout.SetLayoutBounds(demoButton, new Rectangle(1.26, 0.5, 160, 27));
            AbsoluteLayout.SetLayoutFlags(demoButton, AbsoluteLayoutFlags.PositionProportional);
            demoButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Quotation);
            demoButton.SetBinding(Button.CommandProperty, "ExitDemoModeCommand");
            demoButton.ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 20);
            demoButton.FontSize = 17;
            demoButton.ImageSource = "demox.xml";
            demoButton.SetBinding(VisualElement.IsVisibleProperty, "IsDemo");
            demoButton.Rotation = 270;
            demoButton.SetValue(CustomButton.ShowImageProperty, true);
            demoButton.Text = "DEMO";
            mainLayout.Children.Add(demoButton);

            var notificationIcons = new StackLayout();
            notificationIcons.SetBinding(AbsoluteLayout.LayoutBoundsProperty, new Binding("NotificationIconsPosition", source: this));
            AbsoluteLayout.SetLayoutFlags(notificationIcons, AbsoluteLayoutFlags.PositionProportional);
            notificationIcons.Orientation = StackOrientation.Horizontal;

            var networkStatusImage = new Image();
            networkStatusImage.SetBinding(TouchEffect.CommandProperty, "OpenNetworkStatusCommand");
            networkStatusImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNetworkNotConnected", BindingMode.TwoWay));
            networkStatusImage.Source = "ic_noconnection.xml";
            notificationIcons.Children.Add(networkStatusImage);

            var printerStatusImage = new Image();
            printerStatusImage.SetBinding(TouchEffect.CommandProperty, "OpenPrinterStatusCommand");
            printerStatusImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrinterNotAvailable", BindingMode.TwoWay));
            printerStatusImage.Source = "ic_noprinter.xml";
            notificationIcons.Children.Add(printerStatusImage);

            var batteryStatusImage = new Image();
            batteryStatusImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBatteryError", BindingMode.TwoWay));
            batteryStatusImage.Source = "ic_low_battery.xml";
            notificationIcons.Children.Add(batteryStatusImage);

            mainLayout.Children.Add(notificationIcons);

            drawer.SetValue(Telerik.XamarinForms.Primitives.RadSideDrawer.MainContentProperty, mainLayout);
            Content = drawer;
        }

        /// <summary>
        /// Looks in page resources first, then application resources; a missing key throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        private object GetStaticResource(string key)
        {
            // Page resources are checked first, so a page key shadows an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // The null-conditional guards against Application.Current being null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
