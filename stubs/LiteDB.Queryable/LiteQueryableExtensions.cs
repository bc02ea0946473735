// Stand-in for the NuGet package LiteDB.Queryable, which the package registry here does not serve (nor
// LiteDB.Async, which it builds on). Written for this project from its only caller, 004's
// BaseReadOnlyRepository, and holding only the members that caller uses: AsQueryable, Include and
// FirstOrDefaultAsync.
//
// How it works: AsQueryable gives a LINQ-to-objects query whose source is the collection's FindAll(),
// read afresh each time the query runs (so Where, OrderBy, Skip, Take, Select, Count, Any and the rest
// are run in memory over the whole collection: fine at a player's scale). Include cannot resolve a
// reference on objects that are already loaded, so it does it where LiteDB can: it finds the collection
// at the root of the query and swaps it for collection.Include(path), so the documents are read with
// their [BsonRef] references filled in, wherever in the chain Include is called. A query whose root is
// not a LiteDB collection holds objects already in memory and has nothing to resolve: it is returned as
// it is.
using System.Collections;
using System.Linq.Expressions;

namespace LiteDB.Queryable;

public static class LiteQueryableExtensions
{
    public static IQueryable<T> AsQueryable<T>(this ILiteCollection<T> collection) =>
        new LiteCollectionQuery<T>(collection);

    public static IQueryable<T> Include<T, TProperty>(this IQueryable<T> source, Expression<Func<T, TProperty>> path)
    {
        var expression = new IncludeRewriter<T, TProperty>(path).Visit(source.Expression);
        return expression == source.Expression ? source : source.Provider.CreateQuery<T>(expression);
    }

    public static Task<T?> FirstOrDefaultAsync<T>(this IQueryable<T> source) =>
        Task.FromResult(source.FirstOrDefault());

    /// <summary>
    /// Root of a query over a collection; the expression tree holds it as a constant.
    /// </summary>
    private sealed class LiteCollectionQuery<T>(ILiteCollection<T> collection)
        : EnumerableQuery<T>(new CollectionReader<T>(collection))
    {
        public ILiteCollection<T> Collection { get; } = collection;
    }

    /// <summary>
    /// Reads the collection each time it is enumerated, not once when the query is made.
    /// </summary>
    private sealed class CollectionReader<T>(ILiteCollection<T> collection) : IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator() => collection.FindAll().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    private sealed class IncludeRewriter<T, TProperty>(Expression<Func<T, TProperty>> path) : ExpressionVisitor
    {
        protected override Expression VisitConstant(ConstantExpression node) =>
            node.Value is LiteCollectionQuery<T> root
                ? Expression.Constant(new LiteCollectionQuery<T>(root.Collection.Include(path)))
                : node;
    }
}
