/*
 * One receipt column's caption, character width and alignment; a width of int.MinValue marks it as
 * floating.
 */
namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
	public class PosColumn
	{
		public string Caption { get; set; }
		public int Width { get; set; }
		public PosAlignment Alignment { get; set; }
	}
}
