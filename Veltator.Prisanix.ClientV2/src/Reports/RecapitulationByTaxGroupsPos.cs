/*
 * Prints a tax recapitulation for a date range. Each tax type gets one row with its tax amount and
 * base, and a double-height total of tax amounts follows. Rows keep the order of the input
 * sequence. The constructor stores its inputs and generates the output at once.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class RecapitulationByTaxGroupsPos : PosReport
    {
        private IEnumerable<SimplifiedTaxRecapitulation> data;
        private DateTime startDate;
        private DateTime endDate;
        private Company company;
        private Location location;

        public RecapitulationByTaxGroupsPos(PrinterSetting printerSettings, IEnumerable<SimplifiedTaxRecapitulation> data, DateTime startDate, DateTime endDate, Company company, Location location)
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
            this.writeLine("Rekapitulacija po porezima");
            this.seqDoubleHigh(false);

            this.writeLine("Od datuma: " + this.startDate.ToShortDateString());
            this.writeLine("Do datuma: " + this.endDate.ToShortDateString());

            this.writeSeparator();

            AddColumn("Porez", int.MinValue, PosAlignment.LEFT);
            AddColumn("Iznos", 11, PosAlignment.RIGHT);
            AddColumn("Osnovica", 14, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            // The data is enumerated here and again for the total row, so a lazy query runs twice.
            foreach (var item in this.data)
            {
                this.writeColumns(new[] {
                   item.TaxTypeFormatted,
                   item.TaxAmount.Round (2).ToString("N2"),
                   item.TaxBase.Round (2).ToString("N2")
                });
            }

            this.writeSeparator();
            this.seqDoubleHigh(true);
            // This sums the raw TaxAmount values and applies Round(2) once, so the total can
            // differ slightly from adding the printed rows. The base column of the total row stays
            // empty.
            this.writeColumns(new[] { "UKUPNO", data.Sum(x => x.TaxAmount).Round(2).ToString("N2"), "" });
            this.seqDoubleHigh(false);

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
