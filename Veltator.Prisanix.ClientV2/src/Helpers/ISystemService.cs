/*
 * Declares one boolean check of whether the device counts as small.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface ISystemService
    {
        bool IsSmallDevice();
    }
}
