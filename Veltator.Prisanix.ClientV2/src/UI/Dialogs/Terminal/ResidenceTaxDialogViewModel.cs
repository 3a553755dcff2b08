/*
 * Backs a dialog that edits the start date, end date and English-message flag of a ResidenceTax
 * held in the base class's Parameter, and checks them with the FluentValidation rules at the
 * bottom. Typed date text lives in StartDateString and EndDateString, apart from the dates in
 * Parameter. ValidateAndSetMinMaxNull reconciles the two, clamps the dates into a window of one
 * year either side of today and keeps the end at least a day after the start. Apply runs that step
 * and closes the dialog with Parameter only when the first validation passed. Most commands guard
 * themselves with IsActive so a second call while one runs is ignored.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Prism.Commands;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class ResidenceTaxDialogViewModel : DialogViewModelBase<ResidenceTax, ResidenceTaxViewModelValidator>
    {
        private DelegateCommand _calculateResidenceTaxCommand;
        /// <summary>
        /// Created on first access. The can-execute check reads the command's own IsActive, so a
        /// bound button is disabled while the handler runs and re-enabled when it raises
        /// CanExecuteChanged again.
        /// </summary>
        public DelegateCommand CalculateResidenceTaxCommand =>
            _calculateResidenceTaxCommand ?? (_calculateResidenceTaxCommand = new DelegateCommand(ExecuteCalculateResidenceTaxCommand, () => !CalculateResidenceTaxCommand.IsActive));

        private DelegateCommand _applyResidenceTaxCommand;
        public DelegateCommand ApplyResidenceTaxCommand =>
            _applyResidenceTaxCommand ?? (_applyResidenceTaxCommand = new DelegateCommand(ExecuteApplyResidenceTaxCommand, () => !ApplyResidenceTaxCommand.IsActive));

        private DelegateCommand _clearStartDateCommand;
        public DelegateCommand ClearStartDateCommand =>
            _clearStartDateCommand ?? (_clearStartDateCommand = new DelegateCommand(ExecuteClearStartDate, () => !ClearStartDateCommand.IsActive));

        private DelegateCommand _clearEndDateCommand;
        public DelegateCommand ClearEndDateCommand =>
            _clearEndDateCommand ?? (_clearEndDateCommand = new DelegateCommand(ExecuteClearEndDate, () => !ClearEndDateCommand.IsActive));

        private DelegateCommand _datePickerAcceptCancelCommand;
        public DelegateCommand DatePickerAcceptCancelCommand =>
            _datePickerAcceptCancelCommand ?? (_datePickerAcceptCancelCommand = new DelegateCommand(ExecuteDatePickerAcceptCancel));
        
        private DelegateCommand _imageButtonClickedCommand;
        public DelegateCommand ImageButtonClickedCommand =>
            _imageButtonClickedCommand ?? (_imageButtonClickedCommand = new DelegateCommand(ExecuteImageButtonClicked));

        private DelegateCommand _toggleIncludeMessageInEnglishCommand;
        public DelegateCommand ToggleIncludeMessageInEnglishCommand =>
            _toggleIncludeMessageInEnglishCommand ?? (_toggleIncludeMessageInEnglishCommand = new DelegateCommand(ExecuteToggleIncludeMessageInEnglish, () => !ToggleIncludeMessageInEnglishCommand.IsActive));

        
        /// <summary>
        /// All six bounds are fixed in the constructor, so a dialog left open past midnight keeps
        /// the previous day's window.
        /// </summary>
        public DateTime MinDate { get; }
        public DateTime MinDatePlus1 { get; }
        public DateTime MaxDate { get; }
        public DateTime MaxDateMinus1 { get; }
        public DateTime DefaultDate { get; }
        public DateTime DefaultDatePlus1 { get; }
        private string _startDateString;
        public string StartDateString
        {
            get => _startDateString;
            set
            {
                // Ordinal comparison skips the notification when the text has not actually
                // changed, which avoids redundant validation or re-rendering in bound views.
                if (string.Equals(_startDateString, value, StringComparison.Ordinal)) return;
                _startDateString = value;
                OnPropertyChanged(nameof(StartDateString));
            }
        }
        private string _endDateString;
        public string EndDateString
        {
            get => _endDateString;
            set
            {
                if (string.Equals(_endDateString, value, StringComparison.Ordinal)) return;
                _endDateString = value;
                OnPropertyChanged(nameof(EndDateString));
            }
        }
        private bool _isClearingDate;
        public bool IsClearingDate
        {
            get => _isClearingDate;
            set
            {
                if (_isClearingDate == value) return;
                _isClearingDate = value;
                OnPropertyChanged(nameof(IsClearingDate));
            }
        }

        
        public bool HasStartDateError
        {
            get
            {
                // True only if the last validation stored an entry under this property's name. It
                // does not raise its own change notification, so ValidateAndSetMinMaxNull raises
                // it after revalidating.
                return ValidationErrors.ContainsKey(nameof(StartDateString));
            }
        }

        public bool HasEndDateError
        {
            get
            {
                return ValidationErrors.ContainsKey(nameof(EndDateString));
            }
        }

        public ResidenceTaxDialogViewModel()
        {
            // The start date may range from MinDate to MaxDateMinus1 and the end date from
            // MinDatePlus1 to MaxDate, so a one-day range still fits at either edge of the window.
            MinDate = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date.AddYears(-1);
            MinDatePlus1 = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date.AddYears(-1).AddDays(1);
            MaxDate = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date.AddYears(1);
            MaxDateMinus1 = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date.AddYears(1).AddDays(-1);
            DefaultDate = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date;
            // Adding the day before taking Date gives the same day as taking Date first, because
            // the time part is dropped in both cases.
            DefaultDatePlus1 = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().AddDays(1).Date;
            // Empty rather than null text makes the validator's When conditions skip the format
            // rules until something is typed.
            _startDateString = "";
            _endDateString = "";
            SubmitOnEndKey = true;
            SubmitOnEnterKey = true;
            CancelOnEscKey = true;
            // The base class receives ApplyResidenceTaxCommand as its submit command, so keyboard
            // submission goes through the same validation and clamping as the button.
            SubmitDelegateCommand = ApplyResidenceTaxCommand;
        }

        public override async void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Validating on open reports the empty-date errors before the user touches anything.
            await Validate();            
        }

        public void ExecuteCalculateResidenceTaxCommand()
        {
            if (CalculateResidenceTaxCommand.IsActive) return;
            CalculateResidenceTaxCommand.IsActive = true;
            CalculateResidenceTaxCommand.RaiseCanExecuteChanged();

            try
            {
                // Only tells bound views to re-read Message; nothing in Parameter is changed here.
                RaisePropertyChanged("Message");
            }
            finally
            {
                CalculateResidenceTaxCommand.IsActive = false;
                CalculateResidenceTaxCommand.RaiseCanExecuteChanged();
            }
        }

        public async Task<bool> ValidateAndSetMinMaxNull()
        {
            var result = await Validate();
            var changed = false;
            // && binds tighter than ||, so this block runs for error-free, non-blank text or for
            // any existing StartDate. Otherwise the start date is set to null.
            if (!HasStartDateError && !string.IsNullOrWhiteSpace(StartDateString) || Parameter.StartDate != null)
            {
                // Only on UWP is the date re-read from the typed text. On other platforms the
                // value already in Parameter is kept. If the text matches none of the allowed
                // formats, the value already in Parameter is kept as well.
                Parameter.StartDate = Device.RuntimePlatform == "UWP" && DateTime.TryParseExact(StartDateString, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsedStart) ? parsedStart : Parameter.StartDate;
                // Lifted comparisons with a null date are false, so this branch, and the .Value
                // call inside it, only runs when both dates are set. For example, start on the
                // 15th and end on the 12th moves the start to the 11th.
                if (!string.IsNullOrWhiteSpace(EndDateString) && Parameter.StartDate >= Parameter.EndDate)
                {
                    Parameter.StartDate = Parameter.EndDate.Value.AddDays(-1);
                    changed = true;
                }
                // Lower bound is applied after the end-relative move, so a start pulled before
                // MinDate by that move is pushed back up to MinDate.
                if (Parameter.StartDate < MinDate)
                {
                    Parameter.StartDate = MinDate;
                    changed = true;
                }
                if (Parameter.StartDate > MaxDateMinus1)
                {
                    Parameter.StartDate = MaxDateMinus1;
                    changed = true;
                }
                if (changed)
                    StartDateString = Parameter.StartDate.Value.ToString("dd.MM.yyyy.");

            }
            else
            {
                Parameter.StartDate = null;
            }

            // changed still holds the start block's result, so a start adjustment also rewrites
            // EndDateString here.
            if (!HasEndDateError && !string.IsNullOrWhiteSpace(EndDateString) || Parameter.EndDate != null)
            {
                Parameter.EndDate = Device.RuntimePlatform == "UWP" && DateTime.TryParseExact(EndDateString, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsedEnd) ? parsedEnd : Parameter.EndDate;
                // Compared against the start already adjusted above. If the end equals MinDate,
                // the start is moved to the day before, raised back to MinDate, and the end then
                // becomes MinDate plus one day.
                if (!string.IsNullOrWhiteSpace(StartDateString) && Parameter.EndDate <= Parameter.StartDate)
                {
                    Parameter.EndDate = Parameter.StartDate.Value.AddDays(1);
                    changed = true;
                }
                if (Parameter.EndDate < MinDatePlus1)
                {
                    Parameter.EndDate = MinDatePlus1;
                    changed = true;
                }
                if(Parameter.EndDate > MaxDate)
                {
                    Parameter.EndDate = MaxDate;
                    changed = true;
                }
                if (changed)
                    EndDateString = Parameter.EndDate.Value.ToString("dd.MM.yyyy.");

            }
            else
            {
                Parameter.EndDate = null;
            }

            // Revalidates so the error flags match the clamped dates. The value returned is still
            // the result of the first validation, taken before any clamping.
            await Validate();
            RaisePropertyChanged("HasStartDateError");
            RaisePropertyChanged("HasEndDateError");
            RaisePropertyChanged("Parameter");
            


            return result;
        }

        public async void ExecuteApplyResidenceTaxCommand()
        {
            if (ApplyResidenceTaxCommand.IsActive) return;
            ApplyResidenceTaxCommand.IsActive = true;
            ApplyResidenceTaxCommand.RaiseCanExecuteChanged();

            try
            {
                // The dialog closes only if the inputs were valid as entered. Any clamping still
                // stays in Parameter and the text boxes when it does not close.
                if (await ValidateAndSetMinMaxNull())
                {
                    CloseDialog(Parameter);
                }
            }
            finally
            {
                ApplyResidenceTaxCommand.IsActive = false;
                ApplyResidenceTaxCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteDatePickerAcceptCancel()
        {
            // Re-runs validation when the date picker is accepted or cancelled so the error flags
            // follow the picker's value.
            await Validate();
        }

        private async void ExecuteImageButtonClicked()
        {
            await Validate();
        }

        private void ExecuteClearStartDate()
        {
            if (ClearStartDateCommand.IsActive) return;
            ClearStartDateCommand.IsActive = true;
            ClearStartDateCommand.RaiseCanExecuteChanged();

            try
            {
                // Flag for bound views. Only the date in Parameter is cleared; the typed text is
                // left as it is.
                IsClearingDate = true;
                Parameter.StartDate = null;
            }
            finally
            {
                ClearStartDateCommand.IsActive = false;
                ClearStartDateCommand.RaiseCanExecuteChanged();
            }
        }

        private void ExecuteClearEndDate()
        {
            if (ClearEndDateCommand.IsActive) return;
            ClearEndDateCommand.IsActive = true;
            ClearEndDateCommand.RaiseCanExecuteChanged();

            try
            {
                IsClearingDate = true;
                Parameter.EndDate = null;
            }
            finally
            {
                ClearEndDateCommand.IsActive = false;
                ClearEndDateCommand.RaiseCanExecuteChanged();
            }
        }

        private void ExecuteToggleIncludeMessageInEnglish()
        {
            if (ToggleIncludeMessageInEnglishCommand.IsActive) return;
            ToggleIncludeMessageInEnglishCommand.IsActive = true;
            ToggleIncludeMessageInEnglishCommand.RaiseCanExecuteChanged();

            try
            {
                // Flips the flag and asks views to re-read Message.
                Parameter.IncludeMessageInEnglish = !Parameter.IncludeMessageInEnglish;
                RaisePropertyChanged("Message");
            }
            finally
            {
                ToggleIncludeMessageInEnglishCommand.IsActive = false;
                ToggleIncludeMessageInEnglishCommand.RaiseCanExecuteChanged();
            }
        }
    }
       
    public class ResidenceTaxViewModelValidator : AbstractValidator<ResidenceTaxDialogViewModel>
    {
        public ResidenceTaxViewModelValidator()
        {
            // NotEmpty fails on a null date, so this rule reports the empty start date that the
            // dialog starts with.
            RuleFor(x => x.Parameter.StartDate)
                .NotEmpty()
                .WithMessage("Odaberite datum dolaska");
        
            RuleFor(x => x.Parameter.EndDate)
                .NotEmpty()
                .WithMessage("Odaberite datum odlaska")
                .GreaterThan(x => x.Parameter.StartDate ?? x.Parameter.EndDate)
                .WithMessage("Odlazak mora biti barem 1 dan nakon dolaska");

            // Blank text skips the format check and leaves empty input to the NotEmpty rules on
            // Parameter.
            When(x => !string.IsNullOrWhiteSpace(x.StartDateString), () =>
            {
                RuleFor(x => x.StartDateString)
                    .Must(BeValidDate)
                    .WithMessage("Neispravan datum dolaska");
            });
            
            
            When(x => !string.IsNullOrWhiteSpace(x.EndDateString), () =>
            {
                RuleFor(x => x.EndDateString)
                    .Must(BeValidDate)
                    .WithMessage("Neispravan datum odlaska");
            });

        }

        /// <summary>
        /// This uses the same formats and culture as the UWP TryParseExact calls, so text that passes
        /// here parses there.
        /// </summary>
        private static bool BeValidDate(string dateString)
        {
            // With DateTimeStyles.None, text must match one of the formats exactly, so leading or
            // trailing spaces fail. The parsed value is discarded.
            return DateTime.TryParseExact(dateString,
                MagicStrings.AllowedDateFormats,
                CultureInfo.CurrentCulture,
                DateTimeStyles.None,
                out _
                );
        }
    }
}
