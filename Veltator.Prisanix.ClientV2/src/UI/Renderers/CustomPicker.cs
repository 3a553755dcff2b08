using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A Picker that the platform renderer styles.
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
