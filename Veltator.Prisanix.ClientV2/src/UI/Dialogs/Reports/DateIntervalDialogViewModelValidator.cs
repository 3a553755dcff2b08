/*
 * FluentValidation rules for the date interval dialog's view model. Both Parameter dates are
 * required. Non-blank strings must parse with MagicStrings.AllowedDateFormats in the current
 * culture. When both dates exist, the end must not precede the start and both must fall in the
 * same calendar year. The string rules and the Parameter rules are separate, so both kinds of
 * error can exist at once, and the view model's HasStartDateError and HasEndDateError combine
 * them.
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using System;
using System.Globalization;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
    public class DateIntervalDialogViewModelValidator : AbstractValidator<DateIntervalDialogViewModel>
    {
        public DateIntervalDialogViewModelValidator()
        {
            RuleFor(x => x.Parameter.StartDate)
                .NotEmpty().WithMessage("Odaberite početni datum");
            RuleFor(x => x.Parameter.EndDate)
                .NotEmpty().WithMessage("Odaberite završni datum");

            When(x => !string.IsNullOrWhiteSpace(x.StartDateString), () =>
            {
                RuleFor(x => x.StartDateString)
                    .Must(BeValidDate).WithMessage("Neispravan početni datum");
            });

            When(x => !string.IsNullOrWhiteSpace(x.EndDateString), () =>
            {
                RuleFor(x => x.EndDateString)
                    .Must(BeValidDate).WithMessage("Neispravan završni datum");
            });

            // The guard is required because the year rule reads .Value on both dates. Example:
            // 15.12.2023 to 10.01.2024 fails the year rule, while 01.12.2023 to 31.12.2023 passes
            // both rules.
            When(x => x.Parameter.StartDate.HasValue && x.Parameter.EndDate.HasValue, () =>
            {
                RuleFor(x => x.Parameter.EndDate)
                    .GreaterThanOrEqualTo(x => x.Parameter.StartDate)
                    .WithMessage("Datum je manji od početnog");
                RuleFor(x => x.Parameter.StartDate)
                    .Must((x, date) => date.Value.Year == x.Parameter.EndDate.Value.Year)
                    .WithMessage("Početni i završni datum moraju biti u istoj godini");
            });
        }

        private static bool BeValidDate(string dateString)
        {
            // Discards the parsed value. ValidateAndSetMinMaxNull parses again with the same
            // arguments once this has passed.
            return DateTime.TryParseExact(dateString, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out _);
        }
    }
}
