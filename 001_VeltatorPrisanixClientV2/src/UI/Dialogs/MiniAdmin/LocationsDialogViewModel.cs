using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;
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
        public LocationsDialogViewModel()
        {
            SubmitOnEndKey = true;
            SubmitDelegateCommand = new Prism.Commands.DelegateCommand(async () => await ExecuteSaveItem(Parameter));
        }

        public override void OnDialogOpened(Prism.Services.Dialogs.IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            DialogTitle = "Tekst na vrhu/dnu računa: " + Parameter.Location.CodePlusName;
            IsEdit = true;
        }

        protected override async Task SaveItemInternal(LocationCompanyModel item)
        {
            try
            {
                ServerResponseData serverResponseData;
                Api.LocationEditData serverLocation = null;
                using (UserDialogsHelper.DelayedLoadingDialog("Spremanje teksta računa..."))
                {
                    serverResponseData = await _posClient.Admin_UpdateLocationHeaderFooterAsync(_mapper.Map<Api.LocationEditData>(item.Location));
                    if (!serverResponseData.Error.Value)
                        serverLocation = (await _posClient.GetLocationsByCompanyIDAsync()).First(x => x.ID == item.Location.ID);
                }

                if (serverResponseData.Error.Value)
                {
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                    return;
                }

                var location = await _databaseConfig.AsyncConnection.FindAsync<Location>(item.Location.ID);
                _mapper.Map(serverLocation, location);
                await _databaseConfig.AsyncConnection.UpdateAsync(location);
                if (_settings.Location?.ID == location.ID)
                    _settings.Location = location;

                CloseDialog();
            }
            catch (Exception ex)
            {
                var smex = new SimpleMessageException("Greška prilikom spremanja teksta računa. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                LogHelpers.LogException(smex);
            }
        }

        protected override Task DeleteItemInternal(LocationCompanyModel item) => Task.CompletedTask;

        protected override Task PopulateItem(LocationCompanyModel item) => Task.CompletedTask;
    }
}
