/*
 * Adds create, update, remove and remove-all to the read contract, restricted to aggregate roots,
 * and exposes the unit of work.
 */
namespace Daldavex.Player.Domain.SeedWork;

public interface IRepository<in TKey, TEntity> : IReadOnlyRepository<TKey, TEntity> where TEntity : IAggregateRoot
{
    IUnitOfWork UnitOfWork { get; }
    TEntity Create(TEntity entity);
    void Remove(TKey id);
    TEntity Update(TEntity entity);
    int RemoveAll();
}
