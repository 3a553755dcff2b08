/*
 * Builds invoice header and footer text for a location. Each header line takes the location's own
 * text and falls back to a company field when that text is null, empty or whitespace. The grid
 * texts join those lines for display. Location and Company must both be set before any getter is
 * read.
 */
using System;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class LocationCompanyModel
    {
        public Location Location { get; set; }
        public Company Company { get; set; }

        public string InvoiceHeaderText1Helper
        {
            get => string.IsNullOrWhiteSpace(Location.InvoiceHeaderText1) ? Company.Name : Location.InvoiceHeaderText1;
            // The setter discards the value, so a two-way binding can write to it without error
            // but changes nothing.
            set { }                                           //  To avoid binding mode error
        }

        public string InvoiceHeaderText2Helper
        {
            get => string.IsNullOrWhiteSpace(Location.InvoiceHeaderText2) ? Company.CompanyAddress : Location.InvoiceHeaderText2;
            set { }                                           //  To avoid binding mode error
        }

        public string InvoiceHeaderText3Helper
        {
            get => string.IsNullOrWhiteSpace(Location.InvoiceHeaderText3) ? Company.CompanyOIB : Location.InvoiceHeaderText3;
            set { }                                           //  To avoid binding mode error
        }

        public string InvoiceHeaderText4Helper
        {
            get => string.IsNullOrWhiteSpace(Location.InvoiceHeaderText4) ? Company.CompanyPhone : Location.InvoiceHeaderText4;
            set { }                                           //  To avoid binding mode error
        }

        public string InvoiceHeaderText5Helper
        {
            get => string.IsNullOrWhiteSpace(Location.InvoiceHeaderText5) ? Company.CompanyEmail : Location.InvoiceHeaderText5;
            set { }                                           //  To avoid binding mode error
        }


        public string InvoiceHeaderGridText
        {
            // Header lines are joined untrimmed, so all five positions remain, and a line that is
            // empty after the fallback still takes a row.
            get => string.Join("\n", InvoiceHeaderText1Helper, InvoiceHeaderText2Helper, InvoiceHeaderText3Helper, InvoiceHeaderText4Helper, InvoiceHeaderText5Helper);
            set { }                                           //  To avoid binding mode error
        }

        public string InvoiceFooterGridText
        {
            // Trim removes leading and trailing newlines, so when only the first two footer texts
            // are set the result has no blank rows at the end.
            get => string.Join("\n", Location.InvoiceFooterText1, Location.InvoiceFooterText2, Location.InvoiceFooterText3, Location.InvoiceFooterText4).Trim();
            set { }                                           //  To avoid binding mode error
        }
    }
}
