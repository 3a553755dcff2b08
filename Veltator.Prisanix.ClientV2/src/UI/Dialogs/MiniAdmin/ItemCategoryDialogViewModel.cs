/*
 * Edits an item category in a dialog. On opening, the tax-group and location lists are read from
 * the local database and the current values are preselected. The selections flow back into
 * Parameter: the tax group at once through its setter, the location only in PopulateItem. The
 * validator requires a name of at most 100 characters and a tax group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class ItemCategoryDialogViewModelValidator : AbstractValidator<ItemCategoryDialogViewModel>
    {
        public ItemCategoryDialogViewModelValidator()
        {
            RuleFor(x => x.Parameter.Name).NotEmpty().WithMessage("Obavezan unos naziva kategorije!").MaximumLength(100).WithMessage("Dozvoljen je unos do 100 znakova!");
            RuleFor(x => x.Parameter.TaxGroupID).NotNull().WithMessage("Obavezan odabir porezne grupe!");
        }
    }

    /// <summary>
    /// A new or an existing item category: its name, tax group and the location it is visible on
    /// ("Sve lokacije": every location). Saved through the server, then in the local
    /// ItemCategories, and the terminal reloads its categories.
    /// </summary>
    public class ItemCategoryDialogViewModel : AdminDialogViewModelBase<ItemCategoryInfo, ItemCategoryDialogViewModelValidator>
    {
        private Tax _selectedTaxGroup;
        private Location _selectedLocation;
        private DelegateCommand _validateCommand;

        public List<Tax> TaxGroups { get; private set; }

        public List<Location> Locations { get; private set; }

        public Tax SelectedTaxGroup
        {
            get => _selectedTaxGroup;
            // Writing the tax group ID into Parameter here lets the validator's NotNull rule see
            // the choice; a null selection clears it.
            set { _selectedTaxGroup = value; Parameter.TaxGroupID = value?.TaxGroupID; OnPropertyChanged(); }
        }

        public Location SelectedLocation
        {
            get => _selectedLocation;
            set { _selectedLocation = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The layout shows Spremi by it.
        /// </summary>
        public bool CanPrint => true;

        /// <summary>
        /// Runs validation so its errors show; the returned result is dropped.
        /// </summary>
        public DelegateCommand ValidateCommand => _validateCommand ?? (_validateCommand = new DelegateCommand(async () => await Validate()));

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            SetUpEdit(Parameter.ID > 0, "Nova kategorija", "Uređivanje kategorije");
            var connection = _databaseConfig.ConnectionWithLock;
            // Tax rows share group IDs, so only the first row of each group is kept: rows with
            // groups 1, 1 and 2 give two entries.
            TaxGroups = connection.Table<Tax>().ToList().GroupBy(x => x.TaxGroupID).Select(x => x.First()).ToList();
            // ID 0 is the every-location entry; a null LocationID selects it below, and saving
            // turns it back into null.
            Locations = new[] { new Location { ID = 0, Name = "Sve lokacije" } }.Concat(connection.Table<Location>().ToList()).ToList();
            // These lists have no notifying setters, so bindings are told to reread them.
            RaisePropertyChanged(nameof(TaxGroups));
            RaisePropertyChanged(nameof(Locations));
            SelectedTaxGroup = TaxGroups.FirstOrDefault(x => x.TaxGroupID == Parameter.TaxGroupID);
            // LocationID must be null or the ID of a local location, since First throws when
            // nothing matches.
            SelectedLocation = Locations.First(x => x.ID == (Parameter.LocationID ?? 0));
        }

        protected override Task SaveItemInternal(ItemCategoryInfo item) =>
            SaveThroughServer<ItemCategoryEditData>(item, "Greška prilikom spremanja kategorije.", _posClient.Admin_InsertItemCategoryAsync, _posClient.Admin_UpdateItemCategoryAsync, async id =>
            {
                item.ID = id;
                // The view model's info type is mapped to the stored ItemCategory row.
                await _databaseConfig.AsyncConnection.InsertOrReplaceAsync(_mapper.Map<ItemCategory>(item));
                // Publishing tells listeners to reload categories after the local write.
                _eventAggregator.GetEvent<ItemCategoriesChangedEvent>().Publish();
            });

        protected override Task DeleteItemInternal(ItemCategoryInfo item) =>
            DeleteThroughServer($"Obrisati kategoriju \"{InitialParameter.Name}\"?", "Greška prilikom brisanja kategorije.", () => _posClient.Admin_DeleteItemCategoryAsync(item.ID), async id =>
            {
                // Unlike tags, the category row is removed from the local table.
                await _databaseConfig.AsyncConnection.DeleteAsync<ItemCategory>(item.ID);
                _eventAggregator.GetEvent<ItemCategoriesChangedEvent>().Publish();
            });

        protected override Task PopulateItem(ItemCategoryInfo item)
        {
            item.CompanyID = _settings.Company.ID;
            item.LocationID = SelectedLocation.ID == 0 ? null : SelectedLocation.ID;
            return Task.CompletedTask;
        }
    }
}
