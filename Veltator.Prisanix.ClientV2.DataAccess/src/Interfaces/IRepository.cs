/*
 * Declares the generic persistence contract that RepositoryBase implements: reads, inserts,
 * updates, upserts, deletes and an emptiness check, each offered in a blocking form and a
 * Task-returning form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

using Veltator.Prisanix.ClientV2.DataAccess.Repositories;

namespace Veltator.Prisanix.ClientV2.DataAccess.Interfaces
{
    /// <summary>
    /// TEntity must be a class with a parameterless constructor, which the SQLite table mapping
    /// needs to create row objects. TEntityKey is the primary key type taken by GetById.
    /// </summary>
    public interface IRepository<TEntity, TEntityKey> where TEntity : class, new()
    {
        List<TEntity> GetAll();
        TEntity GetById(TEntityKey id);
        void Insert(TEntity entity);
        void InsertMultiple(IEnumerable<TEntity> entities);
        void Update(TEntity entity);
        void UpdateMultiple(IEnumerable<TEntity> entities);
        void Upsert(TEntity entity);
        void UpsertMultiple(IEnumerable<TEntity> entities);
        void Delete(TEntity entity);
        void DeleteMultiple(IEnumerable<TEntity> entities);
        /// <summary>
        /// With resetSequence set, the table's autoincrement counter is also cleared so new keys
        /// start again; see RepositoryBase.DeleteAll.
        /// </summary>
        void DeleteAll(bool resetSequence = false);
        bool IsEmpty();

        Task<List<TEntity>> GetAllAsync();
        Task<TEntity> GetByIdAsync(TEntityKey id);
        Task InsertAsync(TEntity entity);
        Task InsertMultipleAsync(IEnumerable<TEntity> entities);
        Task UpdateAsync(TEntity entity);
        Task UpdateMultipleAsync(IEnumerable<TEntity> entities);
        Task UpsertAsync(TEntity entity);
        Task UpsertMultipleAsync(IEnumerable<TEntity> entities);
        Task DeleteAsync(TEntity entity);
        Task DeleteMultipleAsync(IEnumerable<TEntity> entities);
        Task DeleteAllAsync(bool resetSequence = false);
        Task<bool> IsEmptyAsync();
    }
}
