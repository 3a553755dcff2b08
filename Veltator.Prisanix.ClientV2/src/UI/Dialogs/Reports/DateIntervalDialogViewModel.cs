/*
 * A view model for a dialog that picks a report date interval, either from a preset (this month,
 * last month, today) or from typed start and end date strings. Preset and date-edit commands all
 * go through ExecuteSelectionCheckChanged, which fills Parameter.StartDate and Parameter.EndDate,
 * sets the matching check flag, writes the strings in "dd.MM.yyyy." form and revalidates. On
 * accept, ValidateAndSetMinMaxNull parses the strings back into Parameter, clamps them to
 * MinDate..MaxDate and nulls blank or unparsable ones. The dialog closes only if the first
 * validation in that method passed. IsBusy is the shared gate: while it is true, the selection
 * commands cannot execute and ExecuteSelectionCheckChanged does nothing.
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
    public class DateIntervalDialogViewModel : DialogViewModelBase<DateInterval, DateIntervalDialogViewModelValidator>
    {
        /// <summary>
        /// Static initializers run once, when the type is first used, so MaxDate is fixed to the
        /// month current at that moment, not the month when a later dialog opens. Example: if now
        /// is 15 March, todayNextMonth is 15 April, firstOfNextMonth is 1 April, and
        /// lastOfThisMonth is 31 March.
        /// </summary>
        private static DateTime now = DateTimeOffsetExtensions.CurrentCroatianTime();
        private static DateTime todayNextMonth = now.AddMonths(1);
        private static DateTime firstOfNextMonth = new DateTime(todayNextMonth.Year, todayNextMonth.Month, 1);
        private static DateTime lastOfThisMonth = firstOfNextMonth.AddDays(-1);

        public DateIntervalDialogViewModel()
        {
            // Keeps the selection commands disabled until OnDialogOpened clears the flag.
            IsBusy = true;
            SubmitDelegateCommand = AcceptCommand;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            // Pressing escape closes dialog
            CancelOnEscKey = true;
            SubmitOnEndKey = true;
            SubmitOnEnterKey = true;

            IsBusy = false;
            // IsBusy must already be false here, or the call returns at once. Passing the incoming
            // selection with true fills the dates and strings for the preset the dialog was opened
            // with.
            ExecuteSelectionCheckChanged(Parameter.Selection, true);
        }

        /// <summary>
        /// Lower clamp bound used by ValidateAndSetMinMaxNull. MaxDate is the upper one.
        /// </summary>
        public DateTime MinDate { get; } = new DateTime(2013, 1, 1);
        public DateTime MaxDate { get; } = lastOfThisMonth;
        public DateTime DefaultDate { get; } = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date;

        #region Date Strings

        private string _startDateString = "";
        /// <summary>
        /// Text of the start field. The validator checks it against
        /// MagicStrings.AllowedDateFormats, and ValidateAndSetMinMaxNull parses it back into
        /// Parameter.StartDate. The ordinal comparison means only a real text change raises a
        /// notification.
        /// </summary>
        public string StartDateString
        {
            get => _startDateString;
            set
            {
                if (string.Equals(_startDateString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _startDateString = value;
                OnPropertyChanged(nameof(StartDateString));
            }
        }

        private string _endDateString = "";
        public string EndDateString
        {
            get => _endDateString;
            set
            {
                if (string.Equals(_endDateString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _endDateString = value;
                OnPropertyChanged(nameof(EndDateString));
            }
        }

        #endregion Date Strings

        #region Clearing Date

        private bool _isClearingDate = false;
        public bool IsClearingDate
        {
            get => _isClearingDate;
            set
            {
                if (_isClearingDate == value)
                {
                    return;
                }

                _isClearingDate = value;
                OnPropertyChanged(nameof(IsClearingDate));
            }
        }

        #endregion Clearing Date

        #region Validation

        /// <summary>
        /// True when either the text fails to parse or a rule on the parsed Parameter.StartDate
        /// fails (required, same year), so the field is marked for both kinds of error.
        /// </summary>
        public bool HasStartDateError
        {
            get
            {
                return ValidationErrors.ContainsKey("StartDateString") ||
                    ValidationErrors.ContainsKey("Parameter_StartDate");
            }
        }

        /// <summary>
        /// Only the parse rule. ValidateAndSetMinMaxNull relies on this flag being false before it
        /// calls ParseExact.
        /// </summary>
        public bool HasStartDateStringError
        {
            get
            {
                return ValidationErrors.ContainsKey("StartDateString");
            }
        }

        public bool HasEndDateError
        {
            get
            {
                return ValidationErrors.ContainsKey("EndDateString") ||
                    ValidationErrors.ContainsKey("Parameter_EndDate");
            }
        }

        public bool HasEndDateStringError
        {
            get
            {
                return ValidationErrors.ContainsKey("EndDateString");
            }
        }

        #endregion Validation

        #region Is Busy Flag

        private bool _isBusy = false;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;
                // The selection commands' can-execute reads IsBusy, so they announce a change
                // whenever it flips.
                CurrentMonthCheckChangedCommand.RaiseCanExecuteChanged();
                LastMonthCheckChangedCommand.RaiseCanExecuteChanged();
                TodayCheckChangedCommand.RaiseCanExecuteChanged();
                DateChangedCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        #endregion Is Busy Flag

        #region Selections

        private bool _lastMonthChecked = false;
        public bool LastMonthChecked
        {
            get => _lastMonthChecked;
            set
            {
                if (_lastMonthChecked == value)
                {
                    return;
                }

                _lastMonthChecked = value;
                OnPropertyChanged(nameof(LastMonthChecked));
            }
        }

        private bool _thisMonthChecked = false;
        public bool ThisMonthChecked
        {
            get => _thisMonthChecked;
            set
            {
                if (_thisMonthChecked == value)
                {
                    return;
                }

                _thisMonthChecked = value;
                OnPropertyChanged(nameof(ThisMonthChecked));
            }
        }

        private bool _todayChecked;
        public bool TodayChecked
        {
            get => _todayChecked;
            set
            {
                if (_todayChecked == value)
                {
                    return;
                }

                _todayChecked = value;
                OnPropertyChanged(nameof(TodayChecked));
            }
        }

        #endregion Selections

        #region Delegate Commands

        private DelegateCommand<bool?> _currentMonthCheckChangedCommand;
        /// <summary>
        /// Only a true argument has any effect, because ExecuteSelectionCheckChanged ignores
        /// unchecking.
        /// </summary>
        public DelegateCommand<bool?> CurrentMonthCheckChangedCommand => _currentMonthCheckChangedCommand ?? (_currentMonthCheckChangedCommand = new DelegateCommand<bool?>((isChecked) => ExecuteSelectionCheckChanged(DateIntervalSelection.ThisMonth, isChecked.Value), (b) => !IsBusy));

        private DelegateCommand<bool?> _lastMonthCheckChangedCommand;
        public DelegateCommand<bool?> LastMonthCheckChangedCommand => _lastMonthCheckChangedCommand ?? (_lastMonthCheckChangedCommand = new DelegateCommand<bool?>((isChecked) => ExecuteSelectionCheckChanged(DateIntervalSelection.LastMonth, isChecked.Value), (b) => !IsBusy));

        private DelegateCommand<bool?> _todayCheckChangedCommand;
        public DelegateCommand<bool?> TodayCheckChangedCommand => _todayCheckChangedCommand ?? (_todayCheckChangedCommand = new DelegateCommand<bool?>((isChecked) => ExecuteSelectionCheckChanged(DateIntervalSelection.Today, isChecked.Value), (b) => !IsBusy));

        private DelegateCommand _dateChangedCommand;
        /// <summary>
        /// Any manual date change is treated as choosing NotSelected, which clears all three preset
        /// flags.
        /// </summary>
        public DelegateCommand DateChangedCommand => _dateChangedCommand ?? (_dateChangedCommand = new DelegateCommand(() => ExecuteSelectionCheckChanged(DateIntervalSelection.NotSelected, true), () => !IsBusy));

        private DelegateCommand _acceptCommand;
        /// <summary>
        /// Can-execute reads the command's own IsActive, which ExecuteAccept holds true while it
        /// awaits, so a second accept cannot start meanwhile.
        /// </summary>
        public DelegateCommand AcceptCommand => _acceptCommand ?? (_acceptCommand = new DelegateCommand(ExecuteAccept, () => !AcceptCommand.IsActive));

        private DelegateCommand _imageButtonClickedCommand;
        /// <summary>
        /// This command and DatePickerAcceptCancelCommand toggle IsCloseDialogAllowed in opposite
        /// directions: the image button sets it false, and the picker's accept or cancel sets it
        /// back to true.
        /// </summary>
        public DelegateCommand ImageButtonClickedCommand => _imageButtonClickedCommand ?? (_imageButtonClickedCommand = new DelegateCommand(ExecuteImageButtonClicked));

        private DelegateCommand _datePickerAcceptCancelCommand;
        public DelegateCommand DatePickerAcceptCancelCommand => _datePickerAcceptCancelCommand ?? (_datePickerAcceptCancelCommand = new DelegateCommand(ExecuteDatePickerAcceptCancel));

        #endregion Delegate Commands

        #region Execute Commands

        /// <summary>
        /// async void, so exceptions are not returned to the command. The finally block still
        /// clears IsBusy if Validate throws, and it holds IsBusy true for the whole run so
        /// re-entrant calls return early.
        /// </summary>
        private async void ExecuteSelectionCheckChanged(DateIntervalSelection selection, bool value)
        {
            if (!value || IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Switching selection from other to something defined
                bool switchingFromOther = Parameter.Selection == DateIntervalSelection.NotSelected && selection != DateIntervalSelection.NotSelected;

                // Setting "other" selection by clicking on the DataPicker for a selection where start and end date are null
                if (!switchingFromOther && (!Parameter.StartDate.HasValue || !Parameter.EndDate.HasValue))
                {
                    selection = DateIntervalSelection.NotSelected;
                }
                switch (selection)
                {
                    case DateIntervalSelection.ThisMonth:
                        Parameter.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                        // The end is today's day in the current month. Example: on 17 May 2024 the
                        // range is 1 May to 17 May 2024.
                        Parameter.EndDate = new DateTime(Parameter.StartDate.Value.Year, Parameter.StartDate.Value.Month, DateTime.Today.Day);
                        ThisMonthChecked = true;
                        LastMonthChecked = false;
                        TodayChecked = false;
                        break;
                    case DateIntervalSelection.LastMonth:
                        // Example: on 10 January 2024 the start is 1 December 2023. The end is 1
                        // December plus one month, which is 1 January 2024, minus one day: 31
                        // December 2023. Both dates fall in the same year, so the validator's year
                        // rule passes.
                        Parameter.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                        Parameter.EndDate = new DateTime(Parameter.StartDate.Value.Year, Parameter.StartDate.Value.Month, 1).AddMonths(1).AddDays(-1);
                        LastMonthChecked = true;
                        ThisMonthChecked = false;
                        TodayChecked = false;
                        break;
                    case DateIntervalSelection.Today:
                        Parameter.StartDate = DateTime.Today;
                        Parameter.EndDate = DateTime.Today;
                        TodayChecked = true;
                        LastMonthChecked = false;
                        ThisMonthChecked = false;
                        break;
                    case DateIntervalSelection.NotSelected:
                        ThisMonthChecked = false;
                        LastMonthChecked = false;
                        TodayChecked = false;
                        break;
                }
                // Stores the selection after any downgrade to NotSelected above.
                Parameter.Selection = selection;
                // Strings are only overwritten when a date exists. A null date leaves whatever
                // text the user typed.
                if (Parameter.StartDate.HasValue)
                {
                    StartDateString = Parameter.StartDate.Value.ToString("dd.MM.yyyy.");
                }
                if (Parameter.EndDate.HasValue)
                {
                    EndDateString = Parameter.EndDate.Value.ToString("dd.MM.yyyy.");
                }

                // Refresh validation and properties
                await Validate();
                RaisePropertyChanged(nameof(Parameter));
                RaisePropertyChanged(nameof(StartDateString));
                RaisePropertyChanged(nameof(EndDateString));
                RaisePropertyChanged(nameof(HasStartDateError));
                RaisePropertyChanged(nameof(HasEndDateError));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false without touching anything while a selection change is running. Otherwise
        /// it returns the result of the first Validate, taken before any clamping or nulling.
        /// </summary>
        public async Task<bool> ValidateAndSetMinMaxNull()
        {
            if (IsBusy)
            {
                return false;
            }

            // Validate again just in case
            bool result = await Validate();
            // This flag is shared by both halves. Once the start is clamped, EndDateString is also
            // rewritten in "dd.MM.yyyy." form from the parsed end date, even if the end was in
            // range.
            bool changed = false;

            if (!HasStartDateStringError && !string.IsNullOrWhiteSpace(StartDateString))
            {
                // Uses the same formats, culture and styles as BeValidDate, which passed for this
                // non-blank text.
                Parameter.StartDate = DateTime.ParseExact(StartDateString, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None);

                // Example: 05.06.2010. becomes 01.01.2013., and a date after MaxDate becomes the
                // last day of the month captured in the static fields.
                if (Parameter.StartDate < MinDate)
                {
                    Parameter.StartDate = MinDate;
                    changed = true;
                }
                if (Parameter.StartDate > MaxDate)
                {
                    Parameter.StartDate = MaxDate;
                    changed = true;
                }

                if (changed)
                {
                    StartDateString = Parameter.StartDate.Value.ToString("dd.MM.yyyy.");
                }
            }
            else
            {
                // A blank or unparsable start clears the date, which then fails the NotEmpty rule
                // on the second Validate.
                Parameter.StartDate = null;
            }

            if (!HasEndDateStringError && !string.IsNullOrWhiteSpace(EndDateString))
            {
                Parameter.EndDate = DateTime.ParseExact(EndDateString, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None);

                if (Parameter.EndDate < MinDate)
                {
                    Parameter.EndDate = MinDate;
                    changed = true;
                }
                if (Parameter.EndDate > MaxDate)
                {
                    Parameter.EndDate = MaxDate;
                    changed = true;
                }

                if (changed)
                {
                    EndDateString = Parameter.EndDate.Value.ToString("dd.MM.yyyy.");
                }
            }
            else
            {
                Parameter.EndDate = null;
            }

            // Refreshes the errors for the clamped or nulled values. Its result is not returned.
            await Validate();
            RaisePropertyChanged(nameof(Parameter));
            RaisePropertyChanged(nameof(StartDateString));
            RaisePropertyChanged(nameof(EndDateString));
            RaisePropertyChanged(nameof(HasStartDateError));
            RaisePropertyChanged(nameof(HasEndDateError));

            return result;
        }

        /// <summary>
        /// Closes only when ValidateAndSetMinMaxNull returns true. A false return from the busy
        /// guard also keeps the dialog open. The finally block re-enables the command in every
        /// case.
        /// </summary>
        private async void ExecuteAccept()
        {
            if (AcceptCommand.IsActive)
            {
                return;
            }

            AcceptCommand.IsActive = true;
            AcceptCommand.RaiseCanExecuteChanged();

            try
            {
                if (await ValidateAndSetMinMaxNull())
                {
                    CloseDialog();
                }
            }
            finally
            {
                AcceptCommand.IsActive = false;
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Re-allows closing and syncs the typed strings into Parameter. The validation result is
        /// ignored here.
        /// </summary>
        private async void ExecuteDatePickerAcceptCancel()
        {
            IsCloseDialogAllowed = true;
            await ValidateAndSetMinMaxNull();
        }

        private void ExecuteImageButtonClicked()
        {
            IsCloseDialogAllowed = false;
        }

        #endregion Execute Commands
    }
}
