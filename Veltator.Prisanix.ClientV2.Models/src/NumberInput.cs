/*
 * Describes an input prompt as a bindable object. The caller sets a title, limits on length, sign
 * and decimals, cancel and empty-submit behaviour, an optional validation delegate and a password
 * flag, and the entered result lands in Value or StringValue. Every setter compares against the
 * stored value first and raises PropertyChanged for its own name only when the value differs, so
 * assigning an equal value is a no-op. The constructor fills in the defaults. No property depends
 * on another, so they can be set in any order.
 */
using Prism.Mvvm;
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class NumberInput : BindableBase
    {
        /// <summary>
        /// The defaults describe a whole-number, non-negative prompt of up to 20 characters that
        /// can be cancelled and submitted empty; MaxDecimalDigits is preset to 2 even though
        /// AllowDecimal starts false. Assigning false to a bool flag here changes nothing, because
        /// the setter guard sees the field already false and returns without an event.
        /// </summary>
        public NumberInput()
        {
            Title = "Unos";
            AllowOnlyNumber = true;
            AllowNegative = false;
            AllowDecimal = false;
            MaxDecimalDigits = 2;
            MaxLength = 20;
            CanCancel = true;
            ClearOnValidationFail = false;
            CancelOnEmpty = false;
            IsPassword = false;
            AllowEmptySubmit = true;
        }
        #region Properties

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison treats a case-only difference as a change, so going from "a"
                // to "A" raises an event, while null to null does not.
                if (String.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _subtitle;
        public string Subtitle
        {
            get => _subtitle;
            set
            {
                if (String.Equals(_subtitle, value, StringComparison.Ordinal))
                    return;

                _subtitle = value;
                OnPropertyChanged(nameof(Subtitle));

            }
        }
        private decimal? _value;
        public decimal? Value
        {
            get => _value;
            set
            {
                // Compares through the getter using Nullable equality: null against null counts as
                // equal and returns early, while null against 0 is a change.
                if (Value.Equals(value))
                    return;

                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Stored separately from Value, and neither setter touches the other, so the two can
        /// disagree.
        /// </summary>
        private string _stringValue;

        public string StringValue
        {
            get => _stringValue;
            set
            {
                if (String.Equals(_stringValue, value, StringComparison.Ordinal))
                    return;

                _stringValue = value;
                OnPropertyChanged(nameof(StringValue));
            }
        }
        private bool _allowOnlyNumber;
        public bool AllowOnlyNumber
        {
            get => _allowOnlyNumber;
            set
            {
                if (_allowOnlyNumber == value)
                    return;

                _allowOnlyNumber = value;
                OnPropertyChanged(nameof(AllowOnlyNumber));
            }
        }

        private bool _allowDecimal;
        public bool AllowDecimal
        {
            get => _allowDecimal;
            set
            {
                if (_allowDecimal == value)
                    return;

                _allowDecimal = value;
                OnPropertyChanged(nameof(AllowDecimal));
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class checks it against AllowDecimal or against the
        /// entered value.
        /// </summary>
        private int _maxDecimalDigits;
        public int MaxDecimalDigits
        {
            get => _maxDecimalDigits;
            set
            {
                if (_maxDecimalDigits == value)
                    return;

                _maxDecimalDigits = value;
                OnPropertyChanged(nameof(MaxDecimalDigits));
            }
        }

        private bool _allowNegative;
        public bool AllowNegative
        {
            get => _allowNegative;
            set
            {
                if (_allowNegative == value)
                    return;

                _allowNegative = value;
                OnPropertyChanged(nameof(AllowNegative));
            }
        }

        /// <summary>
        /// A plain limit value; this class does not enforce it on StringValue.
        /// </summary>
        private int _maxLength;
        public int MaxLength
        {
            get => _maxLength;
            set
            {
                if (_maxLength == value)
                    return;

                _maxLength = value;
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        private bool _canCancel;
        public bool CanCancel
        {
            get => _canCancel;
            set
            {
                if (_canCancel == value)
                    return;

                _canCancel = value;
                OnPropertyChanged(nameof(CanCancel));
            }
        }

        private bool _cancelOnEmpty;
        public bool CancelOnEmpty
        {
            get => _cancelOnEmpty;
            set
            {
                if (_cancelOnEmpty == value)
                    return;

                _cancelOnEmpty = value;
                OnPropertyChanged(nameof(CancelOnEmpty));
            }
        }

        private Func<string, bool> _validateInputCommand;
        public Func<string, bool> ValidateInputCommand
        {
            get => _validateInputCommand;
            set
            {
                // Uses object.Equals, which for delegates compares the target and method, so
                // reassigning the same delegate raises no event while a delegate for a different
                // method or target does.
                if (Equals(ValidateInputCommand, value))
                    return;

                _validateInputCommand = value;
                OnPropertyChanged(nameof(ValidateInputCommand));
            }
        }

        private bool _clearOnValidationFail;
        public bool ClearOnValidationFail
        {
            get => _clearOnValidationFail;
            set
            {
                if (_clearOnValidationFail == value)
                    return;

                _clearOnValidationFail = value;
                OnPropertyChanged(nameof(ClearOnValidationFail));
            }
        }
        private string _placeholder;
        public string Placeholder
        {
            get => _placeholder;
            set
            {
                if (String.Equals(_placeholder, value, StringComparison.Ordinal))
                    return;

                _placeholder = value;
                OnPropertyChanged(nameof(Placeholder));
            }
        }
        private bool _isPassword;
        public bool IsPassword
        {
            get => _isPassword;
            set
            {
                if (_isPassword == value)
                    return;

                _isPassword = value;
                OnPropertyChanged(nameof(IsPassword));
            }
        }
        private bool _allowEmptySubmit;
        public bool AllowEmptySubmit
        {
            get => _allowEmptySubmit;
            set
            {
                if (_allowEmptySubmit == value)
                    return;

                _allowEmptySubmit = value;
                OnPropertyChanged(nameof(AllowEmptySubmit));
            }
        }
        #endregion
    }
}
