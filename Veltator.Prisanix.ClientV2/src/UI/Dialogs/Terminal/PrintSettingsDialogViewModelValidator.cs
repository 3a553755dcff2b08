/*
 * Validates the print settings dialog. A printer name is always required. POS format checks a line
 * width of 22 to 99 and rejects PDF printers, while any other format instead requires all four
 * margins between 5 and 100.
 */
using FluentValidation;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public class PrintSettingsDialogViewModelValidator : AbstractValidator<PrintSettingsDialogViewModel>
    {
        public PrintSettingsDialogViewModelValidator()
        {
            var marginError = "Unesite broj između 5 i 100 za marginu";
            // Stops at the first failing check, so an empty margin reports marginError once
            // instead of also failing its range check.
            CascadeMode = CascadeMode.Stop;

            RuleFor(x => x.Parameter.PrinterSetting.PrinterName).NotEmpty().WithMessage("Molimo odaberite printer");        
            // IsPrintFormatPos is read on each validation, so only one branch's rules run for a
            // given state.
            When(p => p.IsPrintFormatPos, () =>
            {
                RuleFor(x => x.Parameter.PrinterSetting.LineWidth)
                .NotEmpty().WithMessage("Broj znakova ne smije biti prazan!")
                .InclusiveBetween(22, 99).WithMessage("Unesite vrijednost između 22 i 99");
                RuleFor(x => x.Parameter.PrinterSetting.PrinterName).Must(NotContainPdf).WithMessage("Ispis u PDF nije podržan za beskonačnu traku");
            }
            ).Otherwise(() =>
            {
                RuleFor(x => x.Parameter.PrinterSetting.BottomMargin).NotEmpty().WithMessage(marginError).InclusiveBetween(5, 100).WithMessage(marginError);
                RuleFor(x => x.Parameter.PrinterSetting.LeftMargin).NotEmpty().WithMessage(marginError).InclusiveBetween(5, 100).WithMessage(marginError);
                RuleFor(x => x.Parameter.PrinterSetting.RightMargin).NotEmpty().WithMessage(marginError).InclusiveBetween(5, 100).WithMessage(marginError);
                RuleFor(x => x.Parameter.PrinterSetting.TopMargin).NotEmpty().WithMessage(marginError).InclusiveBetween(5, 100).WithMessage(marginError);
            }

            );          
        }

        /// <summary>
        /// Matches case-insensitively, so "office pdf" gives false; a null name also gives false.
        /// </summary>
        public static bool NotContainPdf(string printerName) => !(printerName?.ToUpper().Contains("PDF") ?? true);
    }
}
