/*
 * Checks the certificate dialog's password field with FluentValidation. Before the rules run, the
 * Validate override tries to open the Base64 file with the password as an X509Certificate2 and
 * records the outcome in flags. The Must rules then read those flags instead of their argument.
 * The rules run in order: password present and at most 100 characters, then file, password and
 * uniqueness.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class AdminCertificateDialogViewModelValidator : AbstractValidator<AdminCertificateDialogViewModel>
    {
        private AdminCertificateDialogViewModel viewModel;

        private ISettings _settings;

        /// <summary>
        /// These flags start true and are written only by Validate.
        /// </summary>
        private bool isValidCertificateFile = true;
        private bool isValidCertificatePassword = true;
        private bool isCertificateUnique = true;

        public AdminCertificateDialogViewModelValidator()
        {
            _settings = DryIoc.Resolver.Resolve<ISettings>(App.AppContainer);

            RuleFor(x => x.Parameter.Password)
                .NotEmpty().WithMessage("Obavezan unos lozinke!")
                .MaximumLength(100).WithMessage("Dozvoljen je unos do 100 znakova!")
                .Must(ValidCertificateFile).WithMessage("Neispravna datoteka certifikata!")
                .Must(ValidCertificatePassword).WithMessage("Neispravna lozinka!")
                .Must(CertificateUnique).WithMessage("Identičan certifikat već je učitan u sustav!");
        }

        public override FluentValidation.Results.ValidationResult Validate(FluentValidation.ValidationContext<AdminCertificateDialogViewModel> context)
        {
            viewModel = context.InstanceToValidate;

            // A null file (nothing picked, or a file over 65536 bytes) is marked invalid without
            // being parsed.
            if (viewModel.Parameter.Base64File == null)
            {
                isValidCertificateFile = false;
                return base.Validate(context);
            }

            try
            {
                var fileArray = Convert.FromBase64String(viewModel.Parameter.Base64File);
                var pfxPassword = viewModel.Parameter.Password;

                if (fileArray.Length == 0)
                {
                    isValidCertificateFile = false;
                    return base.Validate(context);
                }

                // Loading the PKCS#12 data with the password proves both the file and the password
                // are valid. The certificate object itself is not kept.
                new X509Certificate2(fileArray, pfxPassword);
                isValidCertificatePassword = true;
                isValidCertificateFile = true;
            }
            catch (CryptographicException ex)
            {
                // A CryptographicException whose message contains "password" counts as a wrong
                // password on a good file. Any other CryptographicException marks the file invalid
                // and leaves the password flag unchanged.
                if (ex.Message.Contains("password"))
                {
                    isValidCertificateFile = true;
                    isValidCertificatePassword = false;
                }
                else
                    isValidCertificateFile = false;
            }

            return base.Validate(context);
        }

        /// <summary>
        /// These predicates ignore their argument and only return the flag set in Validate.
        /// </summary>
        private bool ValidCertificateFile(string s) => isValidCertificateFile;

        private bool ValidCertificatePassword(string s) => isValidCertificatePassword;

        private bool CertificateUnique(string arg) => isCertificateUnique;
    }
}
