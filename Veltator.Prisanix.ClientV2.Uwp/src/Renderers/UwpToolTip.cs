/*
 * Attaches a native UWP ToolTip to a Xamarin.Forms control, using the values exposed by
 * ToolTipEffect. OnAttached builds the tooltip once. Its content is the rendered content view if
 * one is set, otherwise the text. The background colour, placement, and optional fixed height and
 * width all come from the element. OnDetached removes the tooltip from Control.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using NativeColor = Windows.UI.Color;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class UwpToolTip : PlatformEffect
    {
        protected override void OnAttached()
        {
            ShowToolTip();
        }

        private void ShowToolTip()
        {
            // Container is used when the effect sits on an element that has no native Control.
            var control = Control ?? Container;

            if (control != null)
            {
                object content;

                View contentView = ToolTipEffect.GetContent(Element);
                if (contentView != null)
                {
                    var converter = new ViewToRendererConverter();

                    // The converter turns the Forms view into a native element, so a tooltip can
                    // hold arbitrary layout instead of plain text.
                    var result = converter.Convert(contentView, null, null, null);
                    
                    content = result;
                }
                else
                {
                    content = ToolTipEffect.GetText(Element);
                }

                // If the view is null and the text is also null, the tooltip shows "n/a".
                Windows.UI.Xaml.Controls.ToolTip uwpToolTip = new Windows.UI.Xaml.Controls.ToolTip
                {
                    Background = XamarinColorToNative(ToolTipEffect.GetBackgroundColor(Element)),
                    Content = content ?? "n/a",
                    Placement = GetPosition()
                };


                var height = ToolTipEffect.GetHeight(Element);
                // A height or width of zero or less is skipped, which leaves the tooltip sized to
                // its content.
                if (height > 0)
                    uwpToolTip.Height = height;

                var width = ToolTipEffect.GetWidth(Element);
                if (width > 0)
                    uwpToolTip.Width = width;


                ToolTipService.SetToolTip(control, uwpToolTip);
            }
        }

        private SolidColorBrush XamarinColorToNative(Color color)
        {
            // Forms colour channels run from 0 to 1, and the byte cast truncates. For example, A =
            // 0.5 becomes 127, not 128.
            var a = (byte)(color.A * 255);
            var r = (byte)(color.R * 255);
            var g = (byte)(color.G * 255);
            var b = (byte)(color.B * 255);

            return new SolidColorBrush(NativeColor.FromArgb(a, r, g, b));
        }

        protected override void OnDetached()
        {
            if (Control != null)
            {
                ToolTipService.SetToolTip(Control, null);
            }
        }


        private PlacementMode GetPosition()
        {
            var basePosition = ToolTipEffect.GetPosition(Element);
            // Any position not listed here falls to the default branch, which places the tooltip
            // at the mouse pointer.
            switch (basePosition)
            {
                case ToolTipPosition.Bottom:
                    return PlacementMode.Bottom;
                case ToolTipPosition.Top:
                    return PlacementMode.Top;
                case ToolTipPosition.Right:
                    return PlacementMode.Right;
                case ToolTipPosition.Left:
                    return PlacementMode.Left;
                default:
                    return PlacementMode.Mouse;
            }
        }
    }
}
