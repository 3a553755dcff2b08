/*
 * Builds a fixed invoice of two lines for printing and export tests. The amounts add up: 2 x 5 +
 * 1.5 x 10 = 25 gross, 20 net plus 5 tax at 25 %. InvoiceDataLinker then attaches the company,
 * location and card to the invoice, as the program does before printing.
 */
using System;
using System.Collections.Generic;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// A café's invoice of two lines at 25 % tax, linked to its company and location as the
    /// program links it before printing.
    /// </summary>
    internal static class TestInvoices
    {
        public static Company NewCompany()
        {
            // This OIB is one of the valid cases in ValidationTests.
            return new Company { Name = "Kavana Jadran d.o.o.", OIB = "12345678903", Phone = "01 2345 678", Email = "info@jadran.hr" };
        }

        public static Invoice NewInvoice(DateTimeOffset insertTime, PaymentMethod paymentMethod = PaymentMethod.Card, bool demoCompany = false)
        {
            var invoice = new Invoice
            {
                InvoiceNumberFormated = "15/POS1/1",
                InsertTime = insertTime,
                InvoiceType = "Standard",
                UserCode = "Ana",
                PaymentMethodID = paymentMethod,
                CreditCardID = 2,
                ProtectionCode = "0f1e2d3c4b5a69788796a5b4c3d2e1f0",
                JIR = "6a1b2c3d-4e5f-4a6b-8c7d-9e0f1a2b3c4d",
                NetAmount = 20m,
                TotalAmount = 25m,
                Details = new List<InvoiceDetail>
                {
                    new InvoiceDetail { ItemName = "Espresso", UnitOfMeasureName = "kom", Quantity = 2, Price = 5m, TotalAmount = 10m, Tax1Type = "PDV" },
                    new InvoiceDetail { ItemName = "Sok od naranče", UnitOfMeasureName = "kom", Quantity = 1.5m, Price = 10m, TotalAmount = 15m, Tax1Type = "PDV" },
                },
                TaxDetails = new List<InvoiceTax> { new InvoiceTax { TaxType = "PDV", TaxPercent = 25m, BaseAmount = 20m, TaxAmount = 5m } },
            };
            var company = NewCompany();
            // The demo flag is set after NewCompany, so callers can print the same invoice as a
            // demo company's.
            company.IsDemo = demoCompany;
            var location = new Location { Code = "POS1", InvoiceFooterText1 = "Hvala na posjeti!" };
            // CreditCardID 2 on the invoice matches the only card given here, so the linker can
            // find its name.
            new InvoiceDataLinker(company, null, location, new[] { new CreditCard { ID = 2, Name = "Visa" } }).LinkInvoice(invoice, 42);
            return invoice;
        }
    }
}
