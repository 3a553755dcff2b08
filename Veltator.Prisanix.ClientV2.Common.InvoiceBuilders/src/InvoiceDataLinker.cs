/*
 * Fills the display fields of invoices and quotations (company name, header, footer, payment
 * method text, buyer label and print width) from a company, its settings, a location and a list of
 * credit cards. An instance keeps these inputs from construction, and LinkInvoice or LinkQuotation
 * write the derived text onto the given document. The static Compile methods do the derivation and
 * can also be called on their own. The quotation variants fall back to the invoice ones when the
 * location's SameAsInInvoices flag is set. Multi-line results are converted to CRLF breaks when
 * the platform newline is a bare LF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
    public class InvoiceDataLinker
    {
        private Company company;
        private CompanySetting companySettings;
        private Location location;
        private IEnumerable<CreditCard> creditCards;

        public InvoiceDataLinker(Company company, CompanySetting companySettings, Location location, IEnumerable<CreditCard> creditCards)
        {
            this.company = company;
            // A null settings object becomes an empty CompanySetting, so the buyer-name lookup can
            // read it without a null check. Company and location get no such default, and a null
            // value fails when a document is linked.
            this.companySettings = companySettings ?? new CompanySetting();
            this.location = location;
            this.creditCards = creditCards;
        }

        /// <summary>
        /// Overwrites the invoice's display fields from the stored inputs. posLineWidth is copied
        /// as given, so null is stored as null.
        /// </summary>
        public void LinkInvoice(Invoice invoice, int? posLineWidth = null)
        {
            invoice.CompanyName = CompileHeaderCompanyName(company, location);
            invoice.CompanyIsDemo = company.IsDemo;
            invoice.CompanyIsTaxPayer = company.IsTaxPayer;
            invoice.PaymentMethodString = CompilePaymentMethod(invoice, creditCards);

            // A null or empty custom label falls back to the literal KUPAC.
            invoice.UserDefinedBuyersName = string.IsNullOrEmpty(companySettings.UserDefinedBuyersName) ? "KUPAC" : companySettings.UserDefinedBuyersName;
            invoice.InvoiceFooter = CompileFooter(location);
            invoice.InvoiceHeader = CompileHeader(company, location);
            invoice.PrintLineWidth = posLineWidth;
        }
        /// <summary>
        /// Starts from the payment method's description. For a card payment that has a
        /// CreditCardID, it appends the matching card's name in parentheses, so description D with
        /// card Visa gives "D (Visa)".
        /// </summary>
        public static string CompilePaymentMethod(Invoice invoice, IEnumerable<CreditCard> creditCards)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(invoice.PaymentMethodID.GetDescription());
            if (invoice.PaymentMethodID == PaymentMethod.Card && invoice.CreditCardID.HasValue && creditCards != null)
            {
                // SingleOrDefault throws if two cards share the ID. An ID with no matching card
                // leaves only the description.
                string cardName = creditCards.Where(cc => cc.ID == invoice.CreditCardID).Select(cc => cc.Name).SingleOrDefault();
                if (cardName != null)
                    sb.AppendFormat(" ({0})", cardName);
            }
            // An empty description with no card name yields null rather than an empty string.
            if (sb.Length == 0)
                return null;
            return sb.ToString();
        }

        /// <summary>
        /// Same steps as LinkInvoice, but the name, header and footer come from the
        /// quotation-specific Compile methods.
        /// </summary>
        public void LinkQuotation(Quotation quotation, int? posLineWidth = null)
        {
            quotation.CompanyName = CompileQuotationHeaderCompanyName(company, location);
            quotation.CompanyIsDemo = company.IsDemo;
            quotation.CompanyIsTaxPayer = company.IsTaxPayer;
            quotation.PaymentMethodString = CompilePaymentMethod(quotation, creditCards);
            quotation.UserDefinedBuyersName = string.IsNullOrEmpty(companySettings.UserDefinedBuyersName) ? "KUPAC" : companySettings.UserDefinedBuyersName;
            quotation.QuotationFooter = CompileQuotationFooter(location);
            quotation.QuotationHeader = CompileQuotationHeader(company, location);
            quotation.PrintLineWidth = posLineWidth;
        }

        /// <summary>
        /// Mirrors the invoice overload, reading the quotation's PaymentMethod and CreditCardID.
        /// </summary>
        public static string CompilePaymentMethod(Quotation quotation, IEnumerable<CreditCard> creditCards)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(quotation.PaymentMethod.GetDescription());
            if (quotation.PaymentMethod == PaymentMethod.Card && quotation.CreditCardID.HasValue && creditCards != null)
            {
                string cardName = creditCards.Where(cc => cc.ID == quotation.CreditCardID).Select(cc => cc.Name).SingleOrDefault();
                if (cardName != null)
                    sb.AppendFormat(" ({0})", cardName);
            }
            if (sb.Length == 0)
                return null;
            return sb.ToString();
        }


        public static string CompileQuotationFooter(Location location)
        {
            // When the location reuses its invoice texts, the quotation footer is identical to the
            // invoice footer.
            if (location.SameAsInInvoices)
                return CompileFooter(location);
            return combineStrings(location.QuotationFooterText1, location.QuotationFooterText2, location.QuotationFooterText3, location.QuotationFooterText4);
        }

        public static string CompileQuotationHeaderCompanyName(Company company, Location location)
        {
            if (location.SameAsInInvoices)
                return CompileHeaderCompanyName(company, location);
            // QuotationHeaderText1 overrides the company name only when it is non-empty.
            return string.IsNullOrEmpty(location.QuotationHeaderText1) ? company.Name : location.QuotationHeaderText1;
        }

        /// <summary>
        /// Each of four lines takes the location's quotation text when it is non-empty and
        /// otherwise a labelled company value. For example, an empty QuotationHeaderText3 with OIB
        /// 123 gives the line "OIB: 123". Every line, the last included, ends with a line break.
        /// </summary>
        public static string CompileQuotationHeader(Company company, Location location)
        {
            StringBuilder sb = new StringBuilder();
            if (location.SameAsInInvoices)
                return CompileHeader(company, location);

            if (!string.IsNullOrEmpty(location.QuotationHeaderText2))
                sb.AppendLine(location.QuotationHeaderText2);
            else sb.AppendLine(company.CompanyAddress);
            if (!string.IsNullOrEmpty(location.QuotationHeaderText3))
                sb.AppendLine(location.QuotationHeaderText3);
            else sb.AppendLine("OIB: " + company.OIB);
            if (!string.IsNullOrEmpty(location.QuotationHeaderText4))
                sb.AppendLine(location.QuotationHeaderText4);
            else sb.AppendLine("Telefon: " + company.Phone);
            if (!string.IsNullOrEmpty(location.QuotationHeaderText5))
                sb.AppendLine(location.QuotationHeaderText5);
            else sb.AppendLine("E-mail: " + company.Email);

            string result = sb.ToString();
            // AppendLine uses the platform newline. On LF-only platforms each break is widened to
            // CRLF, while Windows output is already CRLF and is left as it is.
            if (System.Environment.NewLine == "\n")
                result = result.Replace("\n", "\r\n");
            return result;
        }

        /// <summary>
        /// Text1 is the name line only; Text2 to Text5 are handled in CompileHeader.
        /// </summary>
        public static string CompileHeaderCompanyName(Company company, Location location)
        {
            return string.IsNullOrEmpty(location.InvoiceHeaderText1) ? company.Name : location.InvoiceHeaderText1;
        }

        public static string CompileFooter(Location location)
        {
            return combineStrings(location.InvoiceFooterText1, location.InvoiceFooterText2, location.InvoiceFooterText3, location.InvoiceFooterText4);
        }

        /// <summary>
        /// Invoice counterpart of CompileQuotationHeader, with the same fallbacks and trailing
        /// break, read from the InvoiceHeaderText2 to InvoiceHeaderText5 fields.
        /// </summary>
        public static string CompileHeader(Company company, Location location)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(location.InvoiceHeaderText2))
                sb.AppendLine(location.InvoiceHeaderText2);
            else sb.AppendLine(company.CompanyAddress);
            if (!string.IsNullOrEmpty(location.InvoiceHeaderText3))
                sb.AppendLine(location.InvoiceHeaderText3);
            else sb.AppendLine("OIB: " + company.OIB);
            if (!string.IsNullOrEmpty(location.InvoiceHeaderText4))
                sb.AppendLine(location.InvoiceHeaderText4);
            else sb.AppendLine("Telefon: " + company.Phone);
            if (!string.IsNullOrEmpty(location.InvoiceHeaderText5))
                sb.AppendLine(location.InvoiceHeaderText5);
            else sb.AppendLine("E-mail: " + company.Email);

            string result = sb.ToString();
            if (System.Environment.NewLine == "\n")
                result = result.Replace("\n", "\r\n");
            return result;
        }

        /// <summary>
        /// Drops null and empty entries and joins the rest with the platform newline, so there are
        /// no blank lines and no trailing break, unlike the header methods. For example, ("A",
        /// null, "B", "") gives A, a break, then B. Input that is all empty gives an empty string.
        /// </summary>
        private static string combineStrings(params string[] text)
        {
            if (text == null || text.Length == 0) return string.Empty;
            string result = string.Join(System.Environment.NewLine, text.Where(a => !string.IsNullOrEmpty(a)).ToArray());
            if (System.Environment.NewLine == "\n")
                result = result.Replace("\n", "\r\n");
            return result;
        }
    }
}
