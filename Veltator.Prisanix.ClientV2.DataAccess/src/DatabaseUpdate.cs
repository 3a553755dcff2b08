/*
 * Holds one schema migration step: the action that runs against the open connection, and whether
 * applying it should make the upgrade report a resync, which is false unless set.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.DataAccess
{
    public class DatabaseUpdate
    {
        public int LastDatabaseVersion { get; set; }
        public Action<SQLiteConnection> Update { get; set; }
        public bool ForceResync { get; set; } = false;

        public DatabaseUpdate(int lastDatabaseVersion, Action<SQLiteConnection> updateMethod, bool forceResync = false)
        {
            LastDatabaseVersion = lastDatabaseVersion;
            Update = updateMethod;
            ForceResync = forceResync;
        }
    }
}
