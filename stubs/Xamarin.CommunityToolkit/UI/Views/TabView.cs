// Stand-in for Xamarin.CommunityToolkit's TabView, TabViewItem and TabSelectionChangedEventArgs:
// a strip of tab items over the content of the selected one; tapping a tab selects it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class TabView : ContentView
    {
        private readonly StackLayout _tabStrip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        private readonly ContentView _selectedContent = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
        /// <summary>
        /// Private in this stub, unlike XCT, whose TabView exposes it as the bindable
        /// SelectedIndex.
        /// </summary>
        private int _selectedIndex = -1;

        public TabView()
        {
            var tabItems = new ObservableCollection<TabViewItem>();
            tabItems.CollectionChanged += OnTabItemsAdded;
            TabItems = tabItems;
            Content = new StackLayout { Spacing = 0, Children = { _tabStrip, _selectedContent } };
        }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        public IList<TabViewItem> TabItems { get; }

        /// <summary>
        /// Swiping between tabs needs touch input, which nothing here has.
        /// </summary>
        public bool IsSwipeEnabled { get; set; } = true;

        private void OnTabItemsAdded(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (TabViewItem item in e.NewItems)
            {
                item.TabView = this;
                item.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Select(item)) });
                _tabStrip.Children.Add(item);
                if (item.IsSelected || _selectedIndex < 0)
                    Select(item);
            }
        }

        internal void OnItemChanged(TabViewItem item)
        {
            if (!item.IsSelected) return;
            if (TabItems.IndexOf(item) == _selectedIndex)
                _selectedContent.Content = item.Content;
            else
                Select(item);
        }

        private void Select(TabViewItem item)
        {
            var oldIndex = _selectedIndex;
            _selectedIndex = TabItems.IndexOf(item);
            foreach (var tab in TabItems)
                tab.IsSelected = tab == item;
            _selectedContent.Content = item.Content;
            if (oldIndex != _selectedIndex)
                SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(oldIndex, _selectedIndex));
        }
    }

    [ContentProperty(nameof(Content))]
    public class TabViewItem : TemplatedView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem), null);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(TabViewItem), null, propertyChanged: OnTabChanged);

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false, propertyChanged: OnTabChanged);

        internal TabView TabView { get; set; }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private static void OnTabChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var item = (TabViewItem)bindable;
            item.TabView?.OnItemChanged(item);
        }
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int oldPosition, int newPosition)
        {
            OldPosition = oldPosition;
            NewPosition = newPosition;
        }

        public int OldPosition { get; }
        public int NewPosition { get; }
    }
}
