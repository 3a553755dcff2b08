/*
 * Read-only contract for the API base address, admin login URL and support contact details.
 */
namespace Veltator.Prisanix.ClientV2
{
    public interface IAppConfiguration
    {
        string ApiBaseAddress { get; }
        string AdminLoginBaseUrl { get; }
        string FiskalnaSupportPhone { get; }
        string FiskalnaSupportWhatsApp { get; }
        string FiskalnaSupportEmail { get; }
    }
}
