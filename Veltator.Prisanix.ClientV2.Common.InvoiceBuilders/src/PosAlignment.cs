/*
 * Text alignment choices; LEFT and RIGHT are aliases sharing Left's and Right's values.
 */
namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
	public enum PosAlignment
	{
		Left = 0,
		Right = 1,
		Center = 2,
		LEFT = Left,
		RIGHT = Right
	}
}
