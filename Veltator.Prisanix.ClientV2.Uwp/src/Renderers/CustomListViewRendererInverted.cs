/*
 * Applies the "ListViewItemStyleInverted" resource as the item container style whenever the native
 * control is a ListViewBase.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomListViewRendererInverted : ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (Control is ListViewBase lvb)
            {
                Style style = (Style)Application.Current.Resources["ListViewItemStyleInverted"];
                lvb.ItemContainerStyle = style;
            }
        }
    }
}
