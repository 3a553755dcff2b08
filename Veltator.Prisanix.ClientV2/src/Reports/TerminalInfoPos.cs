/*
 * Prints a per-terminal turnover report. The constructor stores the terminal list, company and
 * location and runs generate, which writes a header, the print time and a title. It then writes
 * one block for each terminal marked IncludeInPrint, holding the invoice count and range, the
 * payment-method amounts, the invoice total, the deposit and the grand total, and ends with a
 * footer. A single two-column layout is defined once and reused by every block, so all blocks
 * share the same label and amount widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class TerminalInfoPos : PosReport
    {
        private IEnumerable<TerminalInfo> _terminalInfoList;
        private Company _company;
        private Location _location;

        /// <summary>
        /// printerSettings.LineWidth.Value throws if the line width is null.
        /// </summary>
        public TerminalInfoPos(PrinterSetting printerSettings, IEnumerable<TerminalInfo> terminalInfoList, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            _terminalInfoList = terminalInfoList;
            _company = company;
            _location = location;
            // generate reads these three fields, so they must be set before this call.
            generate();
        }

        protected override void generate()
        {
            writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(_company, _location), InvoiceDataLinker.CompileHeader(_company, _location));

            // Unlike the closure report, this prints only the current time, without seconds.
            writeLine("Vrijeme: " + DateTime.Now.ToString("dd.MM.yyyy. HH:mm"));

            writeEmptyLine();

            seqDoubleHigh(true);
            writeLine("Promet blagajne");
            seqDoubleHigh(false);

            writeEmptyLine();
            writeSeparator();
            writeEmptyLine();

            AddColumn("Stavka", int.MinValue, PosAlignment.Left);
            // These columns are defined once before the loop. No ClearColumns is needed, because
            // every writeColumns call below passes exactly two values.
            AddColumn("Iznos", 20, PosAlignment.Right);

            // Terminals whose IncludeInPrint is false are skipped. If none qualify, only the
            // header, time, title and footer are printed.
            foreach (var terminalInfo in _terminalInfoList.Where(x => x.IncludeInPrint))
            {
                seqDoubleHigh(true);
                writeLine(terminalInfo.Title);
                seqDoubleHigh(false);

                writeEmptyLine();

                // The 'n0' format groups thousands and shows no decimals, so 1234 prints as 1,234
                // under an English culture.
                writeColumns("Izdanih računa", terminalInfo.InvoiceCount.ToString("n0"));
                // The first and last invoice numbers are printed only when at least one invoice
                // was issued; with a zero count, only the count is shown.
                if (terminalInfo.InvoiceCount > 0)
                {
                    writeColumns("Prvi račun", terminalInfo.FirstInvoiceNumberFormatted);
                    writeColumns("Posljednji račun", terminalInfo.LastInvoiceNumberFormatted);
                }
                writeSeparator();

                writeColumns("Gotovina", terminalInfo.CashAmount.ToCurrency(true));
                writeColumns("Kartice", terminalInfo.CardAmount.ToCurrency(true));
                writeColumns("Transakcijski", terminalInfo.TransactionAmount.ToCurrency(true));
                writeColumns("Čekovi", terminalInfo.CheckAmount.ToCurrency(true));
                writeColumns("Ostalo", terminalInfo.OtherAmount.ToCurrency(true));

                writeSeparator();

                seqDoubleHigh(true);
                writeColumns("UKUPNO", terminalInfo.InvoiceAmount.ToCurrency(true));
                seqDoubleHigh(false);

                writeEmptyLine();

                writeColumns("Polog", terminalInfo.Deposit.ToCurrency(true));

                writeSeparator();

                seqDoubleHigh(true);
                // This value comes straight from TotalAmount. Nothing here adds Deposit to
                // InvoiceAmount, so the printed sum depends on how TotalAmount was filled.
                writeColumns("UKUPNO + POLOG", terminalInfo.TotalAmount.ToCurrency(true));
                seqDoubleHigh(false);

                writeEmptyLine();
                writeEmptyLine();
            }

            writeFooter(InvoiceDataLinker.CompileFooter(_location));
        }
    }
}
