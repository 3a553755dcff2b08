/*
 * Shows a hand cursor while the pointer moves over the label's native control and restores the
 * window's earlier cursor when the pointer leaves. That earlier cursor is captured once, when the
 * renderer is created.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Windows.Devices.Input;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Xamarin.Forms.Platform.UWP;
using DependencyObject = Windows.UI.Xaml.DependencyObject;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomLabelRenderer : LabelRenderer
    {
        readonly CoreCursor originalCursor = Window.Current.CoreWindow.PointerCursor;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                Control.PointerExited += Control_PointerExited;
                Control.PointerMoved += Control_PointerMoved;
            }
        }

        void Control_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            // A new hand cursor is built and set on every pointer move over the label.
            var pointerCursor = new CoreCursor(CoreCursorType.Hand, 1);
            if (pointerCursor != null)
                Window.Current.CoreWindow.PointerCursor = pointerCursor;
        }

        void Control_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (originalCursor != null)
                Window.Current.CoreWindow.PointerCursor = originalCursor;
        }
    }
}
