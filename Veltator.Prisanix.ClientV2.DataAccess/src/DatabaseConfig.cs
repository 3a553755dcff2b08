/*
 * Builds the SQLite file paths from a folder and two file names, and hands out two connections to
 * the main database file: one synchronous with a lock and one asynchronous. Each connection is
 * created the first time its property is read, and the same instance is returned after that. So
 * AppDataLocation and DatabaseName must be set before either connection is first read.
 */
using System.IO;
using SQLite;

namespace Veltator.Prisanix.ClientV2.DataAccess
{
    public class DatabaseConfig : IDatabaseConfig
    {
        private SQLiteConnectionWithLock _dbSQLiteConnectionWithLock = null;
        private SQLiteAsyncConnection _dbSQLiteAsyncConnection = null;

        public string AppDataLocation { get; set; }
        public string DatabaseName { get; set; }
        public string BackupDatabaseName { get; set; }
        public int LastDatabaseVersion { get; set; }

        /// <summary>
        /// The path is recomputed on every read, but a connection that is already open keeps the
        /// path it was opened with, even if AppDataLocation or DatabaseName change later.
        /// </summary>
        public string Helper_DatabaseLocation
        {
            get
            {
                return Path.Combine(AppDataLocation, DatabaseName);
            }
        }
        public string Helper_BackupDatabaseLocation
        {
            get
            {
                return Path.Combine(AppDataLocation, BackupDatabaseName);
            }
        }

        public SQLiteConnectionWithLock ConnectionWithLock
        {
            get
            {
                if (_dbSQLiteConnectionWithLock == null)
                {
                    _dbSQLiteConnectionWithLock = new SQLiteConnectionWithLock(new SQLiteConnectionString(Helper_DatabaseLocation, true));
                }

                return _dbSQLiteConnectionWithLock;
            }
        }

        public SQLiteAsyncConnection AsyncConnection
        {
            get
            {
                if (_dbSQLiteAsyncConnection == null)
                {
                    _dbSQLiteAsyncConnection = new SQLiteAsyncConnection(new SQLiteConnectionString(Helper_DatabaseLocation, true));
                }

                return _dbSQLiteAsyncConnection;
            }
        }
    }
}
