/*
 * Defines two small layout holders: a table column description with a caption, a relative width
 * factor and an alignment that defaults to left, and a vertical position record whose three
 * offsets all start at the same top offset.
 */
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
	public class TableHeader
	{
		public string Caption
		{
			get;
			private set;
		}

		/// <summary>
		/// Relative share of the table width: the detail table's seven factors in PdfQuotation add
		/// up to 1.0, as do the tax table's four.
		/// </summary>
		public double WidthMultiplier
		{
			get;
			private set;
		}

		public HorizontalAlignment Align
		{
			get;
			private set;
		}

		public TableHeader(string caption, double widthMultiplier, HorizontalAlignment align = HorizontalAlignment.Left)
		{
			Caption = caption;
			WidthMultiplier = widthMultiplier;
			Align = align;
		}
	}

	internal class PagePosition
	{
		public double MaxPosition;
		public double CurrentOffset;
		public double SavedPosition;

		public PagePosition(double topOffset)
		{
			MaxPosition = topOffset;
			CurrentOffset = topOffset;
			SavedPosition = topOffset;
		}
	}

}
