/*
 * Lets a Telerik side drawer turn off swipe gestures on UWP. When the element changes, the
 * element's AreGesturesEnabled flag is copied into a field. The native drawer's Loaded handler
 * then reads it and sets manipulation mode to None if gestures are off.
 */
using Telerik.UI.Xaml.Controls.Primitives;
using Telerik.XamarinForms.PrimitivesRenderer.UWP;
using Windows.UI.Xaml;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomSideDrawerRenderer : SideDrawerRenderer
    {
        /// <summary>
        /// Holds the flag between OnElementChanged and the Loaded event, because the handler
        /// receives only the native sender.
        /// </summary>
        bool _areGesturesEnabled;

        protected override void OnElementChanged(ElementChangedEventArgs<Telerik.XamarinForms.Primitives.RadSideDrawer> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
               _areGesturesEnabled = e.NewElement.AreGesturesEnabled;
               Control.Loaded += OnNativeSideDrawerLoaded;
            }
        }

        void OnNativeSideDrawerLoaded(object sender, RoutedEventArgs e)
        {
            var sideDrawer = sender as RadSideDrawer;

            if (!_areGesturesEnabled)
               sideDrawer.DrawerManipulationMode = DrawerManipulationMode.None;
            // Unsubscribing keeps the handler to one run for each subscription made in
            // OnElementChanged.
            sideDrawer.Loaded -= OnNativeSideDrawerLoaded;
        }
    }
}
