/*
 * Declares four asynchronous migration calls: two return a MigrationOperationResult, and two
 * answer with a bool whether migration or uninstall is possible.
 */
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface IMigrationService
    {
        Task<MigrationOperationResult> MigrationCheck();

        Task<MigrationOperationResult> MigrationUninstalOld();

        Task<bool> IsMigrationPossible();

        Task<bool> IsUninstallPossible();
    }
}
