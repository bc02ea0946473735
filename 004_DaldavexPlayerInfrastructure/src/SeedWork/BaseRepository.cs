/*
 * Adds writes for aggregate roots on top of the read-only base. Create and Update pass the
 * entity's domain events to the shared unit of work before writing to the collection, when the
 * entity is an Entity. Remove and RemoveAll delete without recording any events.
 */
using System.Linq;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using LiteDB;

namespace Daldavex.Player.Infrastructure.SeedWork;

public abstract class BaseRepository<TKey, TEntity>(ILiteDatabase db, IUnitOfWork unitOfWork)
    : BaseReadOnlyRepository<TKey, TEntity>(db), IRepository<TKey, TEntity>
    where TEntity : class, IAggregateRoot
{
    /// <summary>
    /// The repositories share the context's database and commit through the context.
    /// </summary>
    protected BaseRepository(AggregateContext context) : this(context.Db, context)
    {
    }

    public IUnitOfWork UnitOfWork { get; } = unitOfWork;

    public virtual TEntity Create(TEntity entity)
    {
        // ToList copies the events as they stand at this moment; an aggregate that is not an
        // Entity passes null.
        UnitOfWork.AddDomainEvents(entity is Entity entityCasted ? entityCasted.DomainEvents?.ToList() : null);
        
        DbSet.Insert(entity);
        return entity;
    }

    public virtual void Remove(TKey id)
    {
        DbSet.Delete(new BsonValue(id));
    }

    public virtual TEntity Update(TEntity entity)
    {
        UnitOfWork.AddDomainEvents(entity is Entity entityCasted ? entityCasted.DomainEvents.ToList() : null);
        
        DbSet.Update(entity);
        return entity;
    }

    public int RemoveAll()
    {
        // DeleteAll empties the whole collection and returns the number of documents removed.
        var deletedEntitiesCount = DbSet.DeleteAll();
        return deletedEntitiesCount;
    }
}
