/*
 * Prints sales per item for a date range: name, quantity and amount in name order, then a
 * double-height grand total of amounts. Only amounts are totalled, building up inside the print
 * loop; quantities are not. The constructor stores its inputs and generates at once.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class SaleSummaryByItemPos : PosReport
    {
        private IEnumerable<SaleSummaryByItems> data;
        private DateTime startDate;
        private DateTime endDate;
        private Company company;
        private Location location;

        public SaleSummaryByItemPos(PrinterSetting printerSettings, IEnumerable<SaleSummaryByItems> data, DateTime startDate, DateTime endDate, Company company, Location location)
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
            this.writeLine("Prodaja po artiklima");
            this.seqDoubleHigh(false);

            this.writeLine("Od datuma: " + this.startDate.ToShortDateString());
            this.writeLine("Do datuma: " + this.endDate.ToShortDateString());

            this.writeSeparator();

            AddColumn("Artikl", int.MinValue, PosAlignment.LEFT);
            AddColumn("Kol.", 8, PosAlignment.RIGHT);
            AddColumn("Iznos", 13, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            // This holds the sum of non-null amounts only, so an empty list prints a zero total.
            decimal total = 0;

            foreach (var item in this.data.OrderBy(i => i.Name))
            {
                // A missing quantity or amount leaves that cell blank rather than printing zero,
                // unlike the daily summary.
                this.writeColumns(new[] {
                    item.Name,
                    item.TotalQuantity.HasValue ? item.TotalQuantity.Value.Round(2).ToString() : string.Empty,
                    item.TotalAmount.HasValue ? item.TotalAmount.Value.ToCurrency() : string.Empty
                });

                if (item.TotalAmount.HasValue) total += item.TotalAmount.Value;
            }

            this.writeSeparator();
            this.seqDoubleHigh(true);

            // The total goes through the three-argument writeLine as a label and a value, not
            // through the table columns.
            this.writeLine("UKUPNO ", total.ToCurrency(true), false);

            this.seqDoubleHigh(false);

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
