// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.DataControls.RadListView: a scrolling
// list that builds one row view per item of ItemsSource from ItemTemplate (a view, or a
// ListViewTemplateCell wrapping one) with the item as its binding context, under a header made
// from HeaderTemplate (bound to the list's own binding context). Each row gets the ItemStyle
// border line and the LayoutDefinition's ItemLength. With load on demand in Automatic mode,
// scrolling to within LoadOnDemandBufferItemsCount rows of the end runs the LoadOnDemand user
// commands.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;
using SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode;

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView),
                propertyChanged: (b, o, n) => ((RadListView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView),
                propertyChanged: (b, o, n) => ((RadListView)b).Rebuild());

        public static readonly BindableProperty ItemStyleProperty =
            BindableProperty.Create(nameof(ItemStyle), typeof(ListViewItemStyle), typeof(RadListView),
                propertyChanged: (b, o, n) => ((RadListView)b).Rebuild());

        /// <summary>
        /// SelectionMode is only stored here, so rows can't be selected; Telerik's RadListView
        /// selects tapped items according to this mode.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(RadListView), SelectionMode.None);

        public static readonly BindableProperty IsLoadOnDemandEnabledProperty =
            BindableProperty.Create(nameof(IsLoadOnDemandEnabled), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty IsLoadOnDemandActiveProperty =
            BindableProperty.Create(nameof(IsLoadOnDemandActive), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty LoadOnDemandModeProperty =
            BindableProperty.Create(nameof(LoadOnDemandMode), typeof(LoadOnDemandMode), typeof(RadListView), LoadOnDemandMode.Automatic);

        public static readonly BindableProperty LoadOnDemandBufferItemsCountProperty =
            BindableProperty.Create(nameof(LoadOnDemandBufferItemsCount), typeof(int), typeof(RadListView), 10);

        private readonly StackLayout _rows = new StackLayout { Spacing = 0 };
        private DataTemplate _headerTemplate;
        private ListViewLinearLayout _layoutDefinition;

        public RadListView()
        {
            Content = _rows;
            Commands.CollectionChanged += (s, e) => SetCommandsBindingContext();
            Scrolled += (s, e) => LoadOnDemandIfNearEnd();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return _headerTemplate; }
            set { _headerTemplate = value; Rebuild(); }
        }

        public ListViewItemStyle ItemStyle
        {
            get { return (ListViewItemStyle)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public bool IsLoadOnDemandEnabled
        {
            get { return (bool)GetValue(IsLoadOnDemandEnabledProperty); }
            set { SetValue(IsLoadOnDemandEnabledProperty, value); }
        }

        public bool IsLoadOnDemandActive
        {
            get { return (bool)GetValue(IsLoadOnDemandActiveProperty); }
            set { SetValue(IsLoadOnDemandActiveProperty, value); }
        }

        public LoadOnDemandMode LoadOnDemandMode
        {
            get { return (LoadOnDemandMode)GetValue(LoadOnDemandModeProperty); }
            set { SetValue(LoadOnDemandModeProperty, value); }
        }

        public int LoadOnDemandBufferItemsCount
        {
            get { return (int)GetValue(LoadOnDemandBufferItemsCountProperty); }
            set { SetValue(LoadOnDemandBufferItemsCountProperty, value); }
        }

        public ObservableCollection<ListViewUserCommand> Commands { get; } = new ObservableCollection<ListViewUserCommand>();

        public ListViewLinearLayout LayoutDefinition
        {
            get { return _layoutDefinition; }
            set { _layoutDefinition = value; Rebuild(); }
        }

        private int HeaderCount => HeaderTemplate == null ? 0 : 1;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetCommandsBindingContext();
        }

        private void SetCommandsBindingContext()
        {
            foreach (var command in Commands)
                SetInheritedBindingContext(command, BindingContext);
        }

        private void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnItemsChanged;
            if (newItems is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnItemsChanged;
            Rebuild();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ItemTemplate == null)
                return;
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                    _rows.Children.Insert(HeaderCount + e.NewStartingIndex + i, CreateRow(e.NewItems[i]));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                    _rows.Children.RemoveAt(HeaderCount + e.OldStartingIndex);
            }
            else
            {
                Rebuild();
            }
        }

        private void Rebuild()
        {
            _rows.Children.Clear();
            if (HeaderTemplate != null)
                _rows.Children.Add(CreateView(HeaderTemplate, null));
            if (ItemsSource == null || ItemTemplate == null)
                return;
            // Every item gets its own view at once here, while Telerik's list builds views only
            // for the rows in sight and reuses them.
            foreach (var item in ItemsSource)
                _rows.Children.Add(CreateRow(item));
        }

        private View CreateRow(object item)
        {
            var content = CreateView(ItemTemplate, item);
            if (_layoutDefinition != null && _layoutDefinition.ItemLength > 0)
                content.HeightRequest = _layoutDefinition.ItemLength;
            var style = ItemStyle;
            if (style == null || style.BorderWidth <= 0)
                return content;
            var line = new BoxView { Color = style.BorderColor, HeightRequest = style.BorderWidth };
            var row = new StackLayout { Spacing = 0, BindingContext = item };
            row.Children.Add(style.BorderLocation == Location.Top ? line : content);
            row.Children.Add(style.BorderLocation == Location.Top ? content : line);
            return row;
        }

        private View CreateView(DataTemplate template, object item)
        {
            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : (View)content;
            if (item != null)
                view.BindingContext = item;
            return view;
        }

        private void LoadOnDemandIfNearEnd()
        {
            // Manual mode does nothing in this stub, while Telerik's list shows a button at the
            // end that loads more items when tapped.
            if (!IsLoadOnDemandEnabled || IsLoadOnDemandActive || LoadOnDemandMode != LoadOnDemandMode.Automatic)
                return;
            var viewportBottom = ScrollY + Height;
            var rowsBelow = _rows.Children.Skip(HeaderCount).Count(row => row.Y > viewportBottom);
            if (rowsBelow > LoadOnDemandBufferItemsCount)
                return;
            foreach (var command in Commands.Where(c => c.Id == CommandId.LoadOnDemand && c.Command != null))
                if (command.Command.CanExecute(null))
                    command.Command.Execute(null);
        }
    }
}
