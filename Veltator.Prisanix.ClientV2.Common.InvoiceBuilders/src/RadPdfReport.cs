/*
 * Lays out a paged PDF with Telerik's fixed-document model, keeping a vertical offset for each
 * page and drawing text, images, QR codes and tables down the page. DrawElement is the drawing
 * path for all of them. It measures each element against the space left, moves to or creates the
 * next page when needed, and splits content that does not fit. SavePosition, RestorePosition and
 * MoveToEnd let derived classes draw blocks side by side and then continue below the tallest one.
 * Tables go StartTable, rows, EndTableAndWrite, and GeneratePDF finally stamps each page's footer
 * and exports the bytes.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Zip;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
	public class RadPdfReport
	{
		private PdfMargins margins;
		RadFixedDocument document;
		RadFixedPage currentPage;
		FixedContentEditor editor;
		/// <summary>
		/// Page size less the margins, fixed at construction after any signature space has been
		/// added to the bottom margin.
		/// </summary>
		protected readonly double ClientWidth;
		protected readonly double ClientHeight;
		/// <summary>
		/// Every page is created at this size, and all offsets and available heights are computed
		/// from it.
		/// </summary>
		static readonly Size pageSize = new Size(793.6, 1122.5);
		protected const double DefaultFontSize = 14;
		protected const double DefaultHeavyFontSize = 21;
		protected const double LineSpacing = 1.4;
		double activeTableWidth;
		/// <summary>
		/// Page index recorded by SavePosition; the saved offset itself lives in that page's
		/// PagePosition.
		/// </summary>
		int savedPositionPageIndex;

		/// <summary>
		/// Set from addHeaderFooterMarginSpace; it decides both the reserved bottom space and
		/// whether GeneratePDF draws the signature block.
		/// </summary>
		private bool showFiskalnaSignature;
		protected bool ShowFiskalnaSignature { get { return showFiskalnaSignature; } }


		protected CultureInfo hrCulture = new CultureInfo("hr-HR");
		/// <summary>
		/// Full-weight rule for the header row and the last table row; bottomBorderHair is used
		/// between ordinary rows.
		/// </summary>
		private readonly TableCellBorders bottomBorder = new TableCellBorders(null, null, null, new Telerik.Windows.Documents.Fixed.Model.Editing.Border(1, BorderStyle.Single, Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColors.Black));
		private readonly TableCellBorders bottomBorderHair = new TableCellBorders(null, null, null, new Telerik.Windows.Documents.Fixed.Model.Editing.Border(0.2, BorderStyle.Single, Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColors.Black));
		private readonly TableCellBorders noBorders = new TableCellBorders(null, null, null, null);
		private readonly double tablePadding = 4;
		/// <summary>
		/// One entry per document page at the same index, holding that page's current, maximum and
		/// saved offsets from the page top.
		/// </summary>
		private List<PagePosition> pagePositions = new List<PagePosition>();
		private int currentPageIndex = -1;
		private Table activeTable = null;
		private TableHeader[] activeTableHeaders = null;

		/// <summary>
		/// Fonts are initialised first because measuring the signature block needs them. When
		/// addHeaderFooterMarginSpace is true, the bottom margin grows by that block's height plus
		/// 10. Because margins is kept by reference, a PdfMargins object passed in is changed too.
		/// Client sizes come from the adjusted margins, and the first page is created so drawing
		/// can start at once.
		/// </summary>
		public RadPdfReport(bool addHeaderFooterMarginSpace, PdfMargins margins = null)
		{
			FiskalnaFontsRepository.Init();
			this.showFiskalnaSignature = addHeaderFooterMarginSpace;
			this.margins = margins ?? new PdfMargins();
			if (showFiskalnaSignature)
				this.margins.Bottom += (int)generateFiskalnaSignatureBlock().Measure().Height + 10;

			Size pageSize = RadPdfReport.pageSize;
			ClientWidth = pageSize.Width - this.margins.Right - this.margins.Left;
			pageSize = RadPdfReport.pageSize;
			ClientHeight = pageSize.Height - this.margins.Top - this.margins.Bottom;
			document = new RadFixedDocument();
			addNewPage();
			savedPositionPageIndex = 0;
		}

		private Block generateFiskalnaSignatureBlock()
		{
			var block = new Block();
			block.TextProperties.Font = FiskalnaFontsRepository.InvoiceFont;
			block.TextProperties.FontSize = 11;
			block.HorizontalAlignment = HorizontalAlignment.Center;
			block.InsertText("www.pos-receipts.example");
			return block;
		}

		/// <summary>
		/// A new page starts its offset at the top margin and becomes the active page with a fresh
		/// editor.
		/// </summary>
		private void addNewPage()
		{
			currentPage = document.Pages.AddPage();
			currentPage.Size = RadPdfReport.pageSize;
			currentPageIndex = document.Pages.Count - 1;
			pagePositions.Add(new PagePosition(margins.Top));
			setActivePageIndex(currentPageIndex);
		}
		/// <summary>
		/// The shift may be negative, as alignTop uses it; the page maximum only ever rises.
		/// </summary>
		protected void AddOffset(double offset)
		{
			pagePositions[currentPageIndex].CurrentOffset += offset;
			if (pagePositions[currentPageIndex].CurrentOffset > pagePositions[currentPageIndex].MaxPosition)
				pagePositions[currentPageIndex].MaxPosition = pagePositions[currentPageIndex].CurrentOffset;
		}
		/// <summary>
		/// Call after all content is drawn. On each page the signature block, when enabled, and the
		/// page number, only when there are several pages, are drawn from the same position below
		/// the client area. Center and right alignment keep them apart on that line.
		/// </summary>
		public byte[] GeneratePDF()
		{
			for (int i = 0; i < pagePositions.Count; i++)
			{
				setActivePageIndex(i);
				editor.Position.Translate(margins.Left, this.ClientHeight + 18);
				if (showFiskalnaSignature)
					editor.DrawBlock(generateFiskalnaSignatureBlock(), new Size(this.ClientWidth, double.PositiveInfinity));


				if (pagePositions.Count > 1)
					editor.DrawBlock(generatePageNumberBlock(i), new Size(this.ClientWidth, double.PositiveInfinity));
			}

			var pdfFormatProvider = new PdfFormatProvider();
			pdfFormatProvider.ExportSettings.ComplianceLevel = PdfComplianceLevel.None;
			return pdfFormatProvider.Export(document);
		}

		private IBlockElement generatePageNumberBlock(int i)
		{
			var block = new Block();
			block.TextProperties.Font = FiskalnaFontsRepository.InvoiceFont;
			block.TextProperties.FontSize = 12;
			block.HorizontalAlignment = HorizontalAlignment.Right;
			block.InsertText((i + 1).ToString() + " / " + pagePositions.Count.ToString());
			return block;
		}

		/// <summary>
		/// Draws at the current offset, shifted right by horizontalOffset times ClientWidth. The
		/// space left is page height minus offset and both margins, floored at 0. keepTogether
		/// measures against a full page instead, so an element taller than what is left moves whole
		/// to the next page rather than splitting. After a page move the element is re-measured in
		/// the new page's space.
		/// </summary>
		protected void DrawElement(IBlockElement element, double? width = null, bool movePosition = true, double horizontalOffset = 0, bool anchorAtBottom = false, bool keepTogether = false)
		{
			editor.Position.Translate(margins.Left + (ClientWidth * horizontalOffset), pagePositions[currentPageIndex].CurrentOffset);
			double availableWidthWhole = pageSize.Height - margins.Bottom - margins.Top;
			Size clientSizeWhole = new Size(width ?? ClientWidth, availableWidthWhole);
			double availableWidth = pageSize.Height - pagePositions[currentPageIndex].CurrentOffset - margins.Bottom - margins.Top;
			if (availableWidth < 0) availableWidth = 0;

			Size clientSize = new Size(width ?? ClientWidth, availableWidth);

			Size elementSize = element.Measure(keepTogether ? clientSizeWhole : clientSize);
			bool newPageAdded = false;
			if (elementSize.Height > clientSize.Height)
			{
				moveToNextPage();
				newPageAdded = true;
				editor.Position.Translate(margins.Left + (ClientWidth * horizontalOffset), pagePositions[currentPageIndex].CurrentOffset);
				availableWidth = pageSize.Height - pagePositions[currentPageIndex].CurrentOffset - margins.Bottom - margins.Top;
				clientSize = new Size(width ?? ClientWidth, availableWidth);
				elementSize = element.Measure(clientSize);
			}
			// Split returns the remainder, the fitting part is drawn here, and the remainder is
			// drawn recursively on the next page without anchorAtBottom or keepTogether. If this
			// call already moved to a new page, the offset is advanced instead of moving again.
			if (element.HasPendingContent)
			{
				IBlockElement nextBlock = element.Split();
				if (width.HasValue)
					elementSize = new Size(width.Value, elementSize.Height);
				editor.DrawBlock(element, elementSize);
				if (!newPageAdded)
					moveToNextPage();
				else
					pagePositions[currentPageIndex].CurrentOffset += element.Measure(clientSize).Height;
				DrawElement(nextBlock, width, movePosition, horizontalOffset);
			}
			else
			{
				// Puts the element's bottom at ClientHeight from the page top at the left margin,
				// ignoring horizontalOffset.
				if (anchorAtBottom)
					editor.Position.Translate(margins.Left, ClientHeight - elementSize.Height);
				editor.DrawBlock(element, clientSize);
				// The maximum rises even when movePosition is false, so MoveToEnd can later get
				// below elements drawn without advancing.
				double newPosition = pagePositions[currentPageIndex].CurrentOffset + element.Measure(clientSize).Height;
				if (newPosition > pagePositions[currentPageIndex].MaxPosition)
					pagePositions[currentPageIndex].MaxPosition = newPosition;
				if (movePosition) pagePositions[currentPageIndex].CurrentOffset = newPosition;
			}
		}
		/// <summary>
		/// Reuses an existing following page, as after RestorePosition went back, and only creates
		/// one when on the last page.
		/// </summary>
		private void moveToNextPage()
		{
			if ((currentPageIndex + 1) == pagePositions.Count)
				addNewPage();
			else
				setActivePageIndex(currentPageIndex + 1);
		}
		/// <summary>
		/// An editor is bound to one page, so each switch makes a new one set to the invoice font.
		/// </summary>
		private void setActivePageIndex(int pageIndex)
		{
			currentPageIndex = pageIndex;
			currentPage = document.Pages[pageIndex];
			editor = new FixedContentEditor(currentPage);
			editor.TextProperties.Font = FiskalnaFontsRepository.InvoiceFont;
		}
		/// <summary>
		/// Continues on the last page below the lowest point drawn there, clearing the tallest of
		/// any side-by-side content.
		/// </summary>
		protected void MoveToEnd()
		{

			if (currentPageIndex < pagePositions.Count - 1)
				setActivePageIndex(pagePositions.Count - 1);

			pagePositions[currentPageIndex].CurrentOffset = pagePositions[currentPageIndex].MaxPosition;
		}

		/// <summary>
		/// Only one page index is kept, so a second call replaces the first; each page keeps its
		/// own saved offset.
		/// </summary>
		protected void SavePosition()
		{
			savedPositionPageIndex = currentPageIndex;
			pagePositions[currentPageIndex].SavedPosition = pagePositions[currentPageIndex].CurrentOffset;
		}
		/// <summary>
		/// If the layout has since moved to another page, it goes back to the saved page and
		/// continues from the saved position there.
		/// </summary>
		protected void RestorePosition()
		{
			if (currentPageIndex != savedPositionPageIndex)
				setActivePageIndex(savedPositionPageIndex);
			pagePositions[currentPageIndex].CurrentOffset = pagePositions[currentPageIndex].SavedPosition;
		}

		/// <summary>
		/// Size 14, or 9 with smallFont, in the bold or normal invoice font; null text becomes
		/// empty.
		/// </summary>
		private void addTableCell(string text, TableRow row, double preferredWidth, TableCellBorders borders, HorizontalAlignment align = HorizontalAlignment.Left, bool bold = false, bool smallFont = false)
		{
			TableCell cell = row.Cells.AddTableCell();
			cell.Borders = borders;

			Block block = cell.Blocks.AddBlock();
			block.LineSpacing = 1.1;
			block.TextProperties.FontSize = DefaultFontSize;
			cell.PreferredWidth = preferredWidth;

			block.HorizontalAlignment = align;
			if (smallFont)
			{
				block.TextProperties.FontSize = 9;
			}
			block.TextProperties.Font = bold ? FiskalnaFontsRepository.InvoiceFontBold : FiskalnaFontsRepository.InvoiceFont;
			block.InsertText(text ?? "");
		}

		/// <summary>
		/// Only one table is open at a time, and a second call discards the first. WidthMultiplier
		/// is a fraction of the table width: 0.25 of a 500-wide table gives a 125-wide column. The
		/// header row is bold with a full-weight bottom border.
		/// </summary>
		protected void StartTable(double? width, params TableHeader[] headers)
		{
			activeTable = new Table();
			activeTableHeaders = headers.ToArray();
			activeTable.DefaultCellProperties.Padding = new Thickness(tablePadding);
			activeTableWidth = width ?? ClientWidth;

			TableRow headRow = activeTable.Rows.AddTableRow();
			for (int i = 0; i < headers.Length; i++)
				addTableCell(headers[i].Caption, headRow, activeTableHeaders[i].WidthMultiplier * activeTableWidth, bottomBorder, activeTableHeaders[i].Align, true);
		}
		/// <summary>
		/// Every row method throws ArgumentOutOfRangeException unless there is exactly one text per
		/// header.
		/// </summary>
		protected void AddTableRowNoBorder(params string[] contentText)
		{
			if (contentText.Length != activeTableHeaders.Length) throw new ArgumentOutOfRangeException("Mismatching number of cells");

			TableRow tr = activeTable.Rows.AddTableRow();
			for (int i = 0; i < contentText.Length; i++)
				addTableCell(contentText[i], tr, activeTableHeaders[i].WidthMultiplier * activeTableWidth, noBorders, activeTableHeaders[i].Align);
		}
		/// <summary>
		/// Ordinary row with a hairline bottom border.
		/// </summary>
		protected void AddTableRow(params string[] contentText)
		{
			if (contentText.Length != activeTableHeaders.Length) throw new ArgumentOutOfRangeException("Mismatching number of cells");

			TableRow tr = activeTable.Rows.AddTableRow();
			for (int i = 0; i < contentText.Length; i++)
				addTableCell(contentText[i], tr, activeTableHeaders[i].WidthMultiplier * activeTableWidth, bottomBorderHair, activeTableHeaders[i].Align);
		}
		/// <summary>
		/// Hairline row in the 9-point font.
		/// </summary>
		protected void AddTableRowSmall(params string[] contentText)
		{
			if (contentText.Length != activeTableHeaders.Length) throw new ArgumentOutOfRangeException("Mismatching number of cells");

			TableRow tr = activeTable.Rows.AddTableRow();
			for (int i = 0; i < contentText.Length; i++)
				addTableCell(contentText[i], tr, activeTableHeaders[i].WidthMultiplier * activeTableWidth, bottomBorderHair, activeTableHeaders[i].Align, false, true);
		}

		/// <summary>
		/// Gives the last row, or the header row if no rows were added, the full-weight border. The
		/// table is then drawn through DrawElement so it can split across pages. Active state is
		/// cleared, so the row methods need a new StartTable.
		/// </summary>
		protected void EndTableAndWrite(bool movePosition = true)
		{
			TableRow lastTableRow = activeTable.Rows.Last();
			foreach (var cell in lastTableRow.Cells)
				cell.Borders = this.bottomBorder;
			DrawElement(activeTable, activeTableWidth, movePosition);
			activeTable = null;
			activeTableHeaders = null;
			activeTableWidth = 0;
		}

		/// <summary>
		/// All line-ending styles become \r, and each line gets its own line break. A non-zero
		/// horizontalOffsetMultiplier narrows the block to the space right of the offset: 0.5
		/// starts halfway and uses half of ClientWidth.
		/// </summary>
		protected void DrawText(string text, bool bold = false, double fontSize = DefaultFontSize, HorizontalAlignment align = HorizontalAlignment.Left, bool movePosition = true, double horizontalOffsetMultiplier = 0, bool anchorAtBottom = false, bool keepTogether = false, bool alignTop = false)
		{
			if (text == null) text = string.Empty;
			Block block = new Block();
			block.LineSpacing = LineSpacing;
			block.TextProperties.Font = bold ? FiskalnaFontsRepository.InvoiceFontBold : FiskalnaFontsRepository.InvoiceFont;
			block.TextProperties.FontSize = fontSize;
			text = text.Replace("\r\n", "\r").Replace("\n", "\r");
			text.Split(new[] { "\r" }, StringSplitOptions.None).ToList().ForEach(line =>
			{
				block.InsertText(line);
				block.InsertLineBreak();
			});
			block.HorizontalAlignment = align;
			double availableWidth = ClientWidth;
			if (horizontalOffsetMultiplier != 0)
				availableWidth = ClientWidth * (1 - horizontalOffsetMultiplier);
			// The block puts its line spacing above each line; alignTop takes the first line's
			// out, so the tops of side-by-side texts of different sizes line up.
			if (alignTop)
				AddOffset(-(LineSpacing - 1) * fontSize);
			// With LineSpacing 1.4 and font size 14, alignTop has moved the offset up by 5.6
			// before this draw.
			DrawElement(block, availableWidth, movePosition, horizontalOffsetMultiplier, anchorAtBottom, keepTogether);
		}

		/// <summary>
		/// Passes the JPEG bytes through as 8-bit RGB data with the DCTDecode filter, taking the
		/// given width and height as the image's size.
		/// </summary>
		protected void DrawJpgImage(byte[] rgbJpgImage, int imageWidth, int imageHeight, HorizontalAlignment align = HorizontalAlignment.Left, bool movePosition = true, double horizontalOffsetMultiplier = 0)
		{
			EncodedImageData image = new EncodedImageData(rgbJpgImage, 8, imageWidth, imageHeight, "DeviceRGB", new[] { "DCTDecode" });
			DrawJpgImage(image, imageWidth, imageHeight, align, movePosition, horizontalOffsetMultiplier);
		}

		/// <summary>
		/// The image sits in a block, so it is placed, offset and paged by DrawElement like text.
		/// </summary>
		protected void DrawJpgImage(EncodedImageData imageData, int imageWidth, int imageHeight, HorizontalAlignment align = HorizontalAlignment.Left, bool movePosition = true, double horizontalOffsetMultiplier = 0)
		{
			Block imageBlock = new Block();
			imageBlock.LineSpacing = LineSpacing;
			imageBlock.HorizontalAlignment = align;
			imageBlock.InsertImage(new ImageSource(imageData));
			double availableWidth = ClientWidth;
			if (horizontalOffsetMultiplier != 0)
				availableWidth = ClientWidth * (1 - horizontalOffsetMultiplier);
			DrawElement(imageBlock, availableWidth, movePosition, horizontalOffsetMultiplier);
		}

		/// <summary>
		/// Renders the code at one byte per grey pixel, Deflate-compresses the pixels and tags them
		/// DeviceGray with FlateDecode, then draws them through the image path.
		/// </summary>
		protected void DrawQrCode(string content, int size, PosQrEc ec = PosQrEc.M15, HorizontalAlignment align = HorizontalAlignment.Left, bool movePosition = true, double horizontalOffsetMultiplier = 0)
		{
			PosQrPixelImage img = QrCodeGenerator.GetQrCodeRawPixels(content, size, ec, PosQrPixelFormat.Mono8bpp);
			byte[] compr;
			using (MemoryStream s = new MemoryStream())
			{
				// Disposing the compressing stream before ToArray flushes its final compressed
				// bytes into the MemoryStream.
				using (Stream def = new CompressedStream(s, StreamOperationMode.Write, new DeflateSettings()))
				{
					def.Write(img.Pixels, 0, img.Pixels.Length);
				}
				compr = s.ToArray();
			}
			EncodedImageData image = new EncodedImageData(compr, 8, img.Width, img.Height, "DeviceGray", new[] { "FlateDecode" });
			DrawJpgImage(image, img.Width, img.Height, align, movePosition, horizontalOffsetMultiplier);
		}
	}
}
