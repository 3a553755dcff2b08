/*
 * Edits the printer and its settings inside a PrinterConfiguration built from the application
 * manager's current ones. The enum pickers are separate EnumKeyValue properties: ShowSelections
 * copies the setting into them, and ApplySelections copies them, with the chosen printer, back
 * into the setting. ApplySelections runs after every printer refresh and before every validation.
 * Switching the format reloads the printer list for that format. The test print uses the unsaved
 * values. Saving replaces the local Printer row, writes the setting, raises the change event,
 * closes the dialog and then sends the terminal's configuration to the server.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CloneExtensions;
using Prism.Commands;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// The printer and its settings, edited on copies of the Printers and PrinterSettings rows: a
    /// POS printer (receipt roll) or a page printer, from the printers the print service offers
    /// for that format. Saved, they replace the rows, PrinterSettingsChangedEvent tells the app
    /// and the server keeps them with the terminal's configuration.
    /// </summary>
    public class PrintSettingsDialogViewModel : DialogViewModelBase<PrinterConfiguration, PrintSettingsDialogViewModelValidator>
    {
        private readonly IPrintService _printService;
        private Printer _selectedPrinter;
        private DelegateCommand _refreshPrintersCommand, _bluetoothSettingsCommand, _selectedPrinterOrQrCodePrintMethodChangedCommand;
        private DelegateCommand _togglePrintPreviewCommand, _testPrintCommand, _setDefaultsCommand, _saveAndCloseCommand;

        public PrintSettingsDialogViewModel(IPrintService printService)
        {
            _printService = printService;
            CancelOnEscKey = true;
            // Built from the manager's Printer and PrinterSettings; ExecuteSetDefaults later swaps
            // in a fresh one.
            Parameter = new PrinterConfiguration(_applicationManager.Printer, _applicationManager.PrinterSettings);
            // A new row's format (InvoiceBlank) prints as POS, and the dialog shows it so.
            if (Parameter.PrinterSetting.PrintFormat != PrintFormat.pdf)
                Parameter.PrinterSetting.PrintFormat = PrintFormat.pos;
            // The pickers must be filled before RefreshPrinters, whose ApplySelections writes them
            // back; in the other order, null picks would reset the setting to fallback values.
            ShowSelections();
            RefreshPrinters();
        }

        public IReadOnlyList<string> PrintFormats { get; } = new[] { "POS printer (traka)", "Printer (stranica)" };
        public ObservableCollection<Printer> AvailablePrinters { get; } = new ObservableCollection<Printer>();
        public ReadOnlyCollection<EnumKeyValue> PosInvoiceTypes { get; } = EnumHelpers.GetReadOnlyCollection<PosInvoiceType>();
        public ReadOnlyCollection<EnumKeyValue> QrCodeSizes { get; } = EnumHelpers.GetReadOnlyCollection<QrCodeSize>();
        public ReadOnlyCollection<EnumKeyValue> QrCodePrintMethods { get; } = EnumHelpers.GetReadOnlyCollection<QrCodePrintMethod>();
        public ReadOnlyCollection<EnumKeyValue> PrinterCodePages { get; } = EnumHelpers.GetReadOnlyCollection<PrinterCodePage>();
        public EnumKeyValue SelectedPosInvoiceType { get; set; }
        public EnumKeyValue SelectedQrCodeSize { get; set; }
        public EnumKeyValue SelectedQrCodePrintMethod { get; set; }
        public EnumKeyValue SelectedPrinterCodePage { get; set; }

        /// <summary>
        /// The other format offers other printers.
        /// </summary>
        public bool IsPrintFormatPos
        {
            get => Parameter.PrinterSetting.PrintFormat == PrintFormat.pos;
            set
            {
                // Setting the current value returns early, so the printer list reloads only on a
                // real switch.
                if (value == IsPrintFormatPos)
                    return;
                // Any format other than POS is stored as pdf, the page-printer format.
                Parameter.PrinterSetting.PrintFormat = value ? PrintFormat.pos : PrintFormat.pdf;
                RaisePropertyChanged();
                RefreshPrinters();
            }
        }

        public Printer SelectedPrinter
        {
            get => _selectedPrinter;
            set { _selectedPrinter = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The margins share one message.
        /// </summary>
        public string ValidationErrorsMargins => ValidationErrors.Where(x => x.Key.EndsWith("Margin")).Select(x => x.Value).FirstOrDefault();

        public DelegateCommand RefreshPrintersCommand => _refreshPrintersCommand ?? (_refreshPrintersCommand = new DelegateCommand(RefreshPrinters));
        public DelegateCommand BluetoothSettingsCommand => _bluetoothSettingsCommand ?? (_bluetoothSettingsCommand = new DelegateCommand(async () => await _printService.OpenBluetoothSettings()));
        public DelegateCommand SelectedPrinterOrQrCodePrintMethodChangedCommand => _selectedPrinterOrQrCodePrintMethodChangedCommand ?? (_selectedPrinterOrQrCodePrintMethodChangedCommand = new DelegateCommand(ApplySelections));
        public DelegateCommand TogglePrintPreviewCommand => _togglePrintPreviewCommand ?? (_togglePrintPreviewCommand = new DelegateCommand(ExecuteTogglePrintPreview));
        /// <summary>
        /// The CanExecute check reads the command's own IsActive, and the executed method checks it
        /// too.
        /// </summary>
        public DelegateCommand TestPrintCommand => _testPrintCommand ?? (_testPrintCommand = new DelegateCommand(ExecuteTestPrint, () => !TestPrintCommand.IsActive));
        public DelegateCommand SetDefaultsCommand => _setDefaultsCommand ?? (_setDefaultsCommand = new DelegateCommand(ExecuteSetDefaults));
        public DelegateCommand SaveAndCloseCommand => _saveAndCloseCommand ?? (_saveAndCloseCommand = new DelegateCommand(ExecuteSaveAndClose, () => !SaveAndCloseCommand.IsActive));

        /// <summary>
        /// The saved printer stays chosen while the format offers it.
        /// </summary>
        private async void RefreshPrinters()
        {
            // The name is read before the await, so it is the setting's name at the moment the
            // refresh starts.
            var name = Parameter.PrinterSetting.PrinterName;
            var printers = await _printService.GetPrinters(IsPrintFormatPos ? PrintFormat.pos : PrintFormat.pdf);
            AvailablePrinters.Clear();
            printers.ForEach(AvailablePrinters.Add);
            // Printers match by DeviceName. If none matches, the selection becomes null and
            // ApplySelections then clears the setting's PrinterName, so switching the format back
            // does not restore it.
            SelectedPrinter = AvailablePrinters.FirstOrDefault(p => p.DeviceName == name);
            ApplySelections();
        }

        private void ShowSelections()
        {
            var setting = Parameter.PrinterSetting;
            SelectedPosInvoiceType = setting.PosInvoiceType.ToEnumKeyValue();
            SelectedQrCodeSize = setting.QrCodeSize.ToEnumKeyValue();
            SelectedQrCodePrintMethod = setting.QrCodePrintMethod.ToEnumKeyValue();
            SelectedPrinterCodePage = setting.CodePage.ToEnumKeyValue();
            // An empty property name tells bindings that every property changed, which covers the
            // four pickers set above.
            RaisePropertyChanged(string.Empty);
        }

        private void ApplySelections()
        {
            var setting = Parameter.PrinterSetting;
            Parameter.Printer = SelectedPrinter;
            setting.PrinterName = SelectedPrinter?.DeviceName;
            // A null pick falls back to the enum value 0, except the code page, which falls back
            // to CP852.
            setting.PosInvoiceType = (PosInvoiceType)(SelectedPosInvoiceType?.ID ?? 0);
            setting.QrCodeSize = (QrCodeSize)(SelectedQrCodeSize?.ID ?? 0);
            setting.QrCodePrintMethod = (QrCodePrintMethod)(SelectedQrCodePrintMethod?.ID ?? 0);
            setting.CodePage = (PrinterCodePage)(SelectedPrinterCodePage?.ID ?? (int)PrinterCodePage.CP852);
        }

        private void ExecuteTogglePrintPreview()
        {
            // Raising Parameter refreshes the bindings that read the flag through it.
            Parameter.PrinterSetting.PrintPreview = !Parameter.PrinterSetting.PrintPreview;
            RaisePropertyChanged(nameof(Parameter));
        }

        private async Task<bool> ValidateSettings()
        {
            // The picks are written into the setting first, so the validator checks what the user
            // sees.
            ApplySelections();
            var valid = await Validate();
            // The margin message is computed from ValidationErrors, so it is raised only after
            // Validate has filled them.
            RaisePropertyChanged(nameof(ValidationErrorsMargins));
            return valid;
        }

        /// <summary>
        /// The test page goes to the chosen printer with the settings as they stand, saved or not.
        /// </summary>
        private async void ExecuteTestPrint()
        {
            // An invalid setting stops the test print before anything is sent to the printer.
            if (TestPrintCommand.IsActive || !await ValidateSettings())
                return;
            TestPrintCommand.IsActive = true;
            try
            {
                // The test page is built from the unsaved setting, the company and the location,
                // and it goes to SelectedPrinter.
                var testPrint = new PosTestPrint(Parameter.PrinterSetting, _settings.Company, _settings.Location);
                await _printService.Print(new PosPrintable(testPrint, PrintPreviewOperation.Print, "Probni ispis", "Probni ispis"), SelectedPrinter, Parameter.PrinterSetting);
            }
            finally
            {
                TestPrintCommand.IsActive = false;
            }
        }

        /// <summary>
        /// A new row's values; the format and the printer stay.
        /// </summary>
        private void ExecuteSetDefaults()
        {
            var current = Parameter.PrinterSetting;
            // The ID is carried over so that saving updates the existing row rather than inserting
            // one; the other fields take PrinterSetting's own initial values.
            Parameter = new PrinterConfiguration(Parameter.Printer, new PrinterSetting { ID = current.ID, PrintFormat = current.PrintFormat, PrinterName = current.PrinterName });
            // Old messages would otherwise still point at values that were replaced.
            ClearErrors();
            ShowSelections();
        }

        private async void ExecuteSaveAndClose()
        {
            if (SaveAndCloseCommand.IsActive || !await ValidateSettings())
                return;
            SaveAndCloseCommand.IsActive = true;
            try
            {
                var connection = _databaseConfig.ConnectionWithLock;
                // Only one Printer row is kept: all are deleted before the chosen one is inserted.
                connection.DeleteAll<Printer>();
                // The ID is reset on a clone, so Parameter.Printer keeps its own ID while the
                // insert writes a new row.
                var printer = Parameter.Printer.GetClone();
                printer.ID = 0;
                connection.Insert(printer);
                // An ID of 0 means the setting row was never stored; otherwise the existing row is
                // updated.
                if (Parameter.PrinterSetting.ID == 0)
                    connection.Insert(Parameter.PrinterSetting);
                else
                    connection.Update(Parameter.PrinterSetting);
                // Listeners hear of the change before the dialog closes. The server call comes
                // last, after closing, and SaveClientConfiguration logs a failed call instead of
                // throwing.
                _eventAggregator.GetEvent<PrinterSettingsChangedEvent>().Publish();
                CloseDialog();
                await SettingsDialogViewModel.SaveClientConfiguration(_posClient, _applicationManager.LocalAppSettings, Parameter.PrinterSetting);
            }
            finally
            {
                SaveAndCloseCommand.IsActive = false;
            }
        }
    }
}
