/*
 * Moves selection and keyboard focus between the search bars, the item collection cvItems and the
 * side lists of the terminal page, and passes barcode input on to the view model. Most handlers
 * are async void and wait briefly with Task.Delay before reading cvItems.ItemsSource, which is
 * cast to ObservableCollection<TerminalItem>. The platform string "UWP" picks sbSearchUWP over
 * sbSearch, and search and barcode behaviour follows _applicationManager.LocalAppSettings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Veltator.Prisanix.ClientV2.Common;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    using Models;

    using Prism.Navigation;

    public partial class TerminalPage : ContentPage
    {
        #region RoutedEvents

        #region search controls events

        private async void OnSearchButtonPressed(global::System.Object s, global::System.EventArgs e)
        {
            if (_applicationManager.LocalAppSettings.UseBarcode)
                _breakDelayedSearch = true;

            entrySearch.Text = sbSearchUWP.Text;


            // The 100 ms pause comes before ItemsSource is read, so the count and barcode match
            // below see the list as it stands after entrySearch.Text changed.
            await Task.Delay(100);

            var items = cvItems.ItemsSource as ObservableCollection<TerminalItem>;
            if (items.Count > 0)
            {
                if (items.Count == 1 && !string.IsNullOrWhiteSpace(entrySearch.Text))
                {
                    // Example: in barcode mode, a single item with Barcode "123" and search text
                    // "123" runs ItemSelectionCommand and clears both search fields; any other
                    // text only selects that item.
                    if (_applicationManager.LocalAppSettings.UseBarcode && items.Single().Barcode == entrySearch.Text)
                    {
                        var item = items.Single();
                        if (_viewModel.ItemSelectionCommand.CanExecute(item))
                            _viewModel.ItemSelectionCommand.Execute(item);

                        entrySearch.Text = string.Empty;
                        sbSearchUWP.Text = string.Empty;
                    }
                    else
                    {
                        cvItems.SelectedItem = items.Single();
                    }
                }
                else if (items.Count >= 1)
                    cvItems.SelectedItem = items.FirstOrDefault();

                // Focus moves to cvItems only when there is at least one result; an empty list
                // leaves focus where it is.
                cvItems.Focus();
            }
        }
        #endregion

        #region BarcodeScanner entryInput event

        private void OnBarcodeInput(Common.BarcodeInput e) => _viewModel.ExecuteBarcodeInput(e);
        #endregion

        #region terminalList events

        private async void ScrollTerminalListToLastItem()
        {
            await Task.Delay(50);
            // An empty list is skipped, since index itemCount - 1 would be -1.
            int itemCount = (terminalList.ItemsSource as IEnumerable<TerminalItem>).Count();
            if (itemCount > 0)
                terminalList.ScrollTo(itemCount - 1, position: ScrollToPosition.MakeVisible, animate: true);
        }
        #endregion

        #region lvItemCategories events        

        private void SelectFirstCategory()
        {
            // First() throws if the category source is empty.
            lvItemCategories.SelectedItem = (lvItemCategories.ItemsSource as IEnumerable<ItemCategory>).First();
        }
        #endregion

        #region ListView lvQuickMenu event

        private void ClearQuickMenuSelection()
        {
            lvQuickMenu.SelectedItem = null;
            lvQuickMenuBottom.SelectedItem = null;
        }

        #endregion

        #region Collection cvItems events

        private async void FocusItems()
        {
            // A selection is only filled in when none exists, so an existing choice is kept; the
            // pause lets it apply before focusing.
            if (cvItems.SelectedItem == null && cvItems.ItemsSource != null)
            {
                cvItems.SelectedItem = (cvItems.ItemsSource as ObservableCollection<TerminalItem>).FirstOrDefault();
                await Task.Delay(50);
            }

            if ((cvItems.ItemsSource as ObservableCollection<TerminalItem>)?.Count() > 0)
            {
                await Task.Delay(50);
                cvItems.Focus();
            }
        }
        #endregion

        #region search focus

        async void ToggleSearchFocus()
        {
            var searchBar = Device.RuntimePlatform == "UWP" ? sbSearchUWP : sbSearch;
            // An empty, focused search bar hands focus to cvItems; a focused bar with no results
            // has its text cleared; in every other case the search bar takes focus.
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
        }

        #endregion

        private async void SelectFirstItemAfterSearch(string foo)
        {
            await Task.Delay(100);
            cvItems.SelectedItem = (cvItems.ItemsSource as ObservableCollection<TerminalItem>).FirstOrDefault();
            cvItems.Focus();
        }

        private async void UpdateCategoriesColumn(bool showCategories)
        {
            await Task.Delay(100);
            // The width comes from _viewModel.ShowCategories, not from the showCategories
            // argument; 250 shows column 1 and 0 hides it.
            gridMainLayout.ColumnDefinitions[1].Width = _viewModel.ShowCategories ? 250 : 0;
        }

        private void UpdateSearchDelay()
        {
            this.SearchDelay = _applicationManager.LocalAppSettings.SearchDelay;
            OnPropertyChanged(nameof(SearchDelay));
            // On UWP the search observable is built again after SearchDelay changes.
            if (Device.RuntimePlatform == "UWP")
                this.setupSearchObservable();
        }

        private async void SelectFirstItem()
        {
            // The control updates run on the main thread; focus is not taken from the search bar
            // while it is focused, so typing is not interrupted.
            Device.BeginInvokeOnMainThread(
               async () =>
               {
                   var searchBar = Device.RuntimePlatform == "UWP" ? sbSearchUWP : sbSearch;

                   await Task.Delay(50);
                   cvItems.SelectedItem = cvItems.ItemsSource.OfType<TerminalItem>().FirstOrDefault();
                   if (cvItems.SelectedItem != null && !searchBar.IsFocused)
                   {
                       await Task.Delay(10);
                       cvItems.Focus();
                   }
               });
        }

        #endregion
    }
}
