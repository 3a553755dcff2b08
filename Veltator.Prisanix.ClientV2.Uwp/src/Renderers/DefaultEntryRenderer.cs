/*
 * Applies the WhiteFocusTextbox resource style to every Xamarin.Forms Entry on UWP and turns off
 * spell checking on the native TextBox.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;
using XFEntry = Xamarin.Forms.Entry;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class DefaultEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<XFEntry> e)
        {
            base.OnElementChanged(e);
                
            if (e.NewElement != null)
            {
                ResourceDictionary resources = Application.Current.Resources;
                Style style = (Style)resources["WhiteFocusTextbox"];

                Control.Style = style;
                // This is set after the style, so a spell-check setter inside the style cannot
                // turn it back on.
                Control.IsSpellCheckEnabled = false;
            }
        }
    }
}
