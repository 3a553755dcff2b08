using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A ListView that the platform renderer gives the app's item style.
    /// </summary>
    public class CustomListView : ListView
    {
    }
}
