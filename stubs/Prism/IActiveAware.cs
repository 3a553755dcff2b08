// Stand-in for Prism.Core's Prism.IActiveAware and Prism.Forms' Prism.IPlatformInitializer.
using Prism.Ioc;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
    }

    /// <summary>
    /// Lets the platform head register its own services before the application's.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
