/*
 * Declares printing of a stream under a file name, with a boolean result.
 */
using System.IO;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Printing
{
    public interface IPdfPrintService
    {
        Task<bool> Print(Stream inputStream, string fileName);
    }
}
