/*
 * Edits an item and its parts in a dialog. On opening, units, categories, tax groups and candidate
 * parts are read from the local database and the item's values are preselected. The part commands
 * edit ItemParts through SelectedPart, PartQuantity and _editedPart. Saving validates, copies the
 * selections into the item and sends item and parts to the server. With the returned ID it then
 * rewrites the local item and its parts in one transaction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using ItemPartEditData = Veltator.Prisanix.ClientV2.Models.ItemPartEditData;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    /// <summary>
    /// A new or an existing item: its type, name, codes, price, unit, category and tax group (its
    /// own or the category's), and for a composite item its parts (normatives). Saved through the
    /// server, then in the local Items and ItemParts, and the terminal reloads its items.
    /// </summary>
    public class ItemDialogViewModel : AdminDialogViewModelBase<ItemEditModel, ItemDialogViewModelValidator>
    {
        private EnumKeyValue _selectedItemType;
        private UnitOfMeasure _selectedUnitOfMeasure;
        private ItemCategory _selectedCategory;
        private Tax _selectedTaxGroup;
        private ItemModel _selectedPart;
        private decimal _partQuantity = 1;
        /// <summary>
        /// Set while an existing row is being edited; the add command then updates that row instead
        /// of appending.
        /// </summary>
        private ItemPartEditData _editedPart;
        private DelegateCommand _addItemPartCommand;
        private DelegateCommand<ItemPartEditData> _editItemPartCommand;
        private DelegateCommand<ItemPartEditData> _deleteItemPartCommand;

        public IReadOnlyList<EnumKeyValue> ItemTypes { get; } = EnumHelpers.GetReadOnlyCollection<ItemType>();
        public List<UnitOfMeasure> UnitsOfMeasure { get; private set; }
        public List<ItemCategory> Categories { get; private set; }
        public List<Tax> TaxGroups { get; private set; }
        public List<ItemModel> Parts { get; private set; }
        public ObservableCollection<ItemPartEditData> ItemParts { get; } = new ObservableCollection<ItemPartEditData>();

        public EnumKeyValue SelectedItemType
        {
            get => _selectedItemType;
            // IsComposite is derived from the type, so its change is raised as well.
            set { _selectedItemType = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsComposite)); }
        }

        public UnitOfMeasure SelectedUnitOfMeasure
        {
            get => _selectedUnitOfMeasure;
            set { _selectedUnitOfMeasure = value; OnPropertyChanged(); }
        }

        public ItemCategory SelectedCategory
        {
            get => _selectedCategory;
            set { _selectedCategory = value; OnPropertyChanged(); }
        }

        public Tax SelectedTaxGroup
        {
            get => _selectedTaxGroup;
            set { _selectedTaxGroup = value; OnPropertyChanged(); }
        }

        public ItemModel SelectedPart
        {
            get => _selectedPart;
            set { _selectedPart = value; OnPropertyChanged(); }
        }

        public decimal PartQuantity
        {
            get => _partQuantity;
            set { _partQuantity = value; OnPropertyChanged(); }
        }

        public bool IsComposite => SelectedItemType?.ID == (int)ItemType.Composite;

        /// <summary>
        /// Adds the chosen part with its quantity, or changes the part being edited.
        /// </summary>
        public DelegateCommand AddItemPartCommand => _addItemPartCommand ?? (_addItemPartCommand = new DelegateCommand(() =>
        {
            // Nothing happens without a chosen part or with a quantity of zero or less.
            if (SelectedPart == null || PartQuantity <= 0)
                return;
            // A new row takes the current item's ID, which is zero for an item not yet saved;
            // saving writes the server's ID into the stored parts.
            var part = _editedPart ?? new ItemPartEditData { ItemID = Parameter.Item.ID };
            (part.PartID, part.PartName, part.PartUnitOfMeasureName, part.Quantity) = (SelectedPart.ID, SelectedPart.Name, SelectedPart.UnitOfMeasureName, PartQuantity);
            if (_editedPart == null)
                ItemParts.Add(part);
            else
                ItemParts[ItemParts.IndexOf(part)] = part;
            (_editedPart, SelectedPart, PartQuantity) = (null, null, 1);
        }));

        public DelegateCommand<ItemPartEditData> EditItemPartCommand => _editItemPartCommand ?? (_editItemPartCommand = new DelegateCommand<ItemPartEditData>(part =>
            (_editedPart, SelectedPart, PartQuantity) = (part, Parts.FirstOrDefault(x => x.ID == part.PartID), part.Quantity)));

        public DelegateCommand<ItemPartEditData> DeleteItemPartCommand => _deleteItemPartCommand ?? (_deleteItemPartCommand = new DelegateCommand<ItemPartEditData>(part => ItemParts.Remove(part)));

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            var item = Parameter.Item;
            SetUpEdit(item.ID > 0, "Novi artikl", "Uređivanje artikla");
            var connection = _databaseConfig.ConnectionWithLock;
            UnitsOfMeasure = connection.Table<UnitOfMeasure>().Where(x => !x.Archived).OrderBy(x => x.Name).ToList();
            // The "-" entry with ID 0 means no category; a null CategoryID selects it, and saving
            // turns it back into null.
            Categories = new[] { new ItemCategory { ID = 0, Name = "-" } }.Concat(connection.Table<ItemCategory>().OrderBy(x => x.Name)).ToList();
            // The "-" entry has TaxGroupID -1, and only the first Tax row of each group is kept.
            TaxGroups = new[] { new Tax { TaxGroupID = -1, Name = "-" } }.Concat(connection.Table<Tax>().ToList().GroupBy(x => x.TaxGroupID).Select(x => x.First())).ToList();
            // Composite items and the item itself are not offered, so new parts cannot be
            // composite or the item itself.
            Parts = connection.Query<ItemModel>("select * from View_Items where ItemTypeID <> ? and ID <> ? order by Name", (int)ItemType.Composite, item.ID);
            foreach (var part in connection.Query<ItemPartEditData>("select * from View_ItemParts where ItemID = ?", item.ID))
                ItemParts.Add(part);
            // An empty property name tells bindings that every property changed, refreshing all
            // the lists read above at once.
            RaisePropertyChanged(string.Empty);

            // An unknown type falls back to the first enum entry, and an unmatched tax group falls
            // back to the "-" entry.
            SelectedItemType = ItemTypes.FirstOrDefault(x => x.ID == item.ItemTypeID) ?? ItemTypes.First();
            // Null when no unarchived unit matches the item's unit.
            SelectedUnitOfMeasure = UnitsOfMeasure.FirstOrDefault(x => x.ID == item.UnitOfMeasureID);
            SelectedCategory = Categories.FirstOrDefault(x => x.ID == (item.CategoryID ?? 0));
            SelectedTaxGroup = TaxGroups.FirstOrDefault(x => x.TaxGroupID == item.TaxGroupID) ?? TaxGroups.First();
        }

        protected override async Task SaveItemInternal(ItemEditModel item)
        {
            // Nothing is mapped or sent unless validation passes.
            if (!await Validate())
                return;

            // The selections are copied into the item before mapping, so the server receives them.
            await PopulateItem(item);
            var data = _mapper.Map<ItemEditData>(item.Item);
            data.ItemParts = _mapper.Map<List<Api.ItemPartEditData>>(item.ItemParts);
            // IsEdit picks update or insert; the callback receives the ID the call returns.
            await SendToServer("Greška prilikom spremanja artikla.", () => IsEdit ? _posClient.Admin_UpdateItemAsync(data) : _posClient.Admin_InsertItemAsync(data), async id =>
            {
                item.Item.ID = id;
                // One transaction replaces the item row and its whole part list, so neither is
                // stored without the other.
                await _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
                {
                    connection.InsertOrReplace(item.Item, typeof(Item));
                    connection.Execute("delete from ItemParts where ItemID = ?", id);
                    // Part IDs are assigned locally from the current maximum: with a maximum of
                    // 41, two parts get 42 and 43; an empty table starts at 1.
                    var nextID = connection.ExecuteScalar<int>("select coalesce(max(ID), 0) from ItemParts");
                    foreach (var part in item.ItemParts)
                        connection.Insert(new ItemPart { ID = ++nextID, ItemID = id, PartID = part.PartID, Quantity = part.Quantity });
                });
                // Published after the transaction, so listeners reload items that are already
                // stored.
                _eventAggregator.GetEvent<ItemsChangedEvent>().Publish();
            });
        }

        /// <summary>
        /// A composite item is deleted with its parts.
        /// </summary>
        protected override Task DeleteItemInternal(ItemEditModel item) =>
            DeleteThroughServer($"Obrisati artikl \"{InitialParameter.Item.Name}\"?", "Greška prilikom brisanja artikla.",
                () => item.Item.ItemTypeID == (int)ItemType.Composite ? _posClient.Admin_DeleteComplexItemAsync(_mapper.Map<ItemEditData>(item.Item)) : _posClient.Admin_DeleteItemAsync(item.Item.ID),
                async id =>
                {
                    // A composite item is sent whole to its own delete call; locally the item row
                    // and its part rows are removed in one transaction.
                    await _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
                    {
                        connection.Delete<Item>(item.Item.ID);
                        connection.Execute("delete from ItemParts where ItemID = ?", item.Item.ID);
                    });
                    _eventAggregator.GetEvent<ItemsChangedEvent>().Publish();
                });

        /// <summary>
        /// With the category's tax group the item takes the tax group of its category; only a
        /// composite item keeps parts.
        /// </summary>
        protected override Task PopulateItem(ItemEditModel item)
        {
            var row = item.Item;
            row.ItemTypeID = SelectedItemType.ID;
            row.UnitOfMeasureID = SelectedUnitOfMeasure.ID;
            row.CategoryID = SelectedCategory?.ID > 0 ? SelectedCategory.ID : (int?)null;
            // Example: with IsItemCategoryTaxGroup set and a category with TaxGroupID 2 chosen, 2
            // is stored; with no category the chosen group is used, which is -1 for "-".
            row.TaxGroupID = row.IsItemCategoryTaxGroup && SelectedCategory?.ID > 0 ? SelectedCategory.TaxGroupID : SelectedTaxGroup.TaxGroupID;
            // A non-composite item sends an empty list, so saving deletes any parts it had
            // locally.
            item.ItemParts = IsComposite ? ItemParts.ToList() : new List<ItemPartEditData>();
            return Task.CompletedTask;
        }
    }
}
