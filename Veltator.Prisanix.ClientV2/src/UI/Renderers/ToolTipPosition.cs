/*
 * Declares two enums: an Action of hover or click, and four tooltip positions numbered 0 to 3.
 */
namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    public enum Action
    {
        OnHover,
        OnClick
    }

    public enum ToolTipPosition
    {
        Bottom = 0,
        Right = 1,
        Left = 2,
        Top = 3
    }
}
