using System;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Phone.Pages.Terminal
{
    /// <summary>
    /// The phone terminal: the constructor and the handlers that the code-built
    /// InitializeComponent wires, for the side drawer, the search bar in the title bar and the
    /// tabs.
    /// </summary>
    public partial class TerminalPage : ContentPage
    {
        private readonly TerminalPageViewModel _viewModel;

        public TerminalPage(IApplicationManager applicationManager, IEventAggregator eventAggregator)
        {
            SearchDelay = applicationManager.LocalAppSettings.SearchDelay;
            InitializeComponent();
            _viewModel = (TerminalPageViewModel)BindingContext;
            // A category chosen on its tab shows its items.
            eventAggregator.GetEvent<CategorySelectedEvent>().Subscribe(() => tabViewWithCategories.TabItems[(int)TerminalTab.Items].IsSelected = true);
        }

        /// <summary>
        /// The milliseconds after the last key before the search runs (the search delay setting).
        /// </summary>
        public int SearchDelay { get; }

        /// <summary>
        /// The network, printer and battery icons sit in the title bar, left of the search button.
        /// </summary>
        public Rectangle NotificationIconsPosition { get; } = new Rectangle(0.85, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize);

        private void SideMenuToggle(object sender, EventArgs e)
        {
            drawer.IsOpen = !drawer.IsOpen;
        }

        /// <summary>
        /// A menu entry closes the drawer; its command runs through the list's behavior.
        /// </summary>
        private void closeSideMenu(object sender, ItemTappedEventArgs e)
        {
            drawer.IsOpen = false;
        }

        /// <summary>
        /// The search bar takes the place of the logo and the menu and search buttons.
        /// </summary>
        private void searchButtonClicked(object sender, EventArgs e)
        {
            searchTitleBar.IsVisible = true;
            sbSearch.Focus();
        }

        /// <summary>
        /// The clear button empties the search; on an empty search it closes the search bar.
        /// </summary>
        private void clearSearchButton_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(sbSearch.Text))
                searchTitleBar.IsVisible = false;
            else
                sbSearch.Text = string.Empty;
        }

        /// <summary>
        /// The search key runs the search (the entry's behavior) and hides the keyboard.
        /// </summary>
        private void sbSearch_Completed(object sender, EventArgs e)
        {
            sbSearch.Unfocus();
        }

        /// <summary>
        /// A search emptied shows all items at once, without waiting the search delay.
        /// </summary>
        private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
                _viewModel.ExecuteSearchItems(e.NewTextValue);
        }

        /// <summary>
        /// An empty search bar closes when it loses focus.
        /// </summary>
        private void sbSearch_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(sbSearch.Text))
                searchTitleBar.IsVisible = false;
        }

        /// <summary>
        /// Another tab hides the keyboard of the search.
        /// </summary>
        private void tabView_SelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            sbSearch.Unfocus();
        }
    }
}
