/*
 * Builds receipt text for a fixed character line width in a shared StringBuilder. The text is
 * mixed with brace-delimited tags for bold, double height, paper cut, drawer, logo and QR code.
 * Derived classes implement generate() and call the protected writers. Column layouts are declared
 * with AddColumn and rendered by writeColumnHeaders and writeColumns, where width int.MinValue
 * marks a floating column that takes whatever the fixed columns leave. Compile returns the tagged
 * text, and GetPrintPreview strips the tags.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Globalization;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
	public abstract class PosReport
	{
		/// <summary>
		/// Characters per printed line, which wrapping, centering, separators and the floating
		/// column all depend on. The parameterless and string constructors leave it at 0, and at 0
		/// writeLine appends nothing for non-empty text.
		/// </summary>
		protected int lineWidth;

		protected abstract void generate();

		/// <summary>
		/// Receives all text and tags in call order; setReport and the string constructor replace
		/// it.
		/// </summary>
		protected StringBuilder report = new StringBuilder();

		private readonly List<PosColumn> columns = new List<PosColumn>();

		protected CultureInfo hrCulture = new CultureInfo("hr-HR");

		protected PosReport() { }

		public PosReport(string reportSource)
		{
			report = new StringBuilder(reportSource);
		}

		public PosReport(int lineWidth)
		{
			this.lineWidth = lineWidth;
		}

		protected void ClearColumns()
		{
			columns.Clear();
		}

		/// <summary>
		/// lineWidth minus every fixed column width, skipping int.MinValue: with lineWidth 40 and
		/// columns (floating, 8, 10) it is 22.
		/// </summary>
		private int ColumnFreeWidth
		{
			get
			{
				int width = 0;
				foreach (PosColumn column in columns)
				{
					if (column.Width != int.MinValue) width += column.Width;
				}
				return lineWidth - width;
			}
		}

		protected void AddColumn(string caption, int width, PosAlignment alignment)
		{
			PosColumn column = new PosColumn();
			column.Caption = caption;
			column.Width = width;
			column.Alignment = alignment;
			columns.Add(column);
		}
		/// <summary>
		/// Each tag is switched off again so later text prints normally; a blank header is skipped.
		/// </summary>
		protected void writeHeader(string companyName, string header)
		{
			seqDoubleHigh(true);
			seqBold(true);
			writeLine(companyName);
			seqBold(false);
			seqDoubleHigh(false);
			if (!string.IsNullOrWhiteSpace(header)) writeLine(header);
		}
		protected void writeFooter(string footer)
		{
			writeLine(" ");
			writeLine(footer);
			writeLine(" ");
			writeLine(" ");
			writeLine(Center("www.pos-receipts.example", lineWidth));
			writeLine(" ");
			writeLine(" ");
			writeLine(" ");
			writeLine(" ");
			seqPartialCut();
		}
		protected void writeQrCode(string content)
		{
			report.Append("{QR|" + content + "}");
		}
		/// <summary>
		/// Pads left by half the spare width, rounded down, then right to totalLength: "AB" in 7
		/// gives two spaces, AB, three spaces. Longer text comes back unchanged.
		/// </summary>
		protected string Center(string stringToCenter, int totalLength)
		{
			return stringToCenter.PadLeft(((totalLength - stringToCenter.Length) / 2) + stringToCenter.Length).PadRight(totalLength);
		}

		protected void NewLine()
		{
			writeLine(string.Empty);
		}
		protected void writeLine(string line)
		{
			writeLine(line, false);
		}
		/// <summary>
		/// Here bold means double-high tags. Each Environment.NewLine segment is cut into lineWidth
		/// chunks on separate lines: with lineWidth 10, 23 characters become lines of 10, 10 and 3.
		/// An empty segment gives a blank line, and null counts as empty.
		/// </summary>
		protected void writeLine(string line, bool bold)
		{
			if (line == null) line = "";
			if (bold) seqDoubleHigh(true);
			var lines = line.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			foreach (string l in lines)
			{
				if (l == "")
					report.AppendLine();
				else
				{
					var i = 0;
					var chars = l.ToArray();
					while (true)
					{
						var subString = new string(chars.Skip(lineWidth * (i++)).Take(lineWidth).ToArray());
						if (subString == "") break;
						report.AppendLine(subString);
					}
				}
			}

			if (bold) seqDoubleHigh(false);
		}
		protected void writeColumnHeaders()
		{
			foreach (PosColumn column in columns) write(column.Caption, column.Width, column.Alignment);
			NewLine();
		}
		/// <summary>
		/// values are read by column index, so each column needs an entry. Fixed columns are laid
		/// out first, and the floating column's text is prepended at the end.
		/// </summary>
		protected void writeColumns(params string[] values)
		{
			StringBuilder sbLine = new StringBuilder();
			int iCountColumns = columns.Count;
			int iColumnWithFloatingPart = -1;
			for (int i = 0; i < iCountColumns; i++)
			{
				PosColumn currentColumn = columns[i];
				string currentValue = values[i] != null ? values[i].Trim() : string.Empty;
				if (currentColumn.Width == int.MinValue)
				{
					iColumnWithFloatingPart = i;
					continue;
				}
				// A shorter value is padded by alignment; an exactly fitting one passes only when
				// it starts with '-'. Other values go to processUnderflow, told whether the
				// floating column sits directly to the left.
				if (currentValue.Length < currentColumn.Width || (currentValue.Length == currentColumn.Width && currentValue[0] == '-'))
				{
					sbLine.Append(getString(currentColumn.Alignment, currentColumn.Width, currentValue));
				}
				else
				{
					processUnderflow(currentColumn, currentValue, sbLine, (iColumnWithFloatingPart != -1 && iColumnWithFloatingPart + 1 == i));
				}
			}
			// Leading spaces are stripped, then the untrimmed floating value is cut to one less
			// than the room left and padded to fill it, leaving at least one separating space.
			// With lineWidth 40 and 15 characters left, it is cut to 24 and padded to 25.
			if (iColumnWithFloatingPart != -1)
			{
				int leadingSpaces = 0;
				while (sbLine[leadingSpaces] == ' ') leadingSpaces++;
				stringBuilderDelete(sbLine, 0, leadingSpaces);
				int startLinePosition = 1;
				int addWidth = lineWidth - removeStart(sbLine.ToString(), " ").Length;
				sbLine.Insert(0, stringLeft(values[iColumnWithFloatingPart] ?? string.Empty, (addWidth - startLinePosition)).PadRight(addWidth));
			}
			report.Append(sbLine.ToString());
			NewLine();
		}
		public void stringBuilderDelete(StringBuilder sb, int start, int end)
		{
			sb.Remove(start, (end - start));
		}
		/// <summary>
		/// The sign of maxLength is ignored; null or empty input is returned unchanged.
		/// </summary>
		public string stringLeft(string value, int maxLength)
		{
			if (string.IsNullOrEmpty(value)) return value;
			maxLength = Math.Abs(maxLength);
			return (value.Length <= maxLength ? value : value.Substring(0, maxLength));
		}
		private string removeStart(string str, string remove)
		{
			if (str == null) return str;
			while (str.StartsWith(remove))
			{
				str = str.Substring(remove.Length);
			}
			return str;
		}
		/// <summary>
		/// Next to the floating column, the value may use that column's free width less one.
		/// Otherwise it borrows the trailing spaces already on the line, deleting them so the value
		/// shifts left. The value is then cut to width plus borrowed room less one. With no room,
		/// the column holds width minus one asterisks.
		/// </summary>
		private void processUnderflow(PosColumn currentColumn, string currentValue, StringBuilder sbLine, bool hasFreeWidthColumnBefore)
		{
			int freeColumnWidth = 0;
			if (hasFreeWidthColumnBefore)
			{
				freeColumnWidth = ColumnFreeWidth - 1;
			}
			else
			{
				freeColumnWidth = getUnderflow(currentColumn, currentValue, sbLine);
				if (freeColumnWidth > 0) stringBuilderDelete(sbLine, sbLine.Length - 1 - freeColumnWidth, sbLine.Length - 1);
			}
			if (freeColumnWidth <= 0)
			{
				sbLine.Append(getString(currentColumn.Alignment, currentColumn.Width, "".PadLeft(currentColumn.Width - 1, '*')));
			}
			else
			{
				currentValue = getString(currentColumn.Alignment, currentColumn.Width, stringLeft(currentValue, (currentColumn.Width + freeColumnWidth - 1)));
				sbLine.Append(currentValue);
			}
		}
		/// <summary>
		/// Scans back from the end and stops before index 0. For a negative value each check looks
		/// one position further left. An empty line gives 0.
		/// </summary>
		private int getUnderflow(PosColumn currentColumn, string currentValue, StringBuilder sbLine)
		{
			int isNegative = currentValue[0] == '-' ? 1 : 0;
			int endLinePosition;
			int freeWidthInColumn = 0;
			endLinePosition = sbLine.Length - 1;
			for (; endLinePosition > 0; endLinePosition--)
			{
				if (sbLine[endLinePosition - isNegative] != ' ') { break; }
				freeWidthInColumn++;
			}
			return freeWidthInColumn;
		}
		private string getString(PosAlignment alignment, int width, string value)
		{
			if (width == int.MinValue) width = ColumnFreeWidth;
			switch (alignment)
			{
				case PosAlignment.Center: return PadCenter(value, width);
				case PosAlignment.Right: return value.PadLeft(width);
				default:
				case PosAlignment.Left: return value.PadRight(width);
			}
		}
		public static string PadCenter(string stringToCenter, int totalLength)
		{
			return stringToCenter.PadLeft(((totalLength - stringToCenter.Length) / 2) + stringToCenter.Length).PadRight(totalLength);
		}
		protected string getSpace(int width)
		{
			if (width < 0) width = 0;
			return string.Empty.PadLeft(width);
		}
		/// <summary>
		/// With posAlignmentCorrection, each side containing '€' takes two more columns off the
		/// gap. A negative gap becomes none, and writeLine wraps the result.
		/// </summary>
		protected void writeLine(string left, string right, bool posAlignmentCorrection = false)
		{
			int leftCorrection = 0;
			int rightCorrection = 0;
			if (posAlignmentCorrection && left.Contains("€")) leftCorrection = 2;
			if (posAlignmentCorrection && right.Contains("€")) rightCorrection = 2;
			int width = lineWidth - left.Length - right.Length - leftCorrection - rightCorrection;
			writeLine(left + getSpace(width) + right);
		}
		protected void write(string value, int width) { write(value, width, PosAlignment.Left, 0); }
		/// <summary>
		/// A floating width, or a value starting with a digit, reserves one column. With width 8,
		/// "12345,67" has room for 7, so it becomes seven asterisks padded to 8. With
		/// availableOverflow, a small enough overflow removes that many report characters before
		/// the last one and widens the cell. A larger one gives width asterisks. Center values are
		/// not padded.
		/// </summary>
		protected void write(string value, int width, PosAlignment alignment, int availableOverflow = 0)
		{
			if (value == null) value = string.Empty;
			bool floatingWidth = width == int.MinValue;
			int sign = 0;
			if (floatingWidth)
			{
				width = ColumnFreeWidth;
				sign = 1;
			}
			else
			{
				if (value.Length > 0 && char.IsDigit(value[0])) sign = 1;
			}
			int valueMaxSize = width - sign;
			if (value.Length > valueMaxSize && valueMaxSize >= 0)
			{
				if (floatingWidth) value = value.Substring(0, valueMaxSize);
				else if (availableOverflow > 0)
				{
					int charsOverflow = value.Length - width;
					if (charsOverflow > availableOverflow)
						value = new string('*', width);
					else
					{
						report.Remove(report.Length - charsOverflow - 1, charsOverflow);
						width += charsOverflow;
					}
				}
				else
				{
					value = new string('*', width - 1);
				}
			}
			if (value.Length < width)
			{
				if (alignment == PosAlignment.Left) value = value.PadRight(width, ' ');
				else if (alignment == PosAlignment.Right) value = value.PadLeft(width, ' ');
			}
			report.Append(value);
		}
		protected void setReport(string reportData)
		{
			report = new StringBuilder(reportData);
		}
		protected void writeEmptyLine()
		{
			report.AppendLine(" ");
		}
		protected void writeSeparator()
		{
			for (int i = 0; i < lineWidth; i++) report.Append("-");
			report.AppendLine();
		}
		/// <summary>
		/// Tags are appended inline without a line break; RemoveAllTags strips them for the
		/// preview.
		/// </summary>
		protected void seqBold(bool value = true)
		{
			report.Append(value ? "{B+}" : "{B-}");
		}
		protected void seqPartialCut()
		{
			report.Append("{PC}");
		}
		protected void seqOpenDrawer()
		{
			report.Append("{OD}");
		}
		protected void seqDoubleHigh(bool value = true)
		{
			report.Append(value ? "{D+}" : "{D-}");
		}
		protected void seqLogo()
		{
			report.Append("{LP}");
		}
		/// <summary>
		/// Uses Compile, so an override's output is what gets previewed.
		/// </summary>
		public string GetPrintPreview()
		{
			string data = Compile();
			return PosEscapeTags.RemoveAllTags(data).Trim();
		}
		public virtual string Compile()
		{
			return report.ToString();
		}
	}
}
