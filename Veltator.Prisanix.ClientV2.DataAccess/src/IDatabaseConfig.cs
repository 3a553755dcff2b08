/*
 * Exposes the database file name settings, derived file locations, a version number, and the
 * locked and async SQLite connections that RepositoryBase reads in its constructor.
 */
using SQLite;

namespace Veltator.Prisanix.ClientV2.DataAccess
{
    public interface IDatabaseConfig
    {
        string AppDataLocation { get; set; }
        string DatabaseName { get; set; }
        string BackupDatabaseName { get; set; }
        int LastDatabaseVersion { get; }

        string Helper_DatabaseLocation { get; }
        string Helper_BackupDatabaseLocation { get; }

        SQLiteConnectionWithLock ConnectionWithLock { get; }
        SQLiteAsyncConnection AsyncConnection { get; }
    }
}
