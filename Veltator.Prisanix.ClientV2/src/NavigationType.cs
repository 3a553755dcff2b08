/*
 * Navigation modes with explicit values: default, reset stack, or reset using the nav-page root.
 */
namespace Veltator.Prisanix.ClientV2
{
    public enum NavigationType
    {
        Default = 0,
        ResetStack = 1,
        ResetStackUseNavPageRoot = 2
    }
}
