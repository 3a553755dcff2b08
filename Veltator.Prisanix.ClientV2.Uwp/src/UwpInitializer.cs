/*
 * Prism platform initializer that registers no platform-specific types with the container.
 */
using Prism;
using Prism.Ioc;

namespace Veltator.Prisanix.ClientV2.UWP
{
    public class UwpInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
