// Stands in for the back-end server's operations on stored invoices and quotations (the full
// document by its server ID, an invoice's printable as POS text or PDF, a quotation with what its
// print needs, the storno of a quotation) and for its proxy to PayCek, the crypto payment service:
// an opened payment gets a payment code and a PDF with its QR code, and stays unpaid until it is
// cancelled or a test marks it paid (Db.PayCekPaid); no one else can pay it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using SQLite;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace PosServer
{
    [Table("Quotations")]
    public class ServerQuotation : Quotation
    {
        public int? StornoUserID { get; set; }
    }

    /// <summary>
    /// A PayCek payment: Status is pending, paid or cancelled.
    /// </summary>
    public class PayCekPayment
    {
        [PrimaryKey] public string PaymentCode { get; set; }
        public int CompanyID { get; set; }
        public string Amount { get; set; }
        public string Currency { get; set; }
        public string Status { get; set; }
        public DateTimeOffset Created { get; set; }
    }

    public record IdArgs(long ID);
    public record StornoArgs(int ID, int UserID);
    public record PrintableArgs(long ID, int PrintFormatID, int PosLineWidth, int PosInvoiceType);
    public record PayCekItem(string Name, string Units, string Amount);
    public record OpenPayment(string Profile_code, string Dst_amount, List<PayCekItem> Items, string Src_currency, string Language);
    public record OpenPaymentArgs(OpenPayment Data);
    public record PaymentArgs(string Payment_code);

    public partial class Db
    {
        /// <summary>
        /// The buyer's payment, as PayCek would confirm it; only a test calls this.
        /// </summary>
        public void PayCekPaid(string paymentCode)
        {
            var payment = Find<PayCekPayment>(paymentCode);
            payment.Status = "paid";
            Update(payment);
        }
    }

    /// <summary>
    /// The QR code that the buyer scans to pay, with the amount and the payment code.
    /// </summary>
    public class PayCekQrReport : RadPdfReport
    {
        public PayCekQrReport(PayCekPayment payment) : base(false)
        {
            DrawText("PayCek plaćanje", true, DefaultHeavyFontSize, HorizontalAlignment.Center);
            DrawText("Iznos: " + payment.Amount + " " + payment.Currency, align: HorizontalAlignment.Center);
            DrawQrCode("paycek:" + payment.PaymentCode + "?amount=" + payment.Amount + "&currency=" + payment.Currency, 300, align: HorizontalAlignment.Center);
            DrawText("Kod plaćanja: " + payment.PaymentCode, align: HorizontalAlignment.Center);
        }
    }

    public static class Invoices
    {
        public static void Map(Api api)
        {
            api.Post("GetInvoice", (IdArgs a, Db db) =>
            {
                var invoice = FindInvoice(db, a.ID);
                var data = JsonSerializer.SerializeToNode(invoice).AsObject();
                data["Tags"] = JsonSerializer.SerializeToNode(invoice.Tags.Select(t => t.TagID).ToList());
                return data;
            });
            api.Post("GetInvoicePrintable", (PrintableArgs a, Db db) =>
            {
                var invoice = FindInvoice(db, a.ID);
                invoice.PosInvoiceType = (PosInvoiceType)a.PosInvoiceType;
                var settings = db.Table<CompanySetting>().FirstOrDefault(s => s.CompanyID == invoice.CompanyID);
                var data = (PrintFormat)a.PrintFormatID == PrintFormat.pos
                    ? new InvoicePos(invoice, a.PosLineWidth, PrinterCodePage.CP852).GetRawData()
                    : new PdfInvoice(invoice, db.Company(invoice.CompanyID).Logo, settings?.AnchorInvoiceFooterAtBottom == true).GeneratePDF();
                return new { invoice.CompanyID, InvoiceID = invoice.ID, TypeID = a.PrintFormatID, Data = data };
            });
            api.Post("GetQuotation", (IdArgs a, Db db) => QuotationData(FindQuotation(db, a.ID)));
            api.Post("GetQuotationInfoData", (IdArgs a, Db db) => QuotationInfo(db, FindQuotation(db, a.ID)));
            api.Post("StornoQuotation", (StornoArgs a, Db db) =>
            {
                var quotation = FindQuotation(db, a.ID);
                if (quotation.Storno != null || quotation.IsInvoiceCreated)
                    throw new Refused(409, "Ponuda je već stornirana ili je iz nje izdan račun.");
                quotation.Storno = 1;
                quotation.StornoTime = DateTimeOffset.Now;
                quotation.StornoUserID = a.UserID;
                db.Update(quotation);
                return null;
            });
            api.Post("PayCekOpenPayment", (OpenPaymentArgs a, Db db) =>
            {
                var company = db.Company(db.Session.CompanyID);
                if (company.IsPayCekEnabled != true || company.PayCekProfileCode != a.Data.Profile_code)
                    return new { Result = "Nepoznat PayCek profil." };
                if (!decimal.TryParse(a.Data.Dst_amount, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) || amount <= 0)
                    return new { Result = "Neispravan iznos." };
                var payment = new PayCekPayment { PaymentCode = Guid.NewGuid().ToString("N"), CompanyID = company.ID, Amount = a.Data.Dst_amount, Currency = a.Data.Src_currency, Status = "pending", Created = DateTimeOffset.Now };
                db.Insert(payment);
                return new { Result = "OK", payment.PaymentCode, QRCodeReport = new PayCekQrReport(payment).GeneratePDF() };
            });
            api.Post("PayCekGetPaymentInfo", (PaymentArgs a, Db db) => Payment(db, a.Payment_code).Status);
            api.Post("PayCekCancelPayment", (PaymentArgs a, Db db) =>
            {
                var payment = Payment(db, a.Payment_code);
                if (payment.Status == "pending")
                {
                    payment.Status = "cancelled";
                    db.Update(payment);
                }
                return payment.Status;
            });
        }

        /// <summary>
        /// The company's invoice with its lines, taxes and tags, its times in Croatian time.
        /// </summary>
        private static Invoice FindInvoice(Db db, long id)
        {
            var c = db.Session.CompanyID;
            var invoice = db.Table<Invoice>().FirstOrDefault(i => i.ID == id && i.CompanyID == c) ?? throw new Refused(404, "Račun ne postoji.");
            invoice.Details = db.Table<InvoiceDetail>().Where(d => d.InvoiceID == id).ToList();
            invoice.TaxDetails = db.Table<InvoiceTax>().Where(t => t.InvoiceID == id).ToList();
            invoice.Tags = db.Table<InvoiceTag>().Where(t => t.InvoiceID == id).ToList();
            invoice.InsertTime = invoice.InsertTime.ToCroatianTimeOffset();
            invoice.StornoTime = invoice.StornoTime?.ToCroatianTimeOffset();
            invoice.DeliveryDate = invoice.DeliveryDate?.ToCroatianTimeOffset();
            invoice.PaymentDueDate = invoice.PaymentDueDate?.ToCroatianTimeOffset();
            return invoice;
        }

        private static ServerQuotation FindQuotation(Db db, long id)
        {
            var c = db.Session.CompanyID;
            var quotation = db.Table<ServerQuotation>().FirstOrDefault(q => q.ID == id && q.CompanyID == c) ?? throw new Refused(404, "Ponuda ne postoji.");
            quotation.Details = db.Table<QuotationDetail>().Where(d => d.QuotationID == id).ToList();
            quotation.Taxes = db.Table<QuotationTax>().Where(t => t.QuotationID == id).ToList();
            quotation.InsertTime = quotation.InsertTime.ToCroatianTimeOffset();
            quotation.StornoTime = quotation.StornoTime?.ToCroatianTimeOffset();
            return quotation;
        }

        /// <summary>
        /// The quotation under the names of QuotationEditData (the payment method as
        /// PaymentMethodID, the taxes as TaxDetails).
        /// </summary>
        private static JsonObject QuotationData(ServerQuotation quotation)
        {
            var data = JsonSerializer.SerializeToNode(quotation).AsObject();
            data["PaymentMethodID"] = (int)quotation.PaymentMethod;
            data["TaxDetails"] = JsonSerializer.SerializeToNode(quotation.Taxes);
            return data;
        }

        /// <summary>
        /// The quotation with its company, user, location and terminal, and the location's
        /// header and footer texts.
        /// </summary>
        private static JsonObject QuotationInfo(Db db, ServerQuotation quotation)
        {
            var data = QuotationData(quotation);
            var company = db.Company(quotation.CompanyID);
            var user = db.Find<ServerUser>(quotation.UserID);
            var location = db.Find<Location>(quotation.LocationID);
            var terminal = db.Find<Terminal>(quotation.TerminalID);
            var parts = new Dictionary<string, object>
            {
                ["Company"] = new { company.OIB, company.Name, company.Address, company.Place, company.ZipCode, company.Phone, company.Email, company.LogoUri },
                ["User"] = new { user?.Name, user?.OIB, user?.TerminalCode },
                ["Location"] = new { location?.Name },
                ["Terminal"] = new { terminal?.Name },
                [""] = location
            };
            foreach (var part in parts)
                foreach (var value in JsonSerializer.SerializeToNode(part.Value).AsObject().Where(v => part.Key != "" || v.Key.Contains("Text")))
                    data[part.Key + value.Key] = value.Value?.DeepClone();
            data["PaymentMethodName"] = quotation.PaymentMethod.GetDescription();
            return data;
        }

        private static PayCekPayment Payment(Db db, string code)
        {
            var payment = db.Find<PayCekPayment>(code);
            return payment?.CompanyID == db.Session.CompanyID ? payment : throw new Refused(404, "Plaćanje ne postoji.");
        }
    }
}
