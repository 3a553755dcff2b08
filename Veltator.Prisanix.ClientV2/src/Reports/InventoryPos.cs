/*
 * Prints the item list for a company and location on a receipt printer, with each item's tax
 * labels and retail price. The constructor stores the printer width and inputs, then runs generate
 * at once. generate writes the header, a double-height title, the print time and a three-column
 * table, then the location footer. Each item takes two printed lines: its name alone, then a row
 * that leaves the first column empty and holds the tax text and the price.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class InventoryPos : PosReport
    {
        private IEnumerable<ItemModel> data;
        private Company company;
        private Location location;
        private int? lineWidth;

        public InventoryPos(PrinterSetting printerSettings, IEnumerable<ItemModel> data, Company company, Location location)
            : base(printerSettings.LineWidth.Value)
        {
            this.data = data;
            this.company = company;
            this.location = location;
            this.lineWidth = printerSettings.LineWidth.Value;


            // This call must stay after the field assignments, because generate reads every one of
            // them.
            generate();
        }

        protected override void generate()
        {
            this.writeHeader(InvoiceDataLinker.CompileHeaderCompanyName(company, location), InvoiceDataLinker.CompileHeader(company, location));

            this.seqDoubleHigh(true);
            this.writeLine("Lista artikala");
            this.seqDoubleHigh(false);

            this.writeLine("Vrijeme: " + DateTime.Now);

            this.writeSeparator();

            AddColumn("Artikl", int.MinValue, PosAlignment.LEFT);
            AddColumn("Porez %", 13, PosAlignment.RIGHT);
            AddColumn("Cijena", 10, PosAlignment.RIGHT);

            this.writeColumnHeaders();

            this.writeSeparator();

            foreach (var item in data)
            {
                // n0 drops the decimals, so a Tax1Type of X with 25.0 prints as "X 25". A missing
                // percent gives an empty string, even when a type is set.
                var tax1 = item.Tax1Percent.HasValue ? $"{item.Tax1Type} {item.Tax1Percent.Value.ToString("n0")}" : "";
                var tax2 = item.Tax2Percent.HasValue ? $"{item.Tax2Type} {item.Tax2Percent.Value.ToString("n0")}" : "";

                // This shortens the caller's ItemModel itself. For example, a 40-character name on
                // a 32-column printer keeps its first 32 characters.
                if (item.Name.Length > lineWidth) item.Name = item.Name.Substring(0, lineWidth.GetValueOrDefault(32));

                this.writeLine(item.Name);
                // Join followed by Trim removes the stray space when a tax is missing. An empty
                // tax1 and "Y 5" join to " Y 5", which trims to "Y 5". When both are missing the
                // cell is empty.
                this.writeColumns(new[] { "", string.Join(" ", new[] { tax1, tax2 }).Trim(), item.RetailPrice.ToCurrency() });
            }

            this.writeSeparator();

            this.writeFooter(InvoiceDataLinker.CompileFooter(this.location));
        }
    }
}
