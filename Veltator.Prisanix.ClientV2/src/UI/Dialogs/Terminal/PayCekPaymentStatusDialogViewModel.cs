using System;
using System.Collections.Generic;
using System.Globalization;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// Takes the crypto payment of an invoice before it is issued: opens a PayCek payment on the
    /// company's profile for the invoice's total and lines, shows its QR code and asks PayCek for
    /// the payment's state every two seconds. Paid, it closes with the invoice; cancelled (or not
    /// opened), it closes with none.
    /// </summary>
    public class PayCekPaymentStatusDialogViewModel : DialogViewModelBase<Invoice>
    {
        private const string Paid = "paid", Cancelled = "cancelled";
        private string _paymentCode, _status;
        private byte[] _pdfPrintPreview;
        private bool _isRunning;

        private DelegateCommand _cancelPaymentCommand;
        public DelegateCommand CancelPaymentCommand => _cancelPaymentCommand ?? (_cancelPaymentCommand = new DelegateCommand(ExecuteCancelPayment));

        private DelegateCommand _printQRCodeCommand;
        public DelegateCommand PrintQRCodeCommand => _printQRCodeCommand ?? (_printQRCodeCommand = new DelegateCommand(ExecutePrintQRCode));

        /// <summary>
        /// The PDF with the QR code that the buyer scans.
        /// </summary>
        public byte[] PdfPrintPreview { get => _pdfPrintPreview; set { _pdfPrintPreview = value; OnPropertyChanged(); } }

        /// <summary>
        /// True while the payment waits for the buyer.
        /// </summary>
        public bool IsRunning { get => _isRunning; set { _isRunning = value; OnPropertyChanged(); } }

        public string PayCekStatusFriendlyDisplay
        {
            get
            {
                switch (_status)
                {
                    case null: return "Otvaranje plaćanja...";
                    case "pending": return "Status: čeka se uplata";
                    case Paid: return "Status: plaćeno";
                    case Cancelled: return "Status: transakcija je otkazana";
                    default: return "Status: " + _status;
                }
            }
        }

        public override async void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            try
            {
                var result = await _posClient.PayCekOpenPaymentAsync(new OpenPaymentData
                {
                    Profile_code = _settings.Company.PayCekProfileCode,
                    Dst_amount = Parameter.TotalAmount.ToString("0.00", CultureInfo.InvariantCulture),
                    Items = _mapper.Map<List<ItemsData>>(Parameter.Details),
                    Src_currency = "EUR",
                    Language = "hr"
                });
                if (string.IsNullOrEmpty(result.PaymentCode))
                    throw new InvalidOperationException(result.Result);
                _paymentCode = result.PaymentCode;
                PdfPrintPreview = result.QRCodeReport;
                IsRunning = true;
                Show("pending");
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    if (IsRunning)
                        Poll();
                    return IsRunning;
                });
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync("PayCek plaćanje nije otvoreno: " + ex.Message, "PayCek", "U redu");
                CancelDialog();
            }
        }

        public override void OnDialogClosed()
        {
            IsRunning = false;
            base.OnDialogClosed();
        }

        private async void Poll()
        {
            try
            {
                Show(await _posClient.PayCekGetPaymentInfoAsync(_paymentCode));
            }
            catch (Exception)
            {
                // No answer now: the next poll asks again.
            }
        }

        /// <summary>
        /// A cancel that fails (the server away) is told, and the dialog closes with none.
        /// </summary>
        private async void ExecuteCancelPayment()
        {
            try
            {
                Show(await _posClient.PayCekCancelPaymentAsync(_paymentCode));
            }
            catch (Exception ex)
            {
                await UserDialogsHelper.NetworkExceptionAlert(ex);
                CancelDialog();
            }
        }

        /// <summary>
        /// Paid closes with the invoice, cancelled with none; another state keeps waiting.
        /// </summary>
        private void Show(string status)
        {
            if (!IsRunning)
                return;
            _status = status;
            RaisePropertyChanged(nameof(PayCekStatusFriendlyDisplay));
            if (status != Paid && status != Cancelled)
                return;
            IsRunning = false;
            if (status == Paid)
                CloseDialog();
            else
                CancelDialog();
        }

        private async void ExecutePrintQRCode()
        {
            var printService = ContainerLocator.Container.Resolve<IPrintService>();
            if (!printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting))
            {
                await UserDialogs.Instance.AlertAsync("Printer nije odabran.", "PayCek", "U redu");
                return;
            }
            await printService.Print(new QRCodePrintable(PdfPrintPreview), printer, printerSetting);
        }

        /// <summary>
        /// The QR code's PDF as it came from PayCek.
        /// </summary>
        private class QRCodePrintable : IPrintable
        {
            private readonly byte[] _pdf;

            public QRCodePrintable(byte[] pdf) => _pdf = pdf;

            public PrintFormat PrintFormat => PrintFormat.pdf;
            public string DocumentTitle { get; set; } = "PayCek QR kod";
            public string LoadingDialogDocumentTitle { get; set; } = "PayCek QR kod";
            public string CancelButtonText { get; set; }
            public PrintPreviewOperation AllowedOperations { get; set; } = PrintPreviewOperation.Print;
            public byte[] GetPrintPreviewData(PrinterSetting printerSettings) => _pdf;
            public byte[] GetPrintData(PrinterSetting printerSettings) => _pdf;
        }
    }
}
