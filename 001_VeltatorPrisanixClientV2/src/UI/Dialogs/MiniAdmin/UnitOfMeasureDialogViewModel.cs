using System.Threading.Tasks;
using Acr.UserDialogs;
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
            SetUpEdit(Parameter.ID > 0, "Nova jedinica mjere", "Uređivanje jedinice mjere");
        }

        protected override async Task SaveItemInternal(UnitOfMeasure item)
        {
            if (!await Validate())
                return;

            await PopulateItem(item);
            var data = _mapper.Map<UnitOfMeasureEditData>(item);
            await SendToServer("Greška prilikom spremanja jedinice mjere.",
                () => IsEdit ? _posClient.Admin_UpdateUnitOfMeasureAsync(data) : _posClient.Admin_InsertUnitOfMeasureAsync(data),
                async id =>
                {
                    item.ID = id;
                    await _databaseConfig.AsyncConnection.InsertOrReplaceAsync(item);
                });
        }

        protected override async Task DeleteItemInternal(UnitOfMeasure item)
        {
            if (await UserDialogs.Instance.ConfirmAsync($"Obrisati jedinicu mjere \"{InitialParameter.Name}\"?", "", "Da", "Ne"))
                await SendToServer("Greška prilikom brisanja jedinice mjere.", () => _posClient.Admin_DeleteUnitOfMeasureAsync(item.ID), id => _databaseConfig.AsyncConnection.DeleteAsync(item));
        }

        protected override Task PopulateItem(UnitOfMeasure item)
        {
            item.CompanyID = _settings.Company.ID;
            return Task.CompletedTask;
        }
    }
}
