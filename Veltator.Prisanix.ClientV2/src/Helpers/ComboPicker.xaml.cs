/*
 * A templated view that pairs a text Entry with a Picker over CPKeyValue items and keeps one
 * selection in step with a bound integer or string key, chosen by BindAsInteger. Three paths meet
 * at SelectedItem: a key set from outside is looked up in ItemsSource by the key callbacks, a pick
 * in the picker writes its key back and refreshes TextEntry, and typed text is matched against
 * ShowValue. The _changeTriggeredBy field marks which path is running so the others do not echo it
 * back. Subclasses fill the list by overriding LoadCPKeyValues and accept typed text by overriding
 * OkToAddToList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class ComboPicker : ContentView
    {
        /// <summary>
        /// Records which side started the current selection change; NotTriggeredYet means no change
        /// is in progress.
        /// </summary>
        private enum ChangeTriggeredBy
        {
            NotTriggeredYet,
            TriggeredByOutside,
            TriggeredByPicker
        }
        /// <summary>
        /// When false, leaving the entry with unmatched text does nothing; when true, the user is
        /// asked whether to add the text.
        /// </summary>
        public static readonly BindableProperty AllowManualTextEntryProperty =
            BindableProperty.Create(nameof(AllowManualTextEntry), typeof(bool), typeof(ComboPicker), false,
                BindingMode.TwoWay);

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired),
            typeof(bool), typeof(ComboPicker), false, BindingMode.TwoWay);

        /// <summary>
        /// Default true, so the picker writes and restores BindingIntKey; false switches both to
        /// BindingStringKey.
        /// </summary>
        public static readonly BindableProperty BindAsIntegerProperty = BindableProperty.Create(
            nameof(BindAsInteger), typeof(bool), typeof(ComboPicker), true, BindingMode.TwoWay);

        /// <summary>
        /// Both key properties are two-way and have change callbacks that look the new key up in
        /// ItemsSource.
        /// </summary>
        public static readonly BindableProperty BindingIntKeyProperty = BindableProperty.Create(
            nameof(BindingIntKey), typeof(int), typeof(ComboPicker), 0, BindingMode.TwoWay, null, BindingIntChanged);

        public static readonly BindableProperty BindingStringKeyProperty = BindableProperty.Create(
            nameof(BindingStringKey), typeof(string), typeof(ComboPicker), "", BindingMode.TwoWay, null,
            BindingStringChanged);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
            typeof(string), typeof(ComboPicker), "", BindingMode.TwoWay);

        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
            typeof(int), typeof(ComboPicker), 100, BindingMode.TwoWay);

        /// <summary>
        /// Typed as IList, but every lookup in this class needs a List&lt;CPKeyValue&gt;; with any
        /// other list, key and text changes leave SelectedItem alone.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IList), typeof(ComboPicker), null, BindingMode.OneWay);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem),
            typeof(object), typeof(ComboPicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex),
            typeof(int), typeof(ComboPicker), -1, BindingMode.OneWay);

        /// <summary>
        /// _showEntry and _showPicker start as true and false, and the ShowEntry setter keeps them
        /// opposite.
        /// </summary>
        private bool _showEntry = true;

        private string _textEntry = "";

        private Entry _templateEntry;

        private Picker _templatePicker;

        private bool _showPicker;

        private Command _openCloseCommand;

        private int _buildFlag;

        private List<CPKeyValue> _pickerChoices = new List<CPKeyValue>();

        private ChangeTriggeredBy _changeTriggeredBy = ChangeTriggeredBy.NotTriggeredYet;

        public ComboPicker()
        {
            OpenCloseCommand = new Command(OpenClosePicker);
            // LoadComboboxChoices calls the virtual LoadCPKeyValues from this constructor, so a
            // subclass override runs before the subclass constructor body and cannot rely on
            // fields that body sets.
            LoadComboboxChoices();
            // If the resource is not a Style, the as-cast leaves Style null.
            Style = Application.Current.Resources["S_ComboPicker"] as Style;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Template parts may be missing; each handler is attached only when its part is found,
            // and a missing picker leaves _templatePicker null, which the null checks elsewhere
            // skip.
            _templateEntry = GetTemplateChild("ctrlTextbox") as Entry;
            if (_templateEntry != null) _templateEntry.Unfocused += _templateEntry_Unfocused;

            _templatePicker = GetTemplateChild("cboPick1") as Picker;
            if (_templatePicker == null) return;
            _templatePicker.SelectedIndexChanged += _templatePicker_SelectedIndexChanged;
            _templatePicker.Unfocused += _templatePicker_Unfocused;
        }

        private void _templatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the picker always switches the view back to the text entry.
            ShowEntry = true;
        }

        public bool AllowManualTextEntry
        {
            get => (bool)GetValue(AllowManualTextEntryProperty);
            set
            {
                if (AllowManualTextEntry == value) return;
                SetValue(AllowManualTextEntryProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Offers to add typed text only when manual entry is allowed, the text is not blank and
        /// SelectedItem is null, which the TextEntry setter leaves when the text matches no
        /// ShowValue.
        /// </summary>
        private async void _templateEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (!AllowManualTextEntry) return;

            if (string.IsNullOrWhiteSpace(TextEntry)) return;
            if (SelectedItem != null) return;

            // The alert is shown from the top page of the main page's navigation stack, or from
            // the main page itself when the stack is empty.
            Page curPage = Application.Current.MainPage;
            if (curPage.Navigation.NavigationStack.Count > 0)
            {
                var index = curPage.Navigation.NavigationStack.Count - 1;
                curPage = curPage.Navigation.NavigationStack[index];
            }

            if (curPage == null) return;

            var tryToAddText = TextEntry.Trim();
            var answerIsYes = await curPage.DisplayAlert("Not in list",
                tryToAddText + " not found in list." + Environment.NewLine + "Ok to Add it?", "yes", "no");
            if (answerIsYes)
            {
                // On yes, the trimmed text is stored without raising a change, so no new lookup
                // runs, and the subclass hook decides how to add it.
                _textEntry = tryToAddText;
                OkToAddToList(tryToAddText);
            }
        }

        /// <summary>
        /// The base does nothing, so without an override answering yes only trims the stored text;
        /// an override that adds the item can then call EntryAddedToList to refresh and select it.
        /// </summary>
        protected virtual void OkToAddToList(string textNotFoundInList)
        {

        }

        protected void EntryAddedToList()
        {
            //update the list in the picker
            if (_templatePicker != null)
            {
                // Keys are saved before the source swap and written back after it; the key setters
                // ignore equal values, so the write has an effect only if the swap changed the
                // key.
                var bindInt = BindingIntKey;
                var bindString = BindingStringKey;
                // ReSharper disable once RedundantCast.0
                _templatePicker.ItemsSource = (IList)new List<CPKeyValue>();
                _templatePicker.ItemsSource = ItemsSource;
                if (BindAsInteger) BindingIntKey = bindInt;
                else BindingStringKey = bindString;
            }

            var selectedItems = ItemsSource as List<CPKeyValue>;

            //set selected to the item just added
            var newPick = selectedItems?.FirstOrDefault(s => s.ShowValue == TextEntry);
            if (newPick != null) SelectedItem = newPick;
        }

        public bool ShowEntry
        {
            get => _showEntry;
            private set
            {
                if (_showEntry == value) return;
                _showEntry = value;
                // Keeps ShowPicker the inverse of ShowEntry, so only one of the two flags is ever
                // true.
                ShowPicker = !_showEntry;
                OnPropertyChanged();
            }
        }

        public bool ShowPicker
        {
            get => _showPicker;
            private set
            {
                if (_showPicker == value) return;
                _showPicker = value;
                OnPropertyChanged();
            }
        }

        public Command OpenCloseCommand
        {
            get => _openCloseCommand;
            set
            {
                if (Equals(_openCloseCommand, value)) return;
                _openCloseCommand = value;
                OnPropertyChanged();
            }
        }

        private void OpenClosePicker(object s)
        {
            // Toggles between entry and picker; when the picker becomes visible it is given focus.
            ShowEntry = !ShowEntry;
            if (ShowPicker)
                _templatePicker?.Focus();
        }

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set
            {
                if (IsRequired == value) return;
                SetValue(IsRequiredProperty, value);
                OnPropertyChanged();
            }
        }

        private void _templatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A change with no owner is taken as the user's pick and claimed; a nested event
            // during that pick returns at once; during an outside change the handler runs but
            // writes no key.
            if (_changeTriggeredBy == ChangeTriggeredBy.NotTriggeredYet) _changeTriggeredBy = ChangeTriggeredBy.TriggeredByPicker;
            else if (_changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker) return;
            
            // Without a CPKeyValue selection a blank one is used, so a cleared selection sets the
            // key to 0 or an empty string and empties the text.
            var selectedValue = SelectedItem as CPKeyValue ?? new CPKeyValue
            {
                IntKey = 0,
                StringKey = "",
                ShowValue = ""
            };

            if (_changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker)
            {
                // Writing the key while the flag is TriggeredByPicker makes BindingIntChanged or
                // BindingStringChanged return early, so this write does not start another lookup.
                if (BindAsInteger) BindingIntKey = selectedValue.IntKey;
                else BindingStringKey = selectedValue.StringKey;
            }

            ShowEntry = true;
            // The field is set directly and only the change is raised, which skips the setter's
            // ShowValue lookup that would otherwise reassign SelectedItem.
            _textEntry = selectedValue.ShowValue;
            OnPropertyChanged(nameof(TextEntry));

            // Only the pick path resets here; outside changes are reset by the key callbacks after
            // their lookup.
            if (_changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker)
                _changeTriggeredBy = ChangeTriggeredBy.NotTriggeredYet;
        }
        public string TextEntry
        {
            get => _textEntry;
            set
            {
                // Equal text by ordinal comparison, or a change between two blank values such as
                // null to a space, does nothing.
                if (string.Equals(_textEntry, value, StringComparison.Ordinal)) return;
                if (string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(_textEntry)) return;
                if (_textEntry == value) return;
                _textEntry = value;
                OnPropertyChanged();

                //we are not done updating the SelectedItem yet this fires
                //   but then _templatePicker_SelectedIndexChanged sets _textEntry again
                if (_changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker) return;

                //update the SelectedItem with any values that otherwise might be updating through ShowValue
                if (!(ItemsSource is List<CPKeyValue> selectedItems) || selectedItems.Count == 0) return;
                // Matching is exact and case-sensitive: "Red" selects an item shown as "Red",
                // while "red" sets SelectedItem to null, which also lets the unfocus handler offer
                // to add it.
                var newPick = selectedItems.FirstOrDefault(s => s.ShowValue == value);
                if (newPick != null) SelectedItem = newPick;
                else
                    SelectedItem = null;
            }
        }
        #region BuildCombobox
        public bool BindAsInteger
        {
            get => (bool)GetValue(BindAsIntegerProperty);
            set
            {
                if (BindAsInteger == value) return;
                SetValue(BindAsIntegerProperty, value);
                OnPropertyChanged();
            }
        }

        public int BindingIntKey
        {
            get => (int)GetValue(BindingIntKeyProperty);
            set
            {
                if (BindingIntKey == value) return;
                SetValue(BindingIntKeyProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs only when the stored value really changes. Changes made by the picker path are
        /// ignored; others are marked TriggeredByOutside during the lookup, so the picker events it
        /// causes update the text without writing the key back, and then the flag is cleared.
        /// </summary>
        private static void BindingIntChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ComboPicker ctrl)) return;
            if (ctrl._changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker) return;
            ctrl._changeTriggeredBy = ChangeTriggeredBy.TriggeredByOutside;
            if (newValue is int newInt) IntChanged(ctrl, newInt);
            ctrl._changeTriggeredBy = ChangeTriggeredBy.NotTriggeredYet;
        }

        private static void IntChanged(ComboPicker ctrl, int newValue)
        {
            if (!(ctrl.ItemsSource is List<CPKeyValue> selectedItems) || selectedItems.Count == 0) return;
            // Looks up by the property, which already holds newValue. Example: with items keyed 1
            // and 2, setting the key to 2 selects the second item, while 5 sets SelectedItem to
            // null.
            var newPick = selectedItems.FirstOrDefault(s => s.IntKey == ctrl.BindingIntKey);
            if (newPick != null) ctrl.SelectedItem = newPick;
            else
                ctrl.SelectedItem = null;
            ctrl._changeTriggeredBy = ChangeTriggeredBy.NotTriggeredYet;
        }

        public string BindingStringKey
        {
            get => (string)GetValue(BindingStringKeyProperty);
            set
            {
                if (string.Equals(BindingStringKey, value, StringComparison.Ordinal)) return;
                SetValue(BindingStringKeyProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same flow as BindingIntChanged for the string key; a non-string new value reaches
        /// StringChanged as null.
        /// </summary>
        private static void BindingStringChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ComboPicker ctrl)) return;
            if (ctrl._changeTriggeredBy == ChangeTriggeredBy.TriggeredByPicker) return;
            ctrl._changeTriggeredBy = ChangeTriggeredBy.TriggeredByOutside;

            StringChanged(ctrl, newValue as string);
            ctrl._changeTriggeredBy = ChangeTriggeredBy.NotTriggeredYet;
        }

        private static void StringChanged(ComboPicker ctrl, string newValue)
        {
            if (!(ctrl.ItemsSource is List<CPKeyValue> selectedItems) || selectedItems.Count == 0) return;
            // Ordinal equality against the stored key; items from LoadEnumChoices keep an empty
            // StringKey, so an empty key matches the first of them.
            var newPick = selectedItems.FirstOrDefault(s => s.StringKey == ctrl.BindingStringKey);
            if (newPick != null) ctrl.SelectedItem = newPick;
            else
                ctrl.SelectedItem = null;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (string.Equals(Title, value, StringComparison.Ordinal)) return;
                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                if (MaxLength == value) return;
                SetValue(MaxLengthProperty, value);
                OnPropertyChanged();
            }
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value)) return;
                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                if (Equals(SelectedItem, value)) return;
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged();
            }
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set
            {
                if (SelectedIndex == value) return;
                SetValue(SelectedIndexProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Any new value reloads the choices, so a binding can rebuild the list by changing this
        /// number; setting the same value does nothing.
        /// </summary>
        public int BuildFlag
        {
            get => _buildFlag;
            set
            {
                if (_buildFlag == value) return;
                _buildFlag = value;
                OnPropertyChanged();
                LoadComboboxChoices();
            }
        }
        private void LoadComboboxChoices()
        {
            // A fresh list is handed to LoadCPKeyValues to fill; ItemsSource is replaced only when
            // at least one choice was added, so an empty load keeps the previous source.
            PickerChoices = new List<CPKeyValue>();

            LoadCPKeyValues();

            if (PickerChoices.Count > 0)
                ItemsSource = PickerChoices;
        }
        /// <summary>
        /// Override point for filling PickerChoices, for example with LoadEnumChoices; the base
        /// adds nothing.
        /// </summary>
        protected virtual void LoadCPKeyValues()
        {
        }

        protected void LoadEnumChoices<T>()
        {
            LoadEnumChoices<T>(new List<int>());
        }

        /// <summary>
        /// Appends one choice per value of enum T to the current PickerChoices, skipping values
        /// whose int is in ignoreThese; a non-enum T adds nothing. Each choice gets the value as
        /// IntKey and RecOrigin and its spaced name as ShowValue, with StringKey left empty. The
        /// (int) unboxing needs an int-based enum and throws InvalidCastException for other
        /// underlying types.
        /// </summary>
        protected void LoadEnumChoices<T>(List<int> ignoreThese)
        {
            // Load all values
            if (!typeof(T).IsEnum) return;

            foreach (var suit in typeof(T).GetEnumValues())
            {
                // if specified to ignore some, then ignore them
                if (ignoreThese == null || ignoreThese.Count == 0)
                    PickerChoices.Add(new CPKeyValue
                    {
                        IntKey = (int)suit,
                        ShowValue = CamelCaseString(suit.ToString()),
                        RecOrigin = suit
                    });
                else
                {
                    if (ignoreThese.Contains((int)suit)) continue;
                    PickerChoices.Add(new CPKeyValue
                    {
                        IntKey = (int)suit,
                        ShowValue = CamelCaseString(suit.ToString()),
                        RecOrigin = suit
                    });
                }
            }
        }

        /// <summary>
        /// Turns an identifier into words: underscores become spaces, and a space goes before an
        /// inner capital that is followed by a non-capital. Example: "DeliveryNote" gives "Delivery
        /// Note", since only the N follows a letter; "Due_Date" gives "Due Date". Null or blank
        /// input gives an empty string.
        /// </summary>
        public static string CamelCaseString(string changeThis)
        {
            if (string.IsNullOrWhiteSpace(changeThis)) return "";
            changeThis = changeThis.Replace("_", " ");
            return Regex.Replace(changeThis, @"(\B[A-Z]+?(=[A-Z][^A-Z])|\B[A-Z]+?(?=[^A-Z]))", " $1");
        }
        public List<CPKeyValue> PickerChoices
        {
            get => _pickerChoices;
            protected set
            {
                if (Equals(PickerChoices, value)) return;
                _pickerChoices = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }
}
