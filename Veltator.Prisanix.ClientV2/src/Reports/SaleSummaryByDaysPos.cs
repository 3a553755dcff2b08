/*
 * Prints daily sales for a date range: one row per day, in Day order, with tax and gross amounts,
 * then a double-height total row. The totals build up in the same pass that prints the rows, so
 * the data is enumerated once. The constructor stores its inputs and generates at once.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class SaleSummaryByDaysPos : PosReport
    {
        private IEnumerable<SaleSummaryByDays> data;
        private DateTime startDate;
        private DateTime endDate;
        private Company company;
        private Location location;

        public SaleSummaryByDaysPos(PrinterSetting printerSettings, IEnumerable<SaleSummaryByDays> data, DateTime startDate, DateTime endDate, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            this.data = data;
            this.startDate = startDate;
            this.endDate = endDate;
            this.company = company;
            this.location = location;

            generate();
        }

        protected override void generate()
        {
            this.writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(company, location), InvoiceDataLinker.CompileHeader(company, location));

            this.seqDoubleHigh(true);
            this.writeLine("Financijski promet po danima");
            this.seqDoubleHigh(false);

            this.writeLine("Od datuma: " + this.startDate.ToShortDateString());
            this.writeLine("Do datuma: " + this.endDate.ToShortDateString());

            this.writeSeparator();

            AddColumn("Datum", int.MinValue, PosAlignment.LEFT);
            AddColumn("PDV+PNP", 9, PosAlignment.RIGHT);
            AddColumn("Bruto iznos", 13, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            // Both running totals start at zero, so an empty range prints zero totals.
            decimal totalTax = 0;
            decimal total = 0;

            // Sorting uses the Day value rather than the DayFormatted text, so the order stays
            // chronological whatever the display format.
            foreach (var item in this.data.OrderBy(i => i.Day))
            {
                // A missing amount prints as zero through GetValueOrDefault.
                this.writeColumns(new[] {
                    item.DayFormatted,
                    item.TaxAmount.GetValueOrDefault().ToCurrency(),
                    item.TotalAmount.GetValueOrDefault().ToCurrency()
                });

                // Null amounts add nothing, which matches their printed zero. For example, tax
                // values of 5 and null with totals of 7.5 and 10 give totals of 5 and 17.5.
                if (item.TaxAmount.HasValue) totalTax += item.TaxAmount.Value;
                if (item.TotalAmount.HasValue) total += item.TotalAmount.Value;
            }

            this.writeSeparator();
            this.seqDoubleHigh(true);
            this.writeColumns(new[] { "UKUPNO", totalTax.ToCurrency(), total.ToCurrency() });
            this.seqDoubleHigh(false);

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
