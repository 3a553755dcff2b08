/*
 * Swaps the item container style for the "GridViewItemStyle" resource. This happens only when the
 * native control's default container style targets GridViewItem, which means the grid layout is in
 * use.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomCollectionViewRenderer : CollectionViewRenderer
    {
        private CustomCollectionView _customCollectionView;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.GroupableItemsView> args)
        {
            base.OnElementChanged(args);

            _customCollectionView = args.NewElement as CustomCollectionView;

            if (Control != null)
            {
                var controller = Control;

                if (controller.ItemContainerStyle.TargetType == typeof(GridViewItem))
                {
                    Style style = (Style)Application.Current.Resources["GridViewItemStyle"];
                    controller.ItemContainerStyle = style;
                }
            }
        }
    }
}
