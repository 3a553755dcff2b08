/*
 * Prints the material used during a shift closure: the closure and print times, then item names
 * with their outgoing quantity, sorted by name. Items without an outgoing quantity are left out.
 * The report reads the inherited lineWidth set by the base constructor to choose its label text,
 * so the base call must run before generate.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class TerminalClosureInventoryInfoPos : PosReport
    {
        private IEnumerable<InventoryItem> data;
        private DateTime closureTime;
        private Company company;
        private Location location;

        public TerminalClosureInventoryInfoPos(PrinterSetting printerSettings, IEnumerable<InventoryItem> data, DateTime closureTime, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            this.data = data;
            this.closureTime = closureTime;
            this.company = company;
            this.location = location;

            generate();
        }

        protected override void generate()
        {
            this.writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(company, location), InvoiceDataLinker.CompileHeader(company, location));

            this.seqDoubleHigh(true);
            this.writeLine("Zaključenje smjene - utrošak materijala");
            this.seqDoubleHigh(false);

            // Below 42 columns the shorter label is used. Both labels are followed directly by the
            // timestamp, with no space.
            this.writeLine((this.lineWidth < 42 ? "Vrijeme zaklj.:" : "Vrijeme zaključenja:") + closureTime.ToString("dd.MM.yyyy. HH:mm:ss"));
            // At exactly 32 columns the space after the colon is dropped; every other width keeps
            // it.
            this.writeLine("Vrijeme ispisa:" + (lineWidth == 32 ? "" : " ") + DateTime.Now.ToString("dd.MM.yyyy. HH:mm:ss"));

            this.writeEmptyLine();

            this.writeSeparator();

            this.NewLine();

            this.AddColumn("Artikl", int.MinValue, PosAlignment.LEFT);
            this.AddColumn("Količina", 10, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            foreach (var item in this.data.OrderBy(i => i.ItemName))
            {
                // An item with a null QuantityOut prints nothing, rather than a zero row.
                if (item.QuantityOut.HasValue)
                {
                    this.writeColumns(new[] {
                        item.ItemName,
                        item.QuantityOut.Value.ToQuantity()
                    });
                }
            }

            this.writeSeparator();

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
