/*
 * Prints a shift-closure report on a POS printer. The constructor stores a TerminalClosureSummary
 * together with the closure time, company and location, then runs generate at once. generate
 * writes a header, the closure and print times, four column tables (payment methods, cashiers,
 * taxes and items) and a footer through the PosReport helpers. Each table is built the same way:
 * add columns, write the headers between separators, then write the rows. ClearColumns between
 * tables keeps one table's column layout from carrying into the next.
 */
using System;
using System.Linq;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class TerminalClosurePos : PosReport
    {
        private TerminalClosureSummary data;
        private DateTime closureTime;
        private Company company;
        private Location location;

        /// <summary>
        /// LineWidth is read with .Value, so a printer setting whose line width is null throws
        /// InvalidOperationException before any field is stored.
        /// </summary>
        public TerminalClosurePos(PrinterSetting printerSettings, TerminalClosureSummary data,
            DateTime closureTime, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            this.data = data;
            this.closureTime = closureTime;
            this.company = company;
            this.location = location;
            // generate runs from the constructor and reads all four fields, so they must be
            // assigned above this call; assigned after it, generate would see nulls and the
            // default DateTime.
            generate();
        }

        protected override void generate()
        {
            writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(company,location), InvoiceDataLinker.CompileHeader(company, location));

            seqDoubleHigh(true);
            writeLine("Zaključenje smjene");
            seqDoubleHigh(false);

            // Lines narrower than 42 characters get the abbreviated label, and 42 or more get the
            // full one; the timestamp is appended with no space in either case.
            writeLine((lineWidth < 42 ? "Vrijeme zaklj.:" : "Vrijeme zaključenja:") + 
                closureTime.ToString("dd.MM.yyyy. HH:mm:ss"));
            // The space after the label is dropped only when the line width is exactly 32; every
            // other width keeps it.
            writeLine("Vrijeme ispisa:" + (lineWidth == 32 ? "" : " ") + DateTime.Now.ToString("dd.MM.yyyy. HH:mm:ss"));

            writeEmptyLine();
            writeSeparator();

            NewLine();
            writeLine("NAČINI PLAĆANJA", true);
            writeSeparator();
            AddColumn("Način plaćanja", int.MinValue, PosAlignment.Left);
            AddColumn("Iznos", 11, PosAlignment.Right);
            writeColumnHeaders();
            writeSeparator();
            // Payment rows use ToCurrency(false) while the total row below uses ToCurrency(true),
            // so the total may be formatted differently from the rows above it.
            writeColumns("Gotovina", data.CashAmount.ToCurrency(false));
            writeColumns("Kartice", data.CardAmount.ToCurrency(false));
            writeColumns("Transakcijski", data.TransactionAmount.ToCurrency(false));
            writeColumns("Čekovi", data.CheckAmount.ToCurrency(false));
            writeColumns("Ostalo", data.OtherAmount.ToCurrency(false));
            writeSeparator();
            writeColumns("UKUPNO: ", data.TotalAmount.ToCurrency(true));
            writeSeparator();

            // Without clearing, the payment table's two columns would still be defined when the
            // cashier columns are added.
            ClearColumns();
            NewLine();
            writeLine("BLAGAJNICI", true);
            writeSeparator();
            AddColumn("Ime i prezime", int.MinValue, PosAlignment.Left);
            AddColumn("Iznos", 11, PosAlignment.Right);
            writeColumnHeaders();
            writeSeparator();
            // Cashiers print in the order UserSummaries yields them; an empty list leaves only the
            // column headers between separators.
            foreach (var ur in data.UserSummaries)
                writeColumns(ur.UserName, ur.Total.ToCurrency(false));
            writeSeparator();

            ClearColumns();
            NewLine();
            writeLine("POREZI", true);
            writeSeparator();
            AddColumn("Porez", int.MinValue, PosAlignment.Left);
            AddColumn("%", 3, PosAlignment.Right);
            AddColumn("Osnov.", 11, PosAlignment.Right);
            AddColumn("Iznos", 11, PosAlignment.Right);
            writeColumnHeaders();
            writeSeparator();
            foreach (var t in data.TaxSummaries)
                writeColumns(t.TaxType, t.TaxPercent.ToString("0.##"), t.TaxBase.ToCurrency(false), t.Total.ToCurrency(false));
            writeSeparator();

            ClearColumns();
            NewLine();
            writeLine("ARTIKLI", true);
            writeSeparator();
            AddColumn("Artikl", int.MinValue, PosAlignment.Left);
            AddColumn("Kol.", 5, PosAlignment.Right);
            AddColumn("Iznos", 11, PosAlignment.Right);
            writeColumnHeaders();
            writeSeparator();
            // Unlike the cashier and tax tables, items are sorted by name. Each quantity goes
            // through Round with 10 digits and AwayFromZero before ToString.
            foreach (var i in data.ItemSummaries.OrderBy(i => i.ItemName))
                writeColumns(i.ItemName, i.Quantity.Round(10, MidpointRounding.AwayFromZero).ToString(), i.Total.ToCurrency(false));
            writeSeparator();

            writeFooter(InvoiceDataLinker.CompileFooter(location));
        }
    }
}
