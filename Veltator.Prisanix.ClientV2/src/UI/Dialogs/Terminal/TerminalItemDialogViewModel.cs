/*
 * View model for a dialog that adds or edits a terminal line item, plus its FluentValidation
 * rules. On opening, it sets the title and the confirm-button text from the application's terminal
 * mode and from whether the item is in free-entry mode. It also makes the save command the base
 * class's submit command. Saving waits briefly, validates, and passes the edited Parameter to
 * CloseDialog. Deleting closes the dialog with a new item whose ID is -1. Each command guards
 * itself with its own IsActive flag and raises CanExecuteChanged, so a repeated trigger while it
 * runs is ignored.
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class TerminalItemDialogViewModel : DialogViewModelBase<TerminalItem, TerminalItemDialogViewModelValidator>
    {
        DelegateCommand _saveAndCloseDialogCommand;
        /// <summary>
        /// The can-execute check reads the command's own IsActive, so the button stays disabled for
        /// as long as the execute method keeps that flag set.
        /// </summary>
        public DelegateCommand SaveAndCloseDialogCommand => _saveAndCloseDialogCommand ?? (_saveAndCloseDialogCommand = new DelegateCommand(ExecuteSaveAndCloseDialogCommand, () => !SaveAndCloseDialogCommand.IsActive));

        DelegateCommand _deleteItemCommand;
        public DelegateCommand DeleteItemCommand => _deleteItemCommand ?? (_deleteItemCommand = new DelegateCommand(ExecuteDeleteItemCommand, () => !DeleteItemCommand.IsActive));

        DelegateCommand<ItemSelectionMode?> _submitCommand;
        /// <summary>
        /// Takes the selection mode that triggered the submit; ExecuteSubmit compares it with the
        /// local settings.
        /// </summary>
        public DelegateCommand<ItemSelectionMode?> SubmitCommand => _submitCommand ?? (_submitCommand = new DelegateCommand<ItemSelectionMode?>(ExecuteSubmit, s => !SubmitCommand.IsActive));

        string title;
        public string Title
        {
            get { return title; } set
            {
                // Ordinal comparison skips the change notification when the text has not changed.
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        string confirmButtonTitle;
        public string ConfirmButtonTitle
        {
            get { return confirmButtonTitle; }
            set
            {
                if (string.Equals(confirmButtonTitle, value, StringComparison.Ordinal)) return;
                confirmButtonTitle = value;
                OnPropertyChanged(nameof(ConfirmButtonTitle));
            }
        }

        public TerminalItemDialogViewModel()
        {
            CancelOnEscKey = true;
            SubmitOnEndKey = true;
            SubmitOnEnterKey = true;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            SubmitDelegateCommand = SaveAndCloseDialogCommand;

            // Quote mode uses wording for a quote and any other mode uses wording for an invoice;
            // free-entry mode picks the adding texts, otherwise the editing ones.
            if (_applicationManager.TerminalMode == TerminalModeType.Quote)
            {
                Title = Parameter.IsFreeEntryMode ? "Dodavanje stavke na ponudu" : "Uređivanje stavke ponude";
                ConfirmButtonTitle = Parameter.IsFreeEntryMode ? "Dodaj na ponudu" : "Prihvati";
            }
            else
            {
                Title = Parameter.IsFreeEntryMode ? "Dodavanje stavke na račun" : "Uređivanje stavke računa";
                ConfirmButtonTitle = Parameter.IsFreeEntryMode ? "Dodaj na račun" : "Prihvati";
            }

            // On UWP the label is prefixed with the End-key hint.
            if (Device.RuntimePlatform == Device.UWP)
                ConfirmButtonTitle = "[END] " + ConfirmButtonTitle;
        }

        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
        }

        void ExecuteDeleteItemCommand()
        {
            // Re-entry guard: a second trigger while the flag is set returns at once.
            if (DeleteItemCommand.IsActive) return;
            DeleteItemCommand.IsActive = true;
            DeleteItemCommand.RaiseCanExecuteChanged();

            try
            {
                // The result is a fresh item with ID -1 in place of the edited Parameter.
                CloseDialog(new TerminalItem() { ID = -1 });
            }
            finally
            {
                DeleteItemCommand.IsActive = false;
                DeleteItemCommand.RaiseCanExecuteChanged();
            }
        }

        void ExecuteSubmit(ItemSelectionMode? mode)
        {
            // Proceeds only when submit is not running, a mode was passed, the item is in
            // free-entry mode, and the mode equals the ItemSelectionMode in the local app
            // settings; in every other case it returns with nothing done.
            if (!(!SubmitCommand.IsActive && mode != null && Parameter.IsFreeEntryMode && mode == _applicationManager.LocalAppSettings.ItemSelectionMode))
            {
                return;
            }
            SubmitCommand.IsActive = true;
            SubmitCommand.RaiseCanExecuteChanged();

            try
            {
                // The async void save runs only up to its first await here, so this finally clears
                // SubmitCommand.IsActive before the delayed validation and closing complete.
                ExecuteSaveAndCloseDialogCommand();
            }
            finally
            {
                SubmitCommand.IsActive = false;
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        async void ExecuteSaveAndCloseDialogCommand()
        {
            if (SaveAndCloseDialogCommand.IsActive) return;
            SaveAndCloseDialogCommand.IsActive = true;
            SaveAndCloseDialogCommand.RaiseCanExecuteChanged();

            try
            {
                // IsActive stays set during the 200 ms wait, so repeated saves in that window are
                // ignored.
                await Task.Delay(200);
                // When validation fails the dialog stays open, and finally still clears the flag.
                if (!await Validate())
                    return;

                CloseDialog(Parameter);
            }
            finally
            {
                SaveAndCloseDialogCommand.IsActive = false;
                SaveAndCloseDialogCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Quantity, name and price must be non-empty, so a default zero quantity or price fails. The
    /// two discount fields only need to be non-null, so zero discounts pass.
    /// </summary>
    public class TerminalItemDialogViewModelValidator : AbstractValidator<TerminalItemDialogViewModel>
    {
        public TerminalItemDialogViewModelValidator()
        {
            RuleFor(x => x.Parameter.Quantity).NotEmpty().WithMessage("Molimo unesite količinu!");
            RuleFor(x => x.Parameter.Name).NotEmpty().WithMessage("Molimo unesite naziv artikla!");
            RuleFor(x => x.Parameter.Price).NotEmpty().WithMessage("Molimo unesite cijenu artikla!");
            RuleFor(x => x.Parameter.DiscountAmount).NotNull().WithMessage("Molimo unesite iznos popusta!");
            RuleFor(x => x.Parameter.DiscountPercent).NotNull().WithMessage("Molimo unesite postotak popusta!");
        }
    }
}
