using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A CollectionView that the platform renderer gives the app's grid item style.
    /// </summary>
    public class CustomCollectionView : CollectionView
    {
    }
}
