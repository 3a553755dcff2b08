/*
 * Code-behind for a Xamarin.Forms terminal page that turns search-bar text, key presses and
 * event-aggregator messages into selection and focus changes on the item list and into calls on
 * the view model's commands. The constructor resolves the application manager and event aggregator
 * from the container; then configureEvents subscribes the handlers and publishes
 * ClientConfigurationChangedEvent once, which on UWP builds the throttled search pipeline from the
 * current delay setting. On UWP, search text passes through that throttle into entrySearch, and
 * keys arrive through WindowsKeyDownEvent. In barcode mode keyDown gathers digit keys into a
 * buffer that a repeating timer empties. Many handlers wait briefly with Task.Delay before they
 * read the item source or move focus.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using Prism.Events;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Common;
using DryIoc;
using Prism.Ioc;
using Acr.UserDialogs;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        private IObservable<string> searchObservable;
        private IDisposable _searchObservableDispose;
        private int _searchDelay;
        /// <summary>
        /// Turns the stored delay into seconds for Throttle, e.g. 1500 becomes 1.5; if
        /// _applicationManager is null the fallback 1000 gives 1 second.
        /// </summary>
        private decimal _searchDelaySecs => Convert.ToDecimal(_applicationManager?.LocalAppSettings.SearchDelay ?? 1000) / 1000M;

        /// <summary>
        /// Raises PropertyChanged only when the value really changes.
        /// </summary>
        public int SearchDelay
        {
            get => _searchDelay;
            set
            {
                if (_searchDelay == value)
                    return;
                _searchDelay = value;
                OnPropertyChanged(nameof(SearchDelay));
            }
        }

        TerminalPageViewModel _viewModel;
        IApplicationManager _applicationManager;
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Set by a search-button press in barcode mode; the throttled handler reads it to skip a
        /// second search of the same text, then resets it.
        /// </summary>
        bool _breakDelayedSearch = false;
        /// <summary>
        /// Set by each buffered digit and by Enter in barcode mode; it tells clearBarcodeBuffer to
        /// keep the buffer for one more timer tick.
        /// </summary>
        private bool _breakBarcodeClear = false;
        /// <summary>
        /// Digits typed on UWP in barcode mode while the search bar is unfocused; on Enter they are
        /// matched against item Barcode values.
        /// </summary>
        private string _barcodeBuffer = string.Empty;
        /// <summary>
        /// Compared against the navigation path, so Delete/Backspace handling and digit buffering
        /// act only while this page is current.
        /// </summary>
        bool _terminalPageActive => _applicationManager.CurrentPage == "/NavigationPage/TerminalPage";

        TimeSpan barcodeClearInterval = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Loop guard for the demo label's fade animation.
        /// </summary>
        bool isAnimating;


        /// <summary>
        /// InitializeComponent must run first because it sets the BindingContext cast below, and
        /// the services must be resolved before configureEvents and setSideMenuOpenClosed use them.
        /// Passing false applies the stored side-menu state without publishing a change.
        /// </summary>
        public TerminalPage()
        {
            InitializeComponent();
            setTemplates();
            _viewModel = (TerminalPageViewModel)BindingContext;
            _applicationManager = App.AppContainer.Resolve<IApplicationManager>();
            _eventAggregator = App.AppContainer.Resolve<IEventAggregator>();

            configureEvents();
            configureDrawerService();

            setSideMenuOpenClosed(false);
        }

        /// <summary>
        /// Disposing the old subscription first means a rebuild after a settings change leaves only
        /// one live pipeline. Throttle emits only the last text after the bar has been quiet for
        /// the delay: with 1 second, typing "a" then "ab" and pausing emits "ab" once.
        /// </summary>
        private void setupSearchObservable()
        {
            _searchObservableDispose?.Dispose();
            searchObservable = Observable
                .FromEventPattern<TextChangedEventArgs>(ev => sbSearchUWP.TextChanged += ev, ev => sbSearchUWP.TextChanged -= ev)
                .Throttle(TimeSpan.FromSeconds(Convert.ToDouble(_searchDelaySecs)))
                .Select(x => x.EventArgs.NewTextValue);

            _searchObservableDispose = searchObservable.Subscribe(searchTerm =>
            {
                // Throttle emits on a timer thread, so all control access is moved to the main
                // thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // In barcode mode, a search button press sets the flag that skips this delayed
                    // run of the text it searched, so the same text is not searched twice. The flag
                    // is cleared once this run ends.
                    if (!_applicationManager.LocalAppSettings.UseBarcode || !_breakDelayedSearch || searchTerm != entrySearch.Text)
                    {
                        // Nothing to do when both the emitted text and the applied search are
                        // empty.
                        if (string.IsNullOrWhiteSpace(searchTerm) && string.IsNullOrWhiteSpace(entrySearch.Text))
                            return;
                        // True when the user has emptied the bar while entrySearch still holds a
                        // search.
                        bool isClearingValue = string.IsNullOrWhiteSpace(searchTerm) && !string.IsNullOrWhiteSpace(entrySearch.Text);
                        entrySearch.Text = searchTerm;
                        // Waits 100 ms before the item source is read below.
                        await Task.Delay(100);
                        // hack to unmark highlighting
                        if (string.IsNullOrWhiteSpace(searchTerm) && !isClearingValue)
                            sbSearchUWP.BackgroundColor = Color.FromHex("#43B4DB");
                        var items = cvItems.ItemsSource as ObservableCollection<TerminalItem>;
                        // After a clear, the first item is selected only if the search bar has
                        // lost focus, so clearing while typing leaves focus in the bar.
                        if ((!isClearingValue || (isClearingValue && !sbSearchUWP.IsFocused)) && items.Count > 0)
                        {
                            cvItems.SelectedItem = items.FirstOrDefault();
                            if (items.Count > 0)
                                cvItems.Focus();
                        }
                    }
                    // Runs after every emission in barcode mode, whether or not it was skipped.
                    if (_applicationManager.LocalAppSettings.UseBarcode)
                        _breakDelayedSearch = false;
                });
            });
        }

        void configureDrawerService()
        {
            var appProvider = App.AppContainer.Resolve<IApplicationProvider>();
            var containerProvider = App.AppContainer.Resolve<IContainerProvider>();
            // Hands the view model a dialog service built from container-resolved providers by
            // assigning its field directly.
            _viewModel._dialogCommonService = new DialogDrawerService(appProvider, containerProvider);
        }

        void configureEvents()
        {

            lblDemo.PropertyChanged += lblDemo_PropertyChanged;

            // In barcode mode this sets the flag that makes the next throttled emission skip the
            // text searched here.
            sbSearchUWP.SearchButtonPressed += async (s, e) =>
            {
                if (_applicationManager.LocalAppSettings.UseBarcode)
                    _breakDelayedSearch = true;
                entrySearch.Text = sbSearchUWP.Text;
                await Task.Delay(100);
                var items = cvItems.ItemsSource as ObservableCollection<TerminalItem>;
                if (items.Count > 0)
                {
                    if (items.Count == 1 && !string.IsNullOrWhiteSpace(entrySearch.Text))
                    {
                        // One match whose Barcode equals the text is added at once: searching
                        // "4001" with a single item of that barcode runs ItemSelectionCommand and
                        // clears both search fields.
                        if (_applicationManager.LocalAppSettings.UseBarcode && items.Single().Barcode == entrySearch.Text)
                        {
                            var item = items.Single();
                            if (_viewModel.ItemSelectionCommand.CanExecute(item))
                                _viewModel.ItemSelectionCommand.Execute(item);
                            entrySearch.Text = sbSearchUWP.Text = string.Empty;
                        }
                        else
                        {
                            cvItems.SelectedItem = items.Single();
                        }
                    }
                    else if (items.Count >= 1)
                    {
                        cvItems.SelectedItem = items.FirstOrDefault();
                    }
                    cvItems.Focus();
                }
            };

            // Only UWP uses sbSearchUWP with the throttled pipeline; Android gets scanner input as
            // BarcodeInputEvent.
            if (Device.RuntimePlatform == Device.UWP)
                setupSearchObservable();

            if (Device.RuntimePlatform == Device.Android)
                _eventAggregator.GetEvent<BarcodeInputEvent>().Subscribe((e) => _viewModel.ExecuteBarcodeInput(e));

            //desktop
            _eventAggregator.GetEvent<WindowsKeyDownEvent>().Subscribe((key) => keyDown(key));

            // Scrolls the terminal list to its last entry after a 50 ms wait, e.g. with 5 entries
            // to index 4; if the list has no entries, nothing scrolls.
            _eventAggregator.GetEvent<TerminalListChangedEvent>().Subscribe(async () =>
            {
                await Task.Delay(50);
                var itemCount = (terminalList.ItemsSource as IEnumerable<TerminalItem>)?.Count() ?? 0;
                if (itemCount > 0)
                    terminalList.ScrollTo(itemCount - 1, animate: true);
            });

            _eventAggregator.GetEvent<ItemCategoriesBoundEvent>().Subscribe(() =>
            {
                // Selects the first category as soon as the categories are bound.
                lvItemCategories.SelectedItem = (lvItemCategories.ItemsSource as IEnumerable<ItemCategory>).First();
            });

            // Clears the selection of both quick-menu lists after a quick-menu command.
            _eventAggregator.GetEvent<QuickMenuCommandEvent>().Subscribe(() =>
            {
                lvQuickMenu.SelectedItem = null;
                lvQuickMenuBottom.SelectedItem = null;
            });

            // Selects the first item if nothing is selected, then focuses the list when it has
            // items; each step waits 50 ms first.
            _eventAggregator.GetEvent<TerminalReadyEvent>().Subscribe(async () =>
            {
                if (cvItems.SelectedItem == null && cvItems.ItemsSource != null)
                {
                    cvItems.SelectedItem = (cvItems.ItemsSource as ObservableCollection<TerminalItem>).FirstOrDefault();
                    await Task.Delay(50);
                }

                if ((cvItems.ItemsSource as ObservableCollection<TerminalItem>)?.Count > 0)
                {
                    await Task.Delay(50);
                    cvItems.Focus();
                }
            });
            // Cycles focus: a focused empty bar hands focus to the list, a focused bar with no
            // results is cleared, and any other case focuses the bar.
            _eventAggregator.GetEvent<ItemSearchInitiatedEvent>().Subscribe(async () =>
            {
                var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
                if (string.IsNullOrWhiteSpace(searchBar.Text) && searchBar.IsFocused)
                {
                    cvItems.Focus();
                }
                else if (searchBar.IsFocused && (cvItems.ItemsSource as ObservableCollection<TerminalItem>).Count == 0)
                {
                    searchBar.Text = string.Empty;
                }
                else
                {
                    searchBar.Focus();
                }
                await Task.Delay(50);
            });

            _eventAggregator.GetEvent<ItemSortOrderChangeEvent>().Subscribe(async s =>
            {
                await Task.Delay(100);
                cvItems.SelectedItem = (cvItems.ItemsSource as ObservableCollection<TerminalItem>).FirstOrDefault();
                cvItems.Focus();
            });

            // The width comes from the view model's ShowCategories, not from the event payload:
            // 250 when shown, 0 when hidden.
            _eventAggregator.GetEvent<CategoryVisibilityChangedEvent>().Subscribe(async showCategories =>
            {
                await Task.Delay(100);
                gridMainLayout.ColumnDefinitions[1].Width = _viewModel.ShowCategories ? 250 : 0;
            });

            _eventAggregator.GetEvent<ClientConfigurationChangedEvent>().Subscribe(() =>
            {
                SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;
                // Raises the notification again even when the setter skipped it because the value
                // was unchanged.
                OnPropertyChanged(nameof(SearchDelay));
                if (Device.RuntimePlatform == Device.UWP)
                {
                    // Rebuilds the throttle so that a new delay takes effect.
                    setupSearchObservable();
                }
            });
            // Published straight away so the current settings are applied during construction.
            _eventAggregator.GetEvent<ClientConfigurationChangedEvent>().Publish();

            _eventAggregator.GetEvent<ItemListChanged>().Subscribe(async () =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
                    await Task.Delay(50);
                    // Selects the first item of the new list; focus moves to the list only when
                    // the search bar is unfocused, so typing is not interrupted.
                    cvItems.SelectedItem = cvItems.ItemsSource.OfType<TerminalItem>().FirstOrDefault();
                    if(cvItems.SelectedItem != null && !searchBar.IsFocused)
                    {
                        await Task.Delay(10);
                        cvItems.Focus();
                    }
                });
            });
        }

        /// <summary>
        /// Handles keys forwarded from the desktop window and from Android.
        /// </summary>
        void keyDown(VirtualKey key)
        {
            var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
            // F3 clears a non-empty search bar while it has focus.
            if (searchBar.IsFocused && !string.IsNullOrWhiteSpace(searchBar.Text) && key == VirtualKey.F3)
            {
                searchBar.Text = "";
            }

            if (searchBar.IsFocused && (key == VirtualKey.Down || key == VirtualKey.Tab))
            {
                cvItems.Focus();
            }
            else if (Device.RuntimePlatform == Device.UWP && key == VirtualKey.Enter)
            {
                TerminalItem item;
                // With an empty buffer and a focused list, Enter adds the selected item; otherwise
                // it looks up the item whose Barcode equals the buffer, e.g. digits 4, 0, 0, 1
                // then Enter finds "4001".
                if (string.IsNullOrWhiteSpace(_barcodeBuffer) && cvItems.IsFocused)
                    item = cvItems.SelectedItem as TerminalItem;
                else
                    item = _viewModel.AllItems.Where(x => x.Barcode == _barcodeBuffer).FirstOrDefault();
                if (_applicationManager.LocalAppSettings.UseBarcode)
                {
                    _barcodeBuffer = string.Empty;
                    // The flag makes the pending timer tick keep running instead of stopping on
                    // this tick.
                    _breakBarcodeClear = true;
                }
                if (item != null)
                    if (_viewModel.ItemSelectionCommand.CanExecute(item))
                        _viewModel.ItemSelectionCommand.Execute(item);
            }

            var deleteKeys = new VirtualKey[] { VirtualKey.Delete, VirtualKey.Back };

            // Delete or Backspace outside the search bar, on this page only, runs
            // ItemDeleteCommand with the key as parameter.
            if (!searchBar.IsFocused && deleteKeys.Contains(key) && _terminalPageActive)
            {
                _viewModel.ItemDeleteCommand.Execute(key);
            }

            if (Device.RuntimePlatform == Device.UWP && _applicationManager.LocalAppSettings.UseBarcode)
            {
                // Range check that depends on Digit0 to Digit9 being consecutive enum values.
                var digitInput = key >= VirtualKey.Digit0 && key <= VirtualKey.Digit9;
                if (digitInput && _terminalPageActive && !searchBar.IsFocused)
                {
                    // Only the first digit of a burst starts the clear timer; later digits just
                    // set the flag that keeps it alive.
                    if (string.IsNullOrWhiteSpace(_barcodeBuffer))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Device.StartTimer(barcodeClearInterval, clearBarcodeBuffer);
                        });
                    }

                    // Appends the character whose code equals the key's enum value.
                    _barcodeBuffer += ((char)key).ToString();
                    _breakBarcodeClear = true;
                }
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android, Enter on the focused list adds the selected item.
                if (cvItems.IsFocused && key == VirtualKey.Enter)
                {
                    var item = cvItems.SelectedItem as TerminalItem;
                    if (item != null)
                        if (_viewModel.ItemSelectionCommand.CanExecute(item))
                            _viewModel.ItemSelectionCommand.Execute(item);
                }
            }
        }

        /// <summary>
        /// Clears the buffer only if no digit or Enter set the flag since the last tick, and then
        /// resets the flag. While the flag was set the timer fires again, so the buffer is cleared
        /// one quiet interval after the last digit; returning false then stops it.
        /// </summary>
        bool clearBarcodeBuffer()
        {
            if (!_breakBarcodeClear)
                _barcodeBuffer = string.Empty;
            // With a 2 s interval and digits typed at 0 s and 1.5 s, the tick at 2 s sees the
            // flag, keeps the buffer and returns true; the tick at 4 s sees no flag, clears the
            // buffer and returns false.
            var tickAgain = _breakBarcodeClear;
            _breakBarcodeClear = false;
            return tickAgain;
        }

        private void imgBtnSortClicked(object sender, EventArgs e)
        {
            // Flips the visibility of both sort buttons at once.
            bntSortNaziv.IsVisible = !bntSortNaziv.IsVisible;
            btnSortSifra.IsVisible = !btnSortSifra.IsVisible;
        }

        void setSideMenuOpenClosed(bool toggle = false)
        {
            // Treats the menu as open when no local settings are loaded.
            var isOpen = _applicationManager.LocalAppSettings?.IsSideMenuOpen ?? true;
            if (toggle)
            {
                isOpen = !isOpen;
                // Only a toggle publishes the new state; the initial call from the constructor
                // just applies it.
                _eventAggregator.GetEvent<SideMenuOpenChangeEvent>().Publish(isOpen);
            }
            var width = isOpen ? 200 : 50;
            // Sets the same width, 200 open or 50 closed, on the first column of both grids so the
            // side menu and top menu stay aligned.
            gridMainLayout.ColumnDefinitions[0].Width = width;
            gridTopMenu.ColumnDefinitions[0].Width = width;
        }

        async void hamburger_Clicked(object sender, EventArgs e)
        {
            var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
            // Takes focus out of the search bar and waits 50 ms before resizing the menu.
            searchBar.Unfocus();
            await Task.Delay(50);

            setSideMenuOpenClosed(true);
        }

        private void sbSearch_Focused(object sender, FocusEventArgs e)
        {
            var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
            // Turns the bar white while it has focus.
            searchBar.BackgroundColor = Color.White;
        }

        private void sbSearch_Unfocused(object sender, FocusEventArgs e)
        {
            var searchBar = Device.RuntimePlatform == Device.UWP ? sbSearchUWP : sbSearch;
            // An empty bar gets back its unfocused color; on Android a non-empty bar runs the
            // search when it loses focus.
            if (string.IsNullOrWhiteSpace(searchBar.Text))
            {
                searchBar.BackgroundColor = Color.FromHex("#43B4DB");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                _viewModel.ExecuteSearchItems(searchBar.Text);
            }
        }

        /// <summary>
        /// Moves focus away from the control that raised this event and back to the item list after
        /// 10 ms.
        /// </summary>
        private async void unwantedControl_Focused(object sender, FocusEventArgs e)
        {
            (sender as VisualElement).Unfocus();
            await Task.Delay(10);
            cvItems.Focus();
        }

        async void lblDemo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var label = sender as Label;
            if (e.PropertyName == nameof(lblDemo.IsVisible))
            {
                if (label.IsVisible)
                {
                    lblDemo.Opacity = 0;
                    isAnimating = true;
                    // Fades in and out over 2 seconds each way; isAnimating is checked only
                    // between full cycles, so hiding the label also cancels the animation that is
                    // running.
                    while (isAnimating)
                    {
                        await lblDemo.FadeTo(1, 2000);
                        await lblDemo.FadeTo(0, 2000);
                    }
                }
                else
                {
                    isAnimating = false;
                    lblDemo.CancelAnimations();
                }

            }
        }

        private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Acts only when the text goes from non-empty to empty: on UWP entrySearch is cleared
            // at once without waiting for the throttle, and on Android the search runs with the
            // empty text.
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
            {
                if (Device.RuntimePlatform == Device.UWP)
                    entrySearch.Text = string.Empty;
                else if (Device.RuntimePlatform == Device.Android)
                    _viewModel.ExecuteSearchItems(e.NewTextValue);
            }
        }
    }
}
