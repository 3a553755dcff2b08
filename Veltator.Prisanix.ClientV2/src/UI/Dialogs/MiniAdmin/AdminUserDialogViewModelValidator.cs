/*
 * Validates the admin user dialog's view model with FluentValidation. The OIB, PIN, operator code
 * and name rules apply to every user. The email, username and password rules apply only while the
 * edited user is an admin. A final custom rule compares the user with DatabaseUsers and adds
 * duplicate failures under keys such as "Parameter_User_OIB".
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Linq;
using static Veltator.Prisanix.ClientV2.Validation.OibValidator;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class AdminUserDialogViewModelValidator : AbstractValidator<AdminUserDialogViewModel>
    {
        public AdminUserDialogViewModelValidator()
        {
            // Cascade Stop ends the chain at the first failure, so an empty OIB reports only the
            // required message. The Must still lets blank input through, so it never fails
            // alongside NotEmpty.
            RuleFor(x => x.Parameter.User.OIB)
                .Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage("Obavezan unos OIB-a!")
                .MaximumLength(11).WithMessage("Dozvoljen je unos do 11 znakova!")
                .Must(x => string.IsNullOrWhiteSpace(x) || IsValid(x, false, true, false)).WithMessage("OIB nije valjan!");

            // Without a cascade, every failing check is reported. TryParse rejects "12a" but
            // accepts "-12", since its default style allows a leading sign.
            RuleFor(x => x.Parameter.User.PosPin)
                .NotEmpty().WithMessage("Obavezan unos PIN-a!")
                .MaximumLength(8).WithMessage("Dozvoljen je unos do 8 znakova!")
                .Must(x => int.TryParse(x, out _)).WithMessage("PIN mora biti brojčani!");

            RuleFor(x => x.Parameter.User.TerminalCode)
                .NotEmpty().WithMessage("Obavezan unos oznake operatera!")
                .MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");

            RuleFor(x => x.Parameter.User.Name)
                .NotEmpty().WithMessage("Obavezan unos imena!")
                .MaximumLength(100).WithMessage("Dozvoljen je unos do 100 znakova!");

            When(x => x.Parameter.User.IsAdmin, () =>
            {
                RuleFor(x => x.Parameter.User.Email)
                    .NotEmpty().WithMessage("Obavezan unos e-mail adrese!")
                    .Matches("[a-z0-9!#$%&'*+/=?^_`{|}~.-]+@[a-z0-9-]+(\\.[a-z0-9-]+)*")
                    .WithMessage("E-mail adresa nije ispravna!")
                    .MaximumLength(100).WithMessage("Dozvoljen je unos do 100 znakova!");

                RuleFor(x => x.Parameter.User.Username)
                    .NotEmpty().WithMessage("Obavezan unos korisničkog imena!")
                    .MaximumLength(100).WithMessage("Dozvoljen je unos do 100 znakova!");

                // Password checks run when the user was not an admin at first, or when either
                // password field holds text. An existing admin who leaves both fields blank keeps
                // the current password without errors.
                When(x => !x.InitialParameter.User.IsAdmin || !string.IsNullOrWhiteSpace(x.NewPassword) || !string.IsNullOrWhiteSpace(x.NewPasswordRepeat), () =>
                {
                    RuleFor(x => x.NewPassword)
                        .NotEmpty().WithMessage("Obavezan unos lozinke!")
                        .Must(StrongEnough).WithMessage("Minimalna duljina lozinke je 8 znakova!")
                        .MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");

                    RuleFor(x => x.NewPasswordRepeat)
                        .NotEmpty().WithMessage("Obavezan unos lozinke!")
                        .Equal(x => x.NewPassword).WithMessage("Lozinke se ne podudaraju!")
                        .MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");
                });
            });

            // This rule sits outside the When blocks, so duplicate checks run for every user,
            // admin or not.
            RuleFor(x => x.Parameter.User)
                 .Custom((x, ctx) => CheckDuplicates(x, ctx));
        }

        /// <summary>
        /// Each match adds a failure keyed by the property path. For example, a clash on the PIN is
        /// reported under "Parameter_User_PosPin". Email can collect two failures under the same
        /// key.
        /// </summary>
        private static void CheckDuplicates(User user, ValidationContext<AdminUserDialogViewModel> ctx)
        {
            AdminUserDialogViewModel instance = ctx.InstanceToValidate;
            string path = $"{nameof(instance.Parameter)}_{nameof(instance.Parameter.User)}_";

            // The OIB is compared case-sensitively. Matches equal to CompanyOIB are ignored, so
            // several users may share the company's OIB.
            if (instance.DatabaseUsers.Any(x => x.OIB == user.OIB && x.OIB != instance.CompanyOIB))
                ctx.AddFailure(path + nameof(user.OIB), "Korisnik s unesenim OIB-om već postoji!");
            if (instance.DatabaseUsers.Any(x => string.Compare(x.PosPin, user.PosPin, System.StringComparison.OrdinalIgnoreCase) == 0))
                ctx.AddFailure(path + nameof(user.PosPin), "PIN je već zauzet!");
            if (instance.DatabaseUsers.Any(x => string.Compare(x.TerminalCode, user.TerminalCode, System.StringComparison.OrdinalIgnoreCase) == 0))
                ctx.AddFailure(path + nameof(user.TerminalCode), "Korisnik s unesenom oznakom operatera već postoji!");
            // Emails and usernames are cross-checked, so one login value can't be both one user's
            // email and another user's username.
            if (instance.Parameter.User.IsAdmin)
            {
                if (instance.DatabaseUsers.Any(x => string.Compare(x.Username, user.Email, System.StringComparison.OrdinalIgnoreCase) == 0))
                    ctx.AddFailure(path + nameof(user.Email), "E-mail se koristi kao korisničko ime drugog korisnika!");
                if (instance.DatabaseUsers.Any(x => string.Compare(x.Email, user.Username, System.StringComparison.OrdinalIgnoreCase) == 0))
                    ctx.AddFailure(path + nameof(user.Username), "Korisničko ime koristi se kao e-mail drugog korisnika!");
                if (instance.DatabaseUsers.Any(x => string.Compare(x.Email, user.Email, System.StringComparison.OrdinalIgnoreCase) == 0))
                    ctx.AddFailure(path + nameof(user.Email), "Korisnik s unesenom e-mail adresom već postoji!");
                if (instance.DatabaseUsers.Any(x => string.Compare(x.Username, user.Username, System.StringComparison.OrdinalIgnoreCase) == 0))
                    ctx.AddFailure(path + nameof(user.Username), "Korisničko ime već je zauzeto!");
            }
        }

        /// <summary>
        /// Returns false for null or whitespace input, and otherwise requires at least 8
        /// characters. For example, "abcdefg" (7) fails and "abcdefgh" (8) passes.
        /// </summary>
        private bool StrongEnough(string password)
        {
            if (string.IsNullOrWhiteSpace(password))
                return false;

            bool strongEnough = true;
            strongEnough &= password.Length > 7;

            return strongEnough;
        }
    }
}
