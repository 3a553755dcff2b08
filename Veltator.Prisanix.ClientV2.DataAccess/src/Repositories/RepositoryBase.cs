/*
 * Provides the generic SQLite persistence behind the concrete repositories. Every synchronous
 * member works on the locked connection taken from IDatabaseConfig. Each Async member runs its
 * synchronous twin through Task.Run, so both forms share one code path and one connection.
 * Subclasses also get the async connection and GetTable() for their own queries. In design mode
 * the constructor assigns nothing, leaving all three fields null.
 */
using SQLite;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.DataAccess.Interfaces;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.DataAccess.Repositories
{
    public abstract class RepositoryBase<TEntity, TEntityKey> : IRepository<TEntity, TEntityKey> where TEntity : class, new()
    {
        /// <summary>
        /// Both connections come from the same config. Calls on this one block the calling thread,
        /// while the async connection returns tasks.
        /// </summary>
        protected readonly SQLiteConnectionWithLock _dbSQLiteConnectionWithLock;
        protected readonly SQLiteAsyncConnection _connection;
        protected readonly IDatabaseConfig _databaseConfig;
        /// <summary>
        /// Returns a deferred query that only touches the database when enumerated, for example by
        /// ToList.
        /// </summary>
        protected TableQuery<TEntity> GetTable() => _dbSQLiteConnectionWithLock.Table<TEntity>();
        
        protected RepositoryBase(IDatabaseConfig databaseConfig)
        {
            // Returning early keeps designer previews from opening the database. Any data call on
            // such an instance meets null fields.
            if (DesignMode.IsDesignModeEnabled) return;
            _dbSQLiteConnectionWithLock = databaseConfig.ConnectionWithLock;
            _connection = databaseConfig.AsyncConnection;
            _databaseConfig = databaseConfig;
        }

        public List<TEntity> GetAll()
        {
            return _dbSQLiteConnectionWithLock.Table<TEntity>().ToList();
        }

        public TEntity GetById(TEntityKey id)
        {
            // Get looks up the row by primary key and throws when nothing matches, unlike the
            // FirstOrDefault lookup used in IsEmpty.
            return _dbSQLiteConnectionWithLock.Get<TEntity>(id);
        }

        public void Insert(TEntity entity)
        {
            _dbSQLiteConnectionWithLock.Insert(entity);
        }

        public void InsertMultiple(IEnumerable<TEntity> entities)
        {
            _dbSQLiteConnectionWithLock.InsertAll(entities);
        }

        public void Update(TEntity entity)
        {
            _dbSQLiteConnectionWithLock.Update(entity);
        }

        public void UpdateMultiple(IEnumerable<TEntity> entities)
        {
            _dbSQLiteConnectionWithLock.UpdateAll(entities);
        }

        public void Upsert(TEntity entity)
        {
            // InsertOrReplace writes the whole row, replacing any existing row with the same
            // primary key.
            _dbSQLiteConnectionWithLock.InsertOrReplace(entity);
        }

        public void UpsertMultiple(IEnumerable<TEntity> entities)
        {
            // Each entity is written as its own statement with no enclosing transaction, so a
            // failure partway through leaves the earlier rows written.
            foreach (var entity in entities)
            {
                _dbSQLiteConnectionWithLock.InsertOrReplace(entity);
            }
        }

        public void Delete(TEntity entity)
        {
            _dbSQLiteConnectionWithLock.Delete(entity);
        }

        public void DeleteMultiple(IEnumerable<TEntity> entities)
        {
            // As in UpsertMultiple, rows are deleted one by one, so a failure stops the loop with
            // the earlier deletions already applied.
            foreach (var entity in entities)
            {
                _dbSQLiteConnectionWithLock.Delete(entity);
            }
        }

        public void DeleteAll(bool resetSequence = false)
        {
            var tableMapping = _dbSQLiteConnectionWithLock.GetMapping<TEntity>();

            // The table name comes from the type's mapping. SQL parameters cannot stand in for a
            // table name, which is why it is concatenated into the command.
            string sqlCmd = "DELETE FROM " + tableMapping.TableName + ";";
            _dbSQLiteConnectionWithLock.Execute(sqlCmd);

            //reset sequences, so that next ids start counting again from zero
            if (resetSequence)
                _dbSQLiteConnectionWithLock.Execute("DELETE FROM SQLITE_SEQUENCE WHERE NAME=?;", tableMapping.TableName);

            //"VACUUM" statement is used to rebulid the whole database (for example after huge delete statement). Performance issue!
            _dbSQLiteConnectionWithLock.Execute("VACUUM;");
        }

        public bool IsEmpty()
        {
            // Fetches at most one row. Null means the table has no rows.
            return _dbSQLiteConnectionWithLock.Table<TEntity>().FirstOrDefault() == null;
        }

        public Task<List<TEntity>> GetAllAsync()
        {
            // Task.Run only moves the blocking call onto a thread-pool thread, and every Async
            // member below follows the same pattern.
            return Task.Run(() => GetAll());
        }

        public Task<TEntity> GetByIdAsync(TEntityKey id)
        {
            return Task.Run(() => GetById(id));
        }

        public Task InsertAsync(TEntity entity)
        {
            return Task.Run(() => Insert(entity));
        }

        public Task InsertMultipleAsync(IEnumerable<TEntity> entities)
        {
            return Task.Run(() => InsertMultiple(entities));
        }

        public Task UpdateAsync(TEntity entity)
        {
            return Task.Run(() => Update(entity));
        }

        public Task UpdateMultipleAsync(IEnumerable<TEntity> entities)
        {
            return Task.Run(() => UpdateMultiple(entities));
        }

        public Task UpsertAsync(TEntity entity)
        {
            return Task.Run(() => Upsert(entity));
        }

        public Task UpsertMultipleAsync(IEnumerable<TEntity> entities)
        {
            return Task.Run(() => UpsertMultiple(entities));
        }

        public Task DeleteAsync(TEntity entity)
        {
            return Task.Run(() => Delete(entity));
        }

        public Task DeleteMultipleAsync(IEnumerable<TEntity> entities)
        {
            return Task.Run(() => DeleteMultiple(entities));
        }

        public Task DeleteAllAsync(bool resetSequence = false)
        {
            // DeleteAll always ends with VACUUM, which rebuilds the whole database file, so this
            // task can take far longer than the delete alone.
            return Task.Run(() => DeleteAll(resetSequence));
        }

        public Task<bool> IsEmptyAsync()
        {
            return Task.Run(() => IsEmpty());
        }
    }
}
