/*
 * Builds the till turnover summary for a dialog. It reads every local invoice and deposit, then
 * totals the invoices by payment method for two periods: today and month to date. This runs on
 * construction and again after each added deposit. The deposit sum is not filtered by date, so
 * both periods carry the same deposit. Printing passes the list currently shown to a POS report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prism.Commands;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// "Promet blagajne": today's and this month's local invoices by payment method, with the cash
    /// deposit (the sum of the local Deposits); the periods marked for print go on TerminalInfoPos.
    /// </summary>
    public class TerminalInfoDialogViewModel : DialogViewModelCommon
    {
        private List<TerminalInfo> _terminalInfoList;
        private string _depositText;
        private DelegateCommand _addDepositCommand;
        private DelegateCommand _printCommand;

        public TerminalInfoDialogViewModel()
        {
            CancelOnEscKey = true;
            // Loaded in the constructor so the list is filled before the view binds to it.
            LoadTerminalInfo();
        }

        public List<TerminalInfo> TerminalInfoList
        {
            get => _terminalInfoList;
            // Raising the change lets the bound view refresh when LoadTerminalInfo replaces the
            // whole list.
            set { _terminalInfoList = value; OnPropertyChanged(); }
        }

        public string DepositText
        {
            get => _depositText;
            set { _depositText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand AddDepositCommand => _addDepositCommand ?? (_addDepositCommand = new DelegateCommand(ExecuteAddDeposit));

        public DelegateCommand PrintCommand => _printCommand ?? (_printCommand = new DelegateCommand(ExecutePrint));

        private void LoadTerminalInfo()
        {
            // Taking the date part in Croatian time gives midnight, and invoice times are
            // converted to the same zone before comparing.
            var today = DateTimeOffsetExtensions.CurrentCroatianTime().Date;
            // Sorting by insert time is what makes First and Last in CreateTerminalInfo yield the
            // earliest and latest invoice number of each period.
            var invoices = _databaseConfig.ConnectionWithLock.Table<Invoice>().ToList().OrderBy(x => x.InsertTime).ToList();
            var deposit = _databaseConfig.ConnectionWithLock.Table<Deposit>().ToList().Sum(x => x.Value);
            // The month start is today.AddDays(1 - today.Day): on the 17th that is AddDays(-16),
            // which gives the 1st.
            TerminalInfoList = new List<TerminalInfo>
            {
                CreateTerminalInfo("Danas", invoices.Where(x => x.InsertTime.ToCroatianTime() >= today).ToList(), deposit),
                CreateTerminalInfo("Ovaj mjesec", invoices.Where(x => x.InsertTime.ToCroatianTime() >= today.AddDays(1 - today.Day)).ToList(), deposit)
            };
        }

        private static TerminalInfo CreateTerminalInfo(string title, List<Invoice> invoices, decimal deposit)
        {
            // Sums TotalAmount over the invoices whose method is in the list. An invoice with a
            // method not listed here counts only in InvoiceAmount.
            decimal Paid(params PaymentMethod[] methods) => invoices.Where(x => methods.Contains(x.PaymentMethodID)).Sum(x => x.TotalAmount);
            var invoiceAmount = invoices.Sum(x => x.TotalAmount);
            // An empty period gives a count of zero, null first and last numbers, zero sums, and a
            // total equal to the deposit.
            return new TerminalInfo
            {
                Title = title,
                InvoiceCount = invoices.Count,
                FirstInvoiceNumberFormatted = invoices.FirstOrDefault()?.InvoiceNumberFormated,
                LastInvoiceNumberFormatted = invoices.LastOrDefault()?.InvoiceNumberFormated,
                CashAmount = Paid(PaymentMethod.Cash),
                CardAmount = Paid(PaymentMethod.Card),
                CheckAmount = Paid(PaymentMethod.Check),
                TransactionAmount = Paid(PaymentMethod.Transaction),
                OtherAmount = Paid(PaymentMethod.Other, PaymentMethod.Voucher, PaymentMethod.Advance),
                InvoiceAmount = invoiceAmount,
                Deposit = deposit,
                TotalAmount = invoiceAmount + deposit
            };
        }

        /// <summary>
        /// The amount typed is added to the cash deposit, a dot read as the decimal separator as CustomEntry.IsNumber reads it.
        /// </summary>
        private void ExecuteAddDeposit()
        {
            // A null text skips Replace and fails TryParse, so nothing is inserted. For example,
            // "12.50" becomes "12,50" under a comma culture.
            if (!decimal.TryParse(DepositText?.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator), out var value))
                return;
            _databaseConfig.ConnectionWithLock.Insert(new Deposit { Value = value });
            DepositText = null;
            // Reloading makes both periods include the new deposit.
            LoadTerminalInfo();
        }

        private async void ExecutePrint()
        {
            var report = new TerminalInfoPos(_applicationManager.PrinterSettings, TerminalInfoList, _settings.Company, _settings.Location);
            await PrintOrPreview(new PosPrintable(report, PrintPreviewOperation.Print, "Promet blagajne", "Promet blagajne"), false);
        }
    }
}
