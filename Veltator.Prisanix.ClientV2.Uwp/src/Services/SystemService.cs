/*
 * Reports every device as small by always returning true.
 */
namespace Veltator.Prisanix.ClientV2.Uwp.Services
{
    public class SystemService : Helpers.ISystemService
    {
        public bool IsSmallDevice()
        {
            return true;
        }
    }
}
