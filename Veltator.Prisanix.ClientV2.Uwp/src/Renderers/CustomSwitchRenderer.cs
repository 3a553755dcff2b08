/*
 * Applies the "ToggleSwitchStyle" resource to the native toggle switch. It also sets the on and
 * off content to empty strings, so no state text appears beside the switch.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using SwitchRenderer = Xamarin.Forms.Platform.UWP.SwitchRenderer;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
                return;

            var _switch = e.NewElement;

            if (Control != null)
            {
                Control.Style = (Windows.UI.Xaml.Style)Windows.UI.Xaml.Application.Current.Resources["ToggleSwitchStyle"];
                Control.OffContent = "";
                Control.OnContent = "";
            }
        }
    }
}
