/*
 * Drives a numeric input dialog whose submit runs a check before closing with the same NumberInput
 * it was opened with. The check blocks re-entry, handles empty input and applies an optional
 * validator, then cancels, stays open or closes.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Commands;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class NumberInputAndroidDialogViewModel : DialogViewModelBase<NumberInput>
    {
        private DelegateCommand _checkInputCommand;
        public DelegateCommand CheckInputCommand
        {
            // Can-execute reads IsActive, which disables the command while a check runs.
            get => _checkInputCommand ?? (_checkInputCommand = new DelegateCommand(
                       () => ExecuteCheckInput(),
                       () => !CheckInputCommand.IsActive));
        }

        public NumberInputAndroidDialogViewModel() : base()
        {
            // Routes every submit, Enter included, through the check instead of closing directly.
            SubmitDelegateCommand = CheckInputCommand;
        }
        public override void OnDialogOpened(Prism.Services.Dialogs.IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            SubmitOnEndKey = false;
            SubmitOnEnterKey = true;
            // Escape cancels only when the parameter permits it.
            CancelOnEscKey = Parameter.CanCancel;
        }

        private void ExecuteCheckInput()
        {
            if (CheckInputCommand.IsActive)
                return;

            CheckInputCommand.IsActive = true;
            CheckInputCommand.RaiseCanExecuteChanged();
            try
            {
                // Empty means no number and no text. Empty input that is allowed but not cancelled
                // falls through to validation.
                if (!Parameter.Value.HasValue && string.IsNullOrEmpty(Parameter.StringValue))
                {
                    if (!Parameter.AllowEmptySubmit)
                        return;

                    if (Parameter.CanCancel && Parameter.CancelOnEmpty)
                    {
                        CancelDialog();
                        return;
                    }
                }

                // A missing validator counts as a pass, and a failure keeps the dialog open.
                if (!(Parameter.ValidateInputCommand?.Invoke(Parameter.StringValue) ?? true))
                {
                    if (Parameter.ClearOnValidationFail)
                    {
                        Parameter.StringValue = null;
                        Parameter.Value = null;
                    }
                    return;
                }

                CloseDialog(Parameter);
            }
            finally
            {
                // Also runs on every early return, so the command becomes usable again.
                CheckInputCommand.IsActive = false;
                CheckInputCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
