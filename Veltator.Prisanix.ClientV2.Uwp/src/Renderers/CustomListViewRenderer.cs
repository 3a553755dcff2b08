/*
 * Gives the native list view the "ListViewItemStyle" container style. It also watches for focus
 * leaving list items, so that the Forms ListView can be made input-transparent.
 */
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        ListViewBase _lvb;
        Xamarin.Forms.ListView _listView;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (Control is ListViewBase lvb)
            {
                _lvb = lvb;
                _listView = e.NewElement;

                Style style = (Style)Application.Current.Resources["ListViewItemStyle"];
                lvb.ItemContainerStyle = style;

                lvb.LosingFocus += Lvb_LosingFocus;
            }
        }

        /// <summary>
        /// Acts only when focus moves from a ListViewItem whose content implements
        /// IAutoSuggestBoxBindable to a real element that is not a ListViewItem. In that case the
        /// Forms ListView stops taking input. A null new focus is ignored.
        /// </summary>
        private void Lvb_LosingFocus(UIElement sender, LosingFocusEventArgs args)
        {
            if (args.NewFocusedElement == null)
                return;

            if (args.OldFocusedElement is ListViewItem oldFocusedElementAsListViewItem && 
                !(args.NewFocusedElement is ListViewItem))
            {
                if (oldFocusedElementAsListViewItem.Content is IAutoSuggestBoxBindable)
                    _listView.InputTransparent = true;
            }
        }
    }
}
