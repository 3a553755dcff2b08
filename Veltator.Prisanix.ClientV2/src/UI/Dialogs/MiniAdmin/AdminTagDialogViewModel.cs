/*
 * Validates and saves invoice tags edited in a dialog. The validator requires a name of at most 50
 * characters. The view model titles the dialog as new or edit and stamps the tag with the current
 * company, location and terminal. After the server call it mirrors the result in the local
 * database.
 */
using System.Threading.Tasks;
using FluentValidation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class AdminTagDialogViewModelValidator : AbstractValidator<AdminTagDialogViewModel>
    {
        public AdminTagDialogViewModelValidator()
        {
            RuleFor(x => x.Parameter.Name).NotEmpty().WithMessage("Obavezan unos naziva oznake!").MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");
        }
    }

    /// <summary>
    /// A new or an existing invoice tag: saved through the server, then in the local Tags, which
    /// the invoice options offer; a deleted tag is kept locally marked IsDeleted.
    /// </summary>
    public class AdminTagDialogViewModel : AdminDialogViewModelBase<Tag, AdminTagDialogViewModelValidator>
    {
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // An ID above zero means an existing tag; zero or less opens the dialog as new.
            SetUpEdit(Parameter.ID > 0, "Nova oznaka računa", "Uređivanje oznake računa");
        }

        protected override Task SaveItemInternal(Tag item) =>
            SaveThroughServer<TagEditData>(item, "Greška prilikom spremanja oznake računa.", _posClient.Admin_InsertTagAsync, _posClient.Admin_UpdateTagAsync, async id =>
            {
                // The server's ID is written back first, so a new tag is stored under that key and
                // an edited one replaces its row.
                item.ID = id;
                await _databaseConfig.AsyncConnection.InsertOrReplaceAsync(item);
            });

        protected override Task DeleteItemInternal(Tag item) =>
            DeleteThroughServer($"Obrisati oznaku \"{InitialParameter.Name}\"?", "Greška prilikom brisanja oznake računa.", () => _posClient.Admin_DeleteTagAsync(item.ID), async id =>
            {
                // The row stays in the local table; it is only flagged.
                item.IsDeleted = true;
                await _databaseConfig.AsyncConnection.UpdateAsync(item);
            });

        protected override Task PopulateItem(Tag item)
        {
            item.CompanyID = _settings.Company.ID;
            item.LocationID = _settings.Location.ID;
            item.TerminalID = _settings.Terminal.ID;
            return Task.CompletedTask;
        }
    }
}
