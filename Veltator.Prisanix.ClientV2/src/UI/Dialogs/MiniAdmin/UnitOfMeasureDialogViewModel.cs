/*
 * The validator checks the unit's name, and opening picks the new or edit title from the ID.
 * Saving and deleting are handed to the admin base's server helpers, and the local table follows
 * in the callbacks they run. PopulateItem stamps the company on the item.
 */
using System.Threading.Tasks;
using FluentValidation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class UnitOfMeasureDialogViewModelValidator : AbstractValidator<UnitOfMeasureDialogViewModel>
    {
        public UnitOfMeasureDialogViewModelValidator()
        {
            // The name must be non-empty and at most 20 characters, and each rule has its own
            // message.
            RuleFor(x => x.Parameter.Name).NotEmpty().WithMessage("Obavezan unos oznake jedinice mjere!").MaximumLength(20).WithMessage("Dozvoljen je unos do 20 znakova!");
        }
    }

    /// <summary>
    /// A new or an existing unit of measure: saved through the server, then in the local
    /// UnitsOfMeasure, which the item dialog offers.
    /// </summary>
    public class UnitOfMeasureDialogViewModel : AdminDialogViewModelBase<UnitOfMeasure, UnitOfMeasureDialogViewModelValidator>
    {
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Only a unit with an ID above zero already exists, so the flag is true only when
            // editing.
            SetUpEdit(Parameter.ID > 0, "Nova jedinica mjere", "Uređivanje jedinice mjere");
        }

        protected override Task SaveItemInternal(UnitOfMeasure item) =>
            SaveThroughServer<UnitOfMeasureEditData>(item, "Greška prilikom spremanja jedinice mjere.", _posClient.Admin_InsertUnitOfMeasureAsync, _posClient.Admin_UpdateUnitOfMeasureAsync, async id =>
            {
                // The ID given to the callback replaces the item's, so the local row is stored
                // under the same ID.
                item.ID = id;
                await _databaseConfig.AsyncConnection.InsertOrReplaceAsync(item);
            });

        /// <summary>
        /// The question names the unit as it was opened (InitialParameter), not as it was edited.
        /// </summary>
        protected override Task DeleteItemInternal(UnitOfMeasure item) =>
            DeleteThroughServer($"Obrisati jedinicu mjere \"{InitialParameter.Name}\"?", "Greška prilikom brisanja jedinice mjere.", () => _posClient.Admin_DeleteUnitOfMeasureAsync(item.ID), id => _databaseConfig.AsyncConnection.DeleteAsync(item));

        protected override Task PopulateItem(UnitOfMeasure item)
        {
            item.CompanyID = _settings.Company.ID;
            return Task.CompletedTask;
        }
    }
}
