// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Input.RadAutoCompleteView and
// AutoComplete.SuggestionItemSelectedEventArgs: an entry (its Watermark the placeholder) whose
// Text, while it has the focus, is the SearchText that the items of ItemsSource are matched with
// (the value at TextSearchPath starting with it, ignoring case); the matches show below it through
// SuggestionItemTemplate. Picking one puts its value in Text and raises SuggestionItemSelected.
using System;
using System.Collections;
using System.Linq;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadAutoCompleteView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadAutoCompleteView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadAutoCompleteView)b).Search());

        private static readonly BindablePropertyKey SearchTextPropertyKey =
            BindableProperty.CreateReadOnly(nameof(SearchText), typeof(string), typeof(RadAutoCompleteView), null);

        public static readonly BindableProperty SearchTextProperty = SearchTextPropertyKey.BindableProperty;

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadAutoCompleteView));

        private readonly Entry _entry = new Entry();
        private readonly CollectionView _suggestions = new CollectionView { SelectionMode = SelectionMode.Single, IsVisible = false };

        public RadAutoCompleteView()
        {
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _suggestions.SelectionChanged += (s, e) => Pick(_suggestions.SelectedItem);
            Content = new StackLayout { Spacing = 0, Children = { _entry, _suggestions } };
        }

        public event EventHandler<SuggestionItemSelectedEventArgs> SuggestionItemSelected;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string TextSearchPath { get; set; }

        public DataTemplate SuggestionItemTemplate
        {
            get { return _suggestions.ItemTemplate; }
            set { _suggestions.ItemTemplate = value; }
        }

        public string Watermark
        {
            get { return _entry.Placeholder; }
            set { _entry.Placeholder = value; }
        }

        private string ValueOf(object item)
        {
            var value = TextSearchPath == null ? item : item?.GetType().GetProperty(TextSearchPath)?.GetValue(item);
            return value?.ToString() ?? "";
        }

        private void Search()
        {
            var text = _entry.IsFocused ? Text : null;
            SetValue(SearchTextPropertyKey, text);
            // Matching here is always by prefix, while Telerik's control also has a Contains
            // completion mode.
            var matches = string.IsNullOrEmpty(text) || ItemsSource == null ? new object[0]
                : ItemsSource.Cast<object>().Where(item => ValueOf(item).StartsWith(text, StringComparison.CurrentCultureIgnoreCase)).ToArray();
            _suggestions.ItemsSource = matches;
            _suggestions.IsVisible = matches.Length > 0;
        }

        private void Pick(object item)
        {
            if (item == null)
                return;
            _suggestions.SelectedItem = null;
            _entry.Unfocus();
            Text = ValueOf(item);
            SuggestionItemSelected?.Invoke(this, new SuggestionItemSelectedEventArgs(item));
        }
    }
}

namespace Telerik.XamarinForms.Input.AutoComplete
{
    public class SuggestionItemSelectedEventArgs : EventArgs
    {
        public SuggestionItemSelectedEventArgs(object dataItem)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; }
    }
}
