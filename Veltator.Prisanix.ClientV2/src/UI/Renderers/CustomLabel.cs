using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A Label that the platform renders with the application's label look.
    /// </summary>
    public class CustomLabel : Label
    {
    }
}
