namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A CustomEntry that the platform renders with the plain entry style.
    /// </summary>
    public class SimpleEntry : CustomEntry
    {
    }
}
