/*
 * Validates the user registration dialog with FluentValidation. Field rules check required values,
 * format and length on the entered user. A custom rule then rejects an OIB, PIN or operator code
 * already used in the dialog's user list.
 */
using Veltator.Prisanix.ClientV2.Validation;
using FluentValidation;
using System;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup
{
    public class UserDialogViewModelValidator : AbstractValidator<UserDialogViewModel>
    {
        public UserDialogViewModelValidator()
        {
            // With CascadeMode.Stop, an empty OIB reports only the required message, not also "OIB
            // nije valjan!".
            RuleFor(x => x.User.OIB).Cascade(CascadeMode.Stop).NotEmpty().WithMessage("Obavezan unos OIB-a!")
                                    .Must(x => string.IsNullOrWhiteSpace(x) || OibValidator.IsValid(x, onlyDigitsAllowed: false)).WithMessage("OIB nije valjan!");

            // Without a stop cascade, an empty PIN fails both rules, since int.TryParse also
            // rejects "".
            RuleFor(x => x.User.PosPin).NotEmpty().WithMessage("Obavezan unos PIN-a!")
                                   .Must(x => int.TryParse(x, out _)).WithMessage("PIN mora biti brojčani");

            RuleFor(x => x.User.TerminalCode).NotEmpty().WithMessage("Obavezan unos oznake operatera!")
                                                  .MaximumLength(50).WithMessage("Limit unosa je 50 znakova!");

            RuleFor(x => x.User.Name).NotEmpty().WithMessage("Obavezan unos imena!")
                                 .MaximumLength(35).WithMessage("Limit unosa je 35 znakova!");

            // Runs even when the field rules above fail.
            RuleFor(x => x.User).Custom((x, ctx) => CheckDuplicates(x, ctx));
        }

        static void CheckDuplicates(Models.RegistrationAndSetup.UserRegistrationData user, ValidationContext<UserDialogViewModel> ctx)
        {
            UserDialogViewModel vm = ctx.InstanceToValidate;
            // Gives keys such as "User.OIB", the same paths the field rules report, so duplicate
            // errors land on the same inputs.
            var prefix = $"{nameof(vm.User)}.";

            // OIB uses exact equality, while PIN and operator code ignore case. The three checks
            // are independent, so one user can get up to three failures.
            if (vm.UsersList.Any(x => x.OIB == user.OIB)) ctx.AddFailure($"{prefix}{nameof(Models.RegistrationAndSetup.UserRegistrationData.OIB)}", $"Korisnik s unesenim {nameof(Models.RegistrationAndSetup.UserRegistrationData.OIB)}-om već postoji");
            if (vm.UsersList.Any(x => string.Compare(x.PosPin, user.PosPin, StringComparison.OrdinalIgnoreCase) == 0)) ctx.AddFailure($"{prefix}{nameof(Models.RegistrationAndSetup.UserRegistrationData.PosPin)}", "Korisnik s unesenim PIN-om već postoji");
            if (vm.UsersList.Any(x => string.Compare(x.TerminalCode, user.TerminalCode, StringComparison.OrdinalIgnoreCase) == 0)) ctx.AddFailure($"{prefix}{nameof(Models.RegistrationAndSetup.UserRegistrationData.TerminalCode)}", $"Korisnik s unesenom oznakom operatera već postoji");
        }
    }
}
