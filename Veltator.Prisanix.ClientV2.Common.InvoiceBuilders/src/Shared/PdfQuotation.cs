/*
 * Renders one quotation record as a PDF from top to bottom. The constructor stores the quotation,
 * copies the logo bytes and then runs create(), which draws a fixed sequence of sections: header,
 * info block, item table, totals, notes, demo notice and footer. Every section draws through
 * base-class helpers that advance one shared vertical offset, so each section starts where the
 * previous one ended. The info and totals sections save the offset, draw one column, restore the
 * offset to draw a second column at the same height, and then call MoveToEnd before adding
 * spacing.
 */
using System;
using System.Linq;
using System.Text;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared
{
	public class PdfQuotation : RadPdfReport
	{
		/// <summary>
		/// Static and mutable, so a change affects every quotation built afterwards;
		/// drawCompanyLogo passes it as both the width and the height.
		/// </summary>
		public static int LogoSize = 160;

		public static int LogoJpgQuality = 100;

		private byte[] companyLogoData;

		/// <summary>
		/// Set only by loadLogo: false for a null or zero-length array, true once the bytes are
		/// copied.
		/// </summary>
		private bool hasLogo;

		/// <summary>
		/// Passed as the last DrawText argument for the footer only.
		/// </summary>
		private readonly bool _anchorFooterAtBottom;

		public Veltator.Prisanix.ClientV2.Models.Database.Quotation Quotation
		{
			get;
			protected set;
		}

		/// <summary>
		/// Yields an empty string rather than null when no quotation is set.
		/// </summary>
		public string QuotationNumber
		{
			get
			{
				Veltator.Prisanix.ClientV2.Models.Database.Quotation quotation = Quotation;
				string result;
				if (quotation == null)
				{
					result = null;
				}
				else
					result = quotation.QuotationNumber.ToString();
                if (result == null)
				{
					result = "";
				}
				return result;
			}
		}

		/// <summary>
		/// The assignment order matters, because create() reads Quotation, the logo fields and
		/// _anchorFooterAtBottom. Assigning any of them after create() would draw the PDF without
		/// it.
		/// </summary>
		public PdfQuotation(Veltator.Prisanix.ClientV2.Models.Database.Quotation quotation, byte[] companyLogoImage, bool anchorFooterAtBottom = false, PdfMargins margins = null) : base(true, margins)
		{
			Quotation = quotation;
			loadLogo(companyLogoImage);
			_anchorFooterAtBottom = anchorFooterAtBottom;
			create();
		}

		private void loadLogo(byte[] companyLogoImage)
		{
			if (companyLogoImage == null || companyLogoImage.Length == 0)
			{
				hasLogo = false;
			}
			else
			{
				// The bytes are copied into a new array, so later changes to the caller's array do
				// not alter the drawn logo.
				companyLogoData = new byte[companyLogoImage.Length];
				Array.Copy(companyLogoImage, companyLogoData, companyLogoData.Length);
				hasLogo = true;
			}
		}

		private void create()
		{
			drawHeader();
			drawInfo();
			drawDetailsTable();
			drawTableFooter();
			drawComment();
			drawDemo();
			drawFooter();
		}

		private void drawHeader()
		{
			var logoPos = 0.0;
			// When a logo was drawn, both header lines get 0.26 instead of 0.0 as the sixth
			// DrawText argument. drawInfo uses that same argument with 0.60 to place the buyer
			// column.
			if (drawCompanyLogo())
				logoPos = 0.26;
			DrawText(Quotation.CompanyName, true, DefaultHeavyFontSize, HorizontalAlignment.Left, true, logoPos, false, false);
			DrawText(Quotation.QuotationHeader, false, DefaultFontSize, HorizontalAlignment.Left, true, logoPos, false, false);
			AddOffset(20);
		}

		private bool drawCompanyLogo()
		{
			if (!hasLogo)
				return false;

			DrawJpgImage(companyLogoData, LogoSize, LogoSize);
			return true;
		}

		private void drawInfo()
		{
			// Saves the top of the block so that the buyer column can be drawn beside the
			// quotation details, starting at the same height.
			SavePosition();
			DrawText("Ponuda broj: " + Quotation.QuotationNumberFormatted, true);
			StringBuilder lines = new StringBuilder();
			lines.AppendLine("Vrijeme ponude: " + Quotation.InsertTime.ToString("dd.MM.yyyy. HH:mm"));
			lines.AppendLine("JIR: " + (string.IsNullOrWhiteSpace(Quotation.JIR) ? "-" : Quotation.JIR));
			lines.AppendLine("ZKI: " + (string.IsNullOrWhiteSpace(Quotation.ProtectionCode) ? "-" : Quotation.ProtectionCode));
			lines.AppendLine("Oznaka blagajnika: " + Quotation.UserCode);
			DrawText(lines.ToString());
			// The buyer column is drawn only when there is a customer name; otherwise the block
			// holds just the quotation details.
			if (!string.IsNullOrEmpty(Quotation.CustomerName))
			{
				RestorePosition();
				DrawText(string.Format("{0}: ", Quotation.UserDefinedBuyersName), true, DefaultFontSize, HorizontalAlignment.Left, true, 0.60);
				lines = new StringBuilder();
				lines.AppendLine(Quotation.CustomerName);
				lines.AppendLine("OIB: " + Quotation.CustomerOIB);
				lines.AppendLine("Adresa: " + Quotation.CustomerAddress);
				// The place line appears only when a zip code or a city exists. With only a zip
				// code, the line is "Mjesto: " plus the zip and a trailing space.
				if (!String.IsNullOrEmpty(Quotation.CustomerZipCode) || !String.IsNullOrEmpty(Quotation.CustomerCity))
				{
					var cityString = "Mjesto: ";
					if (!String.IsNullOrEmpty(Quotation.CustomerZipCode))
						cityString += Quotation.CustomerZipCode + " ";
					if (!String.IsNullOrEmpty(Quotation.CustomerCity))
						cityString += Quotation.CustomerCity;
					lines.AppendLine(cityString);
				}
				// TrimEnd with an empty char array trims whitespace, which removes the newline
				// left by the last AppendLine.
				DrawText(lines.ToString().TrimEnd(new char[0]), false, DefaultFontSize, HorizontalAlignment.Left, true, 0.6);
			}
			MoveToEnd();
			AddOffset(15.0);
		}

		private void drawDetailsTable()
		{
			// Passing null here differs from the tax table, which passes half of ClientWidth as
			// the first argument.
			StartTable(null, new TableHeader("Oznaka", 0.14421053, HorizontalAlignment.Left), new TableHeader("Naziv", 0.316842105, HorizontalAlignment.Left), new TableHeader("Količina", 0.083684211, HorizontalAlignment.Center), new TableHeader("Jed. mj.", 0.095263158, HorizontalAlignment.Center), new TableHeader("Cijena", 0.133157895, HorizontalAlignment.Right), new TableHeader("Popust", 0.092631579, HorizontalAlignment.Right), new TableHeader("Iznos", 0.134210526, HorizontalAlignment.Right));
			foreach (var current in Quotation.Details)
			{
				// PPOM and OSLPDV items are drawn as a borderless row followed by a small row with
				// the explanation in the name column. Every other item is a single normal row.
				if (current.Tax1Type != null && current.Tax1Type == "PPOM")
				{
					AddTableRowNoBorder(current.ItemCode, current.ItemName, current.Quantity.ToQuantity(), current.UnitOfMeasureName, current.Price.ToCurrency(true, false, Quotation.InsertTime), current.Discount.ToPercent(), current.TotalAmount.ToCurrency());
					AddTableRowSmall("", "posebni postupak oporezivanja marže", "", "", "", "", "");
				}
				else if (current.Tax1Type != null && current.Tax1Type == "OSLPDV")
				{
					AddTableRowNoBorder(current.ItemCode, current.ItemName, current.Quantity.ToQuantity(), current.UnitOfMeasureName, current.Price.ToCurrency(true, false, Quotation.InsertTime), current.Discount.ToPercent(), current.TotalAmount.ToCurrency());
					AddTableRowSmall("", "oslobođeno PDV-a", "", "", "", "", "");
				}
				else
				{
					AddTableRow(current.ItemCode, current.ItemName, current.Quantity.ToQuantity(), current.UnitOfMeasureName, current.Price.ToCurrency(true, false, Quotation.InsertTime), current.Discount.ToPercent(), current.TotalAmount.ToCurrency());
				}
			}
			EndTableAndWrite();
			AddOffset(15.0);
		}

		private void drawTableFooter()
		{
			SavePosition();
			// The summary text and the tax table are skipped only when there are no tax lines and
			// the company is not a tax payer.
			var noTaxes = Quotation.Taxes.Count() == 0 && !Quotation.CompanyIsTaxPayer;
			// Standard covers every tax type other than PPOM and OSLPDV, including unset types.
			var standard = Quotation.Taxes.Where(x => x.TaxType != "PPOM" && x.TaxType != "OSLPDV");
			var marginal = Quotation.Taxes.Where(x => x.TaxType == "PPOM");
			var special = Quotation.Taxes.Where(x => x.TaxType == "OSLPDV");
			var hasStandard = standard.Count() > 0;
			var hasMarginal = marginal.Count() > 0;
			var hasSpecial = special.Count() > 0;
			if (!noTaxes)
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (hasMarginal)
					stringBuilder.AppendLine("Posebni postupak oporezivanja marže: " + marginal.Sum(x => x.BaseAmount).ToCurrency(true, false, Quotation.InsertTime));
				if (hasSpecial)
					stringBuilder.AppendLine("Oslobođeno PDV-a: " + special.Sum(x => x.BaseAmount).ToCurrency(true, false, Quotation.InsertTime));
				if (hasStandard)
				{
					// The base excludes the marginal and exempt bases. For example, a net amount
					// of 100 with a PPOM base of 30 and an OSLPDV base of 20 shows 50. The tax
					// amount is the total minus the net amount.
					stringBuilder.AppendLine ("Osnovica: " + (Quotation.NetAmount - marginal.Sum (x => x.BaseAmount) - special.Sum (x => x.BaseAmount)).ToCurrency (true, false, Quotation.InsertTime));
					stringBuilder.AppendLine ("Iznos poreza: " + (Quotation.TotalAmount - Quotation.NetAmount).ToCurrency (true, false, Quotation.InsertTime));
				}
				DrawText (stringBuilder.ToString ().Trim (), true, DefaultFontSize, HorizontalAlignment.Right);
			}
			// The discount is summed from the detail lines, and its line is shown only when the
			// sum is not zero.
			var totalDiscount = Quotation.Details.Sum(d => d.DiscountAmount);
			if (totalDiscount != 0M)
				DrawText("Popust: " + totalDiscount.ToCurrency(true, false, Quotation.InsertTime), true, DefaultFontSize, HorizontalAlignment.Right);
			DrawText("Ukupan iznos: " + Quotation.TotalAmount.ToCurrency(true, false, Quotation.InsertTime), true, DefaultHeavyFontSize, HorizontalAlignment.Right);
			// During the euro transition phase, the total is repeated in the secondary currency
			// along with the fixed rate. AddOffset(-5) pulls that line up toward the main total.
			if (EuroHelpers.IsEuroTransitionPhase(Quotation.InsertTime))
			{
				AddOffset(-5);
				DrawText("Ukupan iznos: " + Quotation.TotalAmount.ToSecondaryCurrency(true, true, Quotation.InsertTime), true, DefaultFontSize, HorizontalAlignment.Right);
				DrawText(String.Format("Fiksni tečaj konverzije: 1 € = {0:N5} kn", EuroHelpers.EuroConversionRate), false, DefaultFontSize, HorizontalAlignment.Right);
			}
			// Returns to the offset saved at the start of this section, so the payment method and
			// the tax table sit beside the right-aligned totals.
			RestorePosition();
			DrawText("Način plaćanja: " + Quotation.PaymentMethod.ToString(), true);
			if (!noTaxes && hasStandard)
			{
				AddOffset(5.0);
				StartTable(new double?(ClientWidth / 2.0), new TableHeader("Porez", 0.250649351, HorizontalAlignment.Left), new TableHeader("Stopa", 0.206493506, HorizontalAlignment.Right), new TableHeader("Osnovica", 0.296103896, HorizontalAlignment.Right), new TableHeader("Iznos", 0.246753247, HorizontalAlignment.Right));
				// Groups the standard tax lines by type and rate, sums their bases and tax
				// amounts, and sorts the groups by ascending rate. For example, two lines of one
				// type at 25% with bases 100 and 50 become one row with a base of 150.
				var standardTaxes = from x in Quotation.Taxes
									where x.TaxType != "PPOM" && x.TaxType != "OSLPDV"
									group x by new
									{
										x.TaxType,
										x.TaxPercent
									} into g
									select new
									{
										g.Key.TaxType,
										g.Key.TaxPercent,
										BaseAmount = g.Sum(s => s.BaseAmount),
										TaxAmount = g.Sum(s => s.TaxAmount)
									} into o
									orderby o.TaxPercent
									select o;
				foreach (var tax in standardTaxes)
					AddTableRow(tax.TaxType, tax.TaxPercent.ToPercent(), tax.BaseAmount.ToCurrency(), tax.TaxAmount.ToCurrency());
				EndTableAndWrite();
			}
			// Moves past both columns before the next section starts.
			MoveToEnd();
			AddOffset(15.0);
		}

		private void drawComment()
		{
			var stringBuilder = new StringBuilder();
			if (!string.IsNullOrWhiteSpace(Quotation.Comment))
			{
				var comment = Quotation.Comment;
				// Only the text before the first ResidenceTax.Separator is printed; everything
				// after it is dropped.
				if (comment.Contains(ResidenceTax.Separator))
					comment = comment.Split(ResidenceTax.Separator)[0];
				stringBuilder.AppendLine("Napomena\r\n" + comment);
			}
			var marginal = Quotation.Taxes.Where(x => x.TaxType == "PPOM");
			var hasMarginal = marginal.Count() > 0;
			if (hasMarginal)
			{
				stringBuilder.AppendLine("Račun je izdan prema posebnom postupku oporezivanja marže, sukladno čl. 95 Zakona o PDV-u");
			}
			// The electronic-record sentence is added only when UserOIB equals this single
			// hard-coded value.
			if (!string.IsNullOrWhiteSpace(Quotation.UserOIB) && Quotation.UserOIB == 73294314024L.ToString())
				stringBuilder.AppendLine("Ovo je ispis računa koji je sastavljen kao elektronički zapis.");
			// The notes block and its spacing are drawn only when at least one line was added.
			if (stringBuilder.Length != 0)
			{
				AddOffset(15.0);
				DrawText(stringBuilder.ToString().Trim(), false);
			}
			// A Storno value of 1 adds a centred line with the cancellation time, which is
			// converted through ToCroatianTime.
			if (Quotation.Storno == 1)
			{
				AddOffset(15.0);
				DrawText(string.Format("Ponuda je stornirana {0:dd.MM.yyyy. HH:mm}", Quotation.StornoTime.ToCroatianTime().Value), true, DefaultFontSize, HorizontalAlignment.Center);
			}
			AddOffset(15.0);
			// Drawn on every quotation, whatever its state.
			DrawText("OVO NIJE FISKALIZIRANI RAČUN", true, DefaultFontSize, HorizontalAlignment.Center);
			AddOffset(15.0);
		}

		private void drawDemo()
		{
			if (!Quotation.CompanyIsDemo)
				return;
			AddOffset(15.0);
			DrawText("Demo tvrtka - isključivo za testiranje" + Environment.NewLine + "Ovaj račun nije prijavljen u Poreznu upravu, niti je zakonski valjan.", true, DefaultHeavyFontSize, HorizontalAlignment.Center);
			AddOffset(15.0);
		}

		private void drawFooter()
		{
			// A null footer becomes an empty string, and the anchoring flag from the constructor
			// is passed as the last argument.
			DrawText((Quotation.QuotationFooter ?? "").Trim(), false, DefaultFontSize, HorizontalAlignment.Center, true, 0.0, _anchorFooterAtBottom);
		}

	}
}
