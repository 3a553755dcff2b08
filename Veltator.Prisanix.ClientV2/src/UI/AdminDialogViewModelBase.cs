using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CloneExtensions;
using FluentValidation;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// A mini-admin dialog that saves or deletes the item it is opened with. InitialParameter is
    /// a copy of the item as it was when the dialog opened.
    /// </summary>
    public abstract class AdminDialogViewModelBase<TItem, TValidator> : DialogViewModelBase<TItem, TValidator> where TValidator : IValidator, new()
    {
        private bool _isEdit;
        private string _dialogTitle;
        private DelegateCommand _saveItemCommand;
        private DelegateCommand _deleteItemCommand;

        public TItem InitialParameter { get; private set; }

        public bool IsEdit
        {
            get => _isEdit;
            set { _isEdit = value; OnPropertyChanged(); }
        }

        public string DialogTitle
        {
            get => _dialogTitle;
            set { _dialogTitle = value; OnPropertyChanged(); }
        }

        public DelegateCommand SaveItemCommand => _saveItemCommand ?? (_saveItemCommand = new DelegateCommand(async () => await ExecuteSaveItem(Parameter), () => !SaveItemCommand.IsActive));

        public DelegateCommand DeleteItemCommand => _deleteItemCommand ?? (_deleteItemCommand = new DelegateCommand(async () => await Execute(DeleteItemCommand, () => DeleteItemInternal(Parameter)), () => !DeleteItemCommand.IsActive));

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            InitialParameter = Parameter.GetClone();
        }

        /// <summary>
        /// Enter saves and Esc cancels; IsEdit and the title say whether the item is new.
        /// </summary>
        protected void SetUpEdit(bool isEdit, string newTitle, string editTitle)
        {
            SubmitOnEnterKey = true;
            CancelOnEscKey = true;
            SubmitDelegateCommand = SaveItemCommand;
            IsEdit = isEdit;
            DialogTitle = isEdit ? editTitle : newTitle;
        }

        protected Task ExecuteSaveItem(TItem item) => Execute(SaveItemCommand, () => SaveItemInternal(item));

        /// <summary>
        /// Runs the action once at a time: the command is inactive until it ends.
        /// </summary>
        protected async Task Execute(DelegateCommand command, Func<Task> action)
        {
            if (command.IsActive)
                return;

            command.IsActive = true;
            command.RaiseCanExecuteChanged();
            try
            {
                await action();
            }
            finally
            {
                command.IsActive = false;
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Sends the change through the server's Admin_ operation; when the server accepts it,
        /// writes it locally (given the key the server answered) and closes the dialog with the
        /// item. A refusal shows the server's message, a failure the connection message, and the
        /// dialog stays open.
        /// </summary>
        protected async Task SendToServer(string failureMessage, Func<Task<ServerResponseData>> send, Func<int, Task> saveLocally)
        {
            try
            {
                ServerResponseData response;
                using (UserDialogsHelper.DelayedLoadingDialog("Spremanje...", 500, true))
                    response = await send();

                if (response.Error == true)
                {
                    await UserDialogs.Instance.AlertAsync(response.Message ?? "", "Greška", "U redu");
                    return;
                }
                await saveLocally(response.ID ?? 0);
                CloseDialog();
            }
            catch (Exception exc)
            {
                var smex = new SimpleMessageException(failureMessage + " Molimo provjerite vezu na internet i pokušajte ponovo.", exc);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                smex.LogException();
            }
        }

        /// <summary>
        /// Validates the dialog, fills the item in, and sends it to the server's insert or update
        /// (as IsEdit says), then SendToServer goes on.
        /// </summary>
        protected async Task SaveThroughServer<TEditData>(TItem item, string failureMessage, Func<TEditData, Task<ServerResponseData>> insert, Func<TEditData, Task<ServerResponseData>> update, Func<int, Task> saveLocally)
        {
            if (!await Validate())
                return;

            await PopulateItem(item);
            var data = _mapper.Map<TEditData>(item);
            await SendToServer(failureMessage, () => IsEdit ? update(data) : insert(data), saveLocally);
        }

        /// <summary>
        /// Asks first, then deletes through the server and SendToServer goes on.
        /// </summary>
        protected async Task DeleteThroughServer(string question, string failureMessage, Func<Task<ServerResponseData>> delete, Func<int, Task> deleteLocally)
        {
            if (await UserDialogs.Instance.ConfirmAsync(question, "", "Da", "Ne"))
                await SendToServer(failureMessage, delete, deleteLocally);
        }

        protected abstract Task SaveItemInternal(TItem item);

        protected virtual Task SaveItemAlternateInternal(TItem item) => Task.CompletedTask;

        protected abstract Task DeleteItemInternal(TItem item);

        protected abstract Task PopulateItem(TItem item);
    }
}
