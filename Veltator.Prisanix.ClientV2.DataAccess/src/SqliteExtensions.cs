/*
 * Adds a DeleteAll overload for async connections that empties a table inside a transaction and
 * can also clear its AUTOINCREMENT counter. After the transaction commits, it compacts the
 * database file.
 */
using System.Threading.Tasks;
using SQLite;

namespace Veltator.Prisanix.ClientV2.DataAccess
{
    public static class SqliteExtensions
    {
        public static async Task<int> DeleteAll<T>(this SQLiteAsyncConnection connection, bool resetSequence = false) where T: new()
        {
            var retval = 0;
            await connection.RunInTransactionAsync(x =>
            {
                retval = x.DeleteAll<T>();
                // Removing the table's SQLITE_SEQUENCE row makes the next AUTOINCREMENT key start
                // again from 1 on the now-empty table.
                if(resetSequence)x.Execute("DELETE FROM SQLITE_SEQUENCE WHERE NAME=?", x.GetMapping<T>().TableName);
            });
            // VACUUM cannot run inside a transaction, so it runs after the transaction has
            // committed.
            await connection.ExecuteAsync("VACUUM");
            return retval;
        }
    }
}
