/*
 * Network state where Unknown is -1, below Offline at 0 and Online at 1.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public enum NetworkStatus
    {
        Unknown = -1,
        Offline = 0,
        Online = 1,
    }
}
