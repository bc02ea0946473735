/*
 * Reads TEntity documents from a LiteDB collection in three ways: by id, by a predicate
 * expression, or by a Specification. Specification queries for single results, lists and counts
 * start from GetIQueryable, which applies the specification's includes and then its filter. Lists
 * then pass through GetPaginatedIQueryable, which adds ordering and paging. Predicate overloads
 * query the collection directly, except List, which wraps the predicate in a SimpleSpecification
 * with pagination disabled so it follows the specification path. Subclasses can override the two
 * protected builders to reshape those queries.
 */
using System.Linq;
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.Extensions;
using LiteDB;
using LiteDB.Queryable;

namespace Daldavex.Player.Infrastructure.SeedWork;

public abstract class BaseReadOnlyRepository<TKey, TEntity>(ILiteDatabase db)
    : IReadOnlyRepository<TKey, TEntity> where TEntity : class
{
    protected readonly ILiteDatabase Db = db;
    
    /// <summary>
    /// The collection is fetched from the database on every access with no name given, so LiteDB
    /// picks it from TEntity's type, and every subclass for the same TEntity uses the same
    /// collection.
    /// </summary>
    protected ILiteCollection<TEntity> DbSet => Db.GetCollection<TEntity>();
    
    public TEntity GetSingleById(TKey id)
    {
        // The key is wrapped in a BsonValue to match the document _id, and no match yields null.
        return DbSet.FindById(new BsonValue(id));
    }

    public TEntity GetSingle(Specification<TEntity> specification)
    {
        // Ordering before FirstOrDefault lets the specification's Orders decide which match comes
        // first. Paging is not applied, so the page settings play no part here.
        var queryResult = GetIQueryable(specification).OrderBy(specification.Orders).FirstOrDefault();
        return queryResult;
    }
    
    public TResult GetSingle<TResult>(Specification<TEntity> specification, Expression<Func<TEntity, TResult>> selector)
    {
        var queryResult = GetIQueryable(specification).OrderBy(specification.Orders)
            .Select(selector).FirstOrDefault();
        return queryResult;
    }

    public TEntity GetSingle(Expression<Func<TEntity, bool>> expression)
    {
        // Predicate overloads skip includes and ordering, so when several documents match, the
        // first one in the collection's own order is returned.
        var queryResult = DbSet.AsQueryable().FirstOrDefault(expression);
        return queryResult;
    }
    
    public TResult GetSingle<TResult>(Expression<Func<TEntity, bool>> expression, Expression<Func<TEntity, TResult>> selector)
    {
        var queryResult = DbSet.AsQueryable().Where(expression).Select(selector).FirstOrDefault();
        return queryResult;
    }

    public IEnumerable<TEntity> GetAll()
    {
        var queryResult = DbSet.FindAll();
        return queryResult;
    }
    
    public IEnumerable<TResult> GetAll<TResult>(Expression<Func<TEntity, TResult>> selector)
    {
        // Unlike GetAll above, this runs the projection into a list before returning.
        var queryResult = DbSet.AsQueryable().Select(selector).ToList();
        return queryResult;
    }

    public IEnumerable<TEntity> List(Specification<TEntity> specification) => GetPaginatedIQueryable(specification).ToList();

    public IEnumerable<TEntity> List(Expression<Func<TEntity, bool>> expression)
    {
        var specification = new SimpleSpecification<TEntity>(expression);
        
        // Pagination is switched off so the list holds every match instead of a single page.
        specification.DisablePagination();
        
        return List(specification);
    }
    
    public IEnumerable<TResult> List<TResult>(Specification<TEntity> specification, Expression<Func<TEntity, TResult>> selector) => GetPaginatedIQueryable(specification).Select(selector).ToList();

    public IEnumerable<TResult> List<TResult>(Expression<Func<TEntity, bool>> expression, Expression<Func<TEntity, TResult>> selector)
    {
        var specification = new SimpleSpecification<TEntity>(expression);

        specification.DisablePagination();
       
        return List(specification, selector);
    }

    /// <summary>
    /// Counts on the unordered, unpaged query, so the result is the total number of matches
    /// whatever page the specification asks for.
    /// </summary>
    public int Count(Specification<TEntity> specification) => GetIQueryable(specification).Count();

    public int Count(Expression<Func<TEntity, bool>> expression)
    {
        var filteredEntities = DbSet.AsQueryable().Count(expression);
        return filteredEntities;
    }

    public int Count()
    {
        var totalEntities = DbSet.AsQueryable().Count();
        return totalEntities;
    }

    public bool Exists(Specification<TEntity> specification)
    {
        // This bypasses GetIQueryable, so the specification's includes and any override of that
        // method have no effect here.
        var any = DbSet.AsQueryable().Any(specification.ToExpression());
        return any;
    }

    public bool Exists(Expression<Func<TEntity, bool>> expression)
    {
        var any = DbSet.AsQueryable().Any(expression);
        return any;
    }

    public async ValueTask<TResult> GetSingleAsync<TResult>(Expression<Func<TEntity, bool>> expression, Expression<Func<TEntity, TResult>> selector)
    {
        var queryResult = await DbSet.AsQueryable().Where(expression).Select(selector).FirstOrDefaultAsync();
        return queryResult;
    }

    protected virtual IQueryable<TEntity> GetIQueryable(Specification<TEntity> specification)
    {
        // Each include path in the specification is folded onto the queryable in turn, before the
        // filter is added.
        var dbSetQueryable = specification.Includes.Aggregate(DbSet.AsQueryable(),
            (current, include) => current.Include(include));
        
        var queryable = dbSetQueryable.Where(specification.ToExpression());
        return queryable;
    }
    
    protected virtual IQueryable<TEntity> GetPaginatedIQueryable(Specification<TEntity> specification)
    {
        var queryable = GetIQueryable(specification).OrderBy(specification.Orders);

        // Paging applies only when PageSize is zero or more. PageNumber counts from 1, so
        // PageNumber 3 with PageSize 20 skips 40 and takes 20, and PageSize 0 yields an empty
        // list.
        if (specification.PageSize >= 0)
        {
            queryable = queryable.Skip((specification.PageNumber - 1) * specification.PageSize).Take(specification.PageSize);
        }
        
        return queryable;
    }
}
