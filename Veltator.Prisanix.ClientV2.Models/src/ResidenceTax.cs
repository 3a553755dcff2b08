/*
 * Models a residence tax entry for a stay: a date range, counts of adults and children, and a tax
 * ID for each group. It builds a Croatian message, optionally followed by an English one,
 * describing what was charged. NumberOfDays, IsValid and the message properties are computed on
 * each read, so every input setter raises PropertyChanged for the derived names that depend on it
 * before raising its own. Message shows "-" until the range gives at least one day and at least
 * one person is counted; only then are the language texts built, because they read both dates
 * directly.
 */
using Prism.Mvvm;
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ResidenceTax : BindableBase
    {
        public static readonly char Separator = (char)29;//Separation char, not to be seen

        /// <summary>
        /// Starts with one adult; assigning 0 children is a no-op because the field already holds
        /// 0.
        /// </summary>
        public ResidenceTax()
        {
            NumberOfAdults = 1;
            NumberOfChildren = 0;

        }

        #region Properties

        private int? _residenceTaxAdultsId;
        public int? ResidenceTaxAdultsID
        {
            get => _residenceTaxAdultsId;
            set
            {
                if (ResidenceTaxAdultsID.Equals(value))
                    return;

                _residenceTaxAdultsId = value;
                OnPropertyChanged(nameof(ResidenceTaxAdultsID));
            }
        }

        private int? _residenceTaxChildrenId;
        public int? ResidenceTaxChildrenID
        {
            get => _residenceTaxChildrenId;
            set
            {
                if (ResidenceTaxChildrenID.Equals(value))
                    return;

                _residenceTaxChildrenId = value;
                OnPropertyChanged(nameof(ResidenceTaxChildrenID));
            }
        }
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A date change can alter the day count, and with it validity and both texts; each
                // dependent name is raised here because none of them has a setter.
                if (StartDate.Equals(value))
                    return;

                _startDate = value;
                OnPropertyChanged(nameof(NumberOfDays));
                OnPropertyChanged(nameof(MessageInCroatian));
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(MessageInEnglish));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (EndDate.Equals(value))
                    return;

                _endDate = value;
                OnPropertyChanged(nameof(NumberOfDays));
                OnPropertyChanged(nameof(MessageInCroatian));
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(MessageInEnglish));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public int NumberOfDays
        {
            get
            {
                // TimeSpan.Days counts whole days and truncates, so times of day matter: a start
                // at 12:00 and an end two calendar days later at 08:00 span 1 day 20 hours, giving
                // 1. An end before the start gives a negative number, which IsValid rejects.
                if (!StartDate.HasValue || !EndDate.HasValue) return 0;
                else
                    return (EndDate.Value - StartDate.Value).Days;
            }
        }

        private int _numberOfAdults;
        public int NumberOfAdults
        {
            get => _numberOfAdults;
            set
            {
                if (_numberOfAdults == value)
                    return;

                _numberOfAdults = value;
                // Person counts do not affect NumberOfDays, so only the message texts, IsValid and
                // the count itself are raised.
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(MessageInCroatian));
                OnPropertyChanged(nameof(MessageInEnglish));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(NumberOfAdults));
            }
        }

        private int _numberOfChildren;
        public int NumberOfChildren
        {
            get => _numberOfChildren;
            set
            {
                if (_numberOfChildren == value)
                    return;

                _numberOfChildren = value;
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(MessageInCroatian));
                OnPropertyChanged(nameof(MessageInEnglish));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(NumberOfChildren));
            }
        }

        private bool _includeMessageInEnglish;
        public bool IncludeMessageInEnglish
        {
            get => _includeMessageInEnglish;
            set
            {
                if (_includeMessageInEnglish == value)
                    return;

                _includeMessageInEnglish = value;
                // Only Message combines the two languages, so this flag raises just Message and
                // itself.
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(IncludeMessageInEnglish));
            }
        }

        private string MessageInCroatian
        {
            get
            {
                // A zero count leaves an empty part in the template, which produces a run of three
                // spaces; the Replace collapses it to one. Example: 2 adults and 0 children give
                // "2 odrasle osobe" followed by two empty slots, so "osobe   za" becomes "osobe
                // za".
                var adultsString = NumberOfAdults > 0 ? $"{NumberOfAdults} {pluralizeGrownups(isAccusative: true)}" : "";
                var childrenString = NumberOfChildren > 0 ? $"{NumberOfChildren} {pluralizeChildren()}" : "";
                var separator = NumberOfAdults > 0 && NumberOfChildren > 0 ? "i" : "";
                var daysString = $"{NumberOfDays} {pluralizeDays()}";
                // Reads the values of both dates, so both must be set. Message reaches this only
                // after IsValid, which requires a positive day count and therefore both dates.
                var startToEndDate = $"{StartDate.Value:dd.MM.yyyy.} - {EndDate.Value:dd.MM.yyyy.}";

                return $"Boravišna pristojba obračunata za {adultsString} {separator} {childrenString} za {daysString} ({startToEndDate})".Replace("   ", " ");
            }
        }

        private string MessageInEnglish
        {
            get
            {                
                var adultsString = NumberOfAdults > 0 ? $"{NumberOfAdults} {pluralizeGrownups(isAccusative: true, inCroatian: false)}" : "";
                var childrenString = NumberOfChildren > 0 ? $"{NumberOfChildren} {pluralizeChildren(inCroatian: false)}" : "";
                var separator = NumberOfAdults > 0 && NumberOfChildren > 0 ? "and" : "";
                var daysString = $"{NumberOfDays} {pluralizeDays(inCroatian: false)}";
                var startToEndDate = $"{StartDate.Value:dd.MM.yyyy.} - {EndDate.Value:dd.MM.yyyy.}";

                return $"Residence tax calculated for {adultsString} {separator} {childrenString} for {daysString} ({startToEndDate})".Replace("   ", " ");
            }
        }

        public string Message
        {
            get
            {
                // Example: 4 days, 1 adult and 2 children with English turned on give the Croatian
                // text, then " / ", then the English text.
                if (!IsValid)
                    return "-";                
                else if (IncludeMessageInEnglish)
                    return $"{MessageInCroatian} / {MessageInEnglish}";
                else
                    return MessageInCroatian;
            }
        }

        /// <summary>
        /// Plain stored text with no link to the computed Message; setting it raises only its own
        /// change.
        /// </summary>
        private string _previousMessage;
        public string PreviousMessage
        {
            get => _previousMessage;
            set
            {
                if (string.Equals(_previousMessage, value, StringComparison.Ordinal))
                    return;

                _previousMessage = value;
                OnPropertyChanged(nameof(PreviousMessage));
            }
        }

        public bool IsValid
        {
            get
            {
                // Example: 3 days with 0 adults and 1 child is valid; 0 days, or no people at all,
                // is not.
                return NumberOfDays > 0 && (NumberOfAdults > 0 || NumberOfChildren > 0);
            }
        }

        #endregion
        #region HelperFunctions

        private string pluralizeDays(bool inCroatian = true)
        {
            var number = NumberOfDays;
            if (inCroatian)
            {
                // Counts ending in 1, except 11, take "dan": 1 and 21 give "dan", while 11, 2 and
                // 5 give "dana".
                if (number % 10 == 1 && number != 11)
                    return "dan";
                else
                    return "dana";
            }
            else
            {
                if (number == 1)
                    return "day";
                else
                    return "days";                
            }
            
        }

        private string pluralizeGrownups(bool isAccusative, bool inCroatian = true)
        {
            var number = NumberOfAdults;
            if (inCroatian)
            {
                // Counts ending in 1, except 11, take the singular form, where isAccusative
                // chooses between two texts. Endings 2 to 4 take "odrasle osobe" except for 12 to
                // 14; everything else takes "odraslih osoba". Example: 3 and 22 give "odrasle
                // osobe", while 13 and 5 give "odraslih osoba".
                if (number % 10 == 1 && number != 11)
                {
                    return isAccusative ? "odraslu osobu" : "odrasla osoba";
                }
                else
                {
                    if (number % 10 >= 2 && number % 10 <= 4)
                    {
                        if (number >= 12 && number <= 14)
                            return "odraslih osoba";

                        return "odrasle osobe";
                    }
                    else
                    {
                        return "odraslih osoba";
                    }
                }
            }
            else
            {
                // English uses the singular only for exactly 1, so 0 gives "adults".
                if(number == 1)
                    return "adult";
                else
                    return "adults";
            }                       
        }

        private string pluralizeChildren(bool inCroatian = true)
        {
            var number = NumberOfChildren;
            if (inCroatian)
            {
                // Croatian uses only two forms here: counts ending in 1, except 11, give "dijete",
                // and all others, such as 2 or 11, give "djece".
                if (number % 10 == 1 && number != 11)
                {
                    return "dijete";
                }
                else
                {                    
                    return "djece";
                }
            }
            else
            {
                if (number == 1)
                    return "child";
                else
                    return "children";
            }
        }
        #endregion
    }
}
