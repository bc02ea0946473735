/*
 * Read-only query contract over one entity type, keyed by a contravariant TKey. Each query has
 * overloads taking either a Specification or a raw predicate expression. The TResult overloads add
 * a selector expression that projects each match. Taking expression trees rather than delegates
 * lets an implementation inspect or translate them.
 */
using System.Linq.Expressions;

namespace Daldavex.Player.Domain.SeedWork;

public interface IReadOnlyRepository<in TKey, TEntity>
{
    TEntity GetSingleById(TKey id);
    TEntity GetSingle(Specification<TEntity> specification);
    TResult GetSingle<TResult>(Specification<TEntity> specification, Expression<Func<TEntity, TResult>> selector);
    TEntity GetSingle(Expression<Func<TEntity, bool>> expression);
    TResult GetSingle<TResult>(Expression<Func<TEntity, bool>> expression, Expression<Func<TEntity, TResult>> selector);
    IEnumerable<TEntity> GetAll();
    IEnumerable<TResult> GetAll<TResult>(Expression<Func<TEntity, TResult>> selector);
    IEnumerable<TEntity> List(Expression<Func<TEntity, bool>> expression);
    IEnumerable<TEntity> List(Specification<TEntity> specification);
    IEnumerable<TResult> List<TResult>(Specification<TEntity> specification, Expression<Func<TEntity, TResult>> selector);
    IEnumerable<TResult> List<TResult>(Expression<Func<TEntity, bool>> expression, Expression<Func<TEntity, TResult>> selector);
    int Count(Specification<TEntity> specification);
    int Count(Expression<Func<TEntity, bool>> expression);
    int Count();
    bool Exists(Expression<Func<TEntity, bool>> expression);
    bool Exists(Specification<TEntity> specification);
}
