using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    /// <summary>
    /// Edits the header and footer texts of a location's invoices and quotations; the server
    /// stores them, and the local row (and the current location's settings) take what it stored,
    /// so the next receipt prints them.
    /// </summary>
    public class LocationsDialogViewModel : AdminDialogViewModelBase<LocationCompanyModel, InlineValidator<LocationsDialogViewModel>>
    {
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            SetUpEdit(true, null, "Tekst na vrhu/dnu računa: " + Parameter.Location.CodePlusName);
        }

        protected override Task SaveItemInternal(LocationCompanyModel item) => SendToServer("Greška prilikom spremanja teksta računa.",
            () => _posClient.Admin_UpdateLocationHeaderFooterAsync(_mapper.Map<Api.LocationEditData>(item.Location)),
            async id =>
            {
                var location = await _databaseConfig.AsyncConnection.FindAsync<Location>(id);
                _mapper.Map((await _posClient.GetLocationsByCompanyIDAsync()).First(x => x.ID == id), location);
                await _databaseConfig.AsyncConnection.UpdateAsync(location);
                if (_settings.Location?.ID == id)
                    _settings.Location = location;
            });

        protected override Task DeleteItemInternal(LocationCompanyModel item) => Task.CompletedTask;

        protected override Task PopulateItem(LocationCompanyModel item) => Task.CompletedTask;
    }
}
