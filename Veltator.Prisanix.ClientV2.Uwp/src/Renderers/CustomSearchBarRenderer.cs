/*
 * Styles the text box inside the native search control with the "SearchAutoSuggestBox" resource
 * once that control exists.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.TextBoxStyle = (Windows.UI.Xaml.Style)Windows.UI.Xaml.Application.Current.Resources["SearchAutoSuggestBox"];
            }
        }
    }
}
