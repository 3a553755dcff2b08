/*
 * Prints the current stock of each item, sorted by item name, with its unit of measure and
 * quantity. The constructor keeps the whole PrinterSetting, because generate later checks its
 * invoice type, and then builds the report at once. The header, title, print time and separators
 * come before the table, and the location footer follows it.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class InventoryStatusPos : PosReport
    {
        private IEnumerable<InventoryStatus> data;
        private Company company;
        private Location location;
        private PrinterSetting printerSettings;

        public InventoryStatusPos(PrinterSetting printerSettings, IEnumerable<InventoryStatus> data, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            this.data = data;
            this.company = company;
            this.location = location;
            this.printerSettings = printerSettings;


            generate();
        }

        protected override void generate()
        {
            this.writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(company, location), InvoiceDataLinker.CompileHeader(company, location));

            this.seqDoubleHigh(true);
            this.writeLine("Stanje zaliha");
            this.seqDoubleHigh(false);

            this.writeLine("Vrijeme: " + DateTime.Now);

            this.writeSeparator();

            AddColumn("Artikl", int.MinValue, PosAlignment.LEFT);
            AddColumn("Jmj", 6, PosAlignment.LEFT);
            AddColumn("Stanje", 12, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            // OrderBy sorts a copy by ItemName with the default string comparer and leaves the
            // source sequence unchanged.
            foreach (var item in this.data.OrderBy(i => i.ItemName))
            {
                // The Narrow layout puts name, unit and quantity on one row. Any other type prints
                // the name on its own line, then a row with the first column left empty.
                if (printerSettings.PosInvoiceType == PosInvoiceType.Narrow)
                {
                    // ItemsTotal.Value throws InvalidOperationException when an entry has no
                    // total, so every entry must carry one.
                    this.writeColumns(new[] { item.ItemName, item.UnitOfMeasure, item.ItemsTotal.Value.ToQuantity() });
                }
                else
                {
                    this.writeLine(item.ItemName);
                    this.writeColumns(new[] { "", item.UnitOfMeasure, item.ItemsTotal.Value.ToQuantity() });
                }
            }

            this.writeSeparator();

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
