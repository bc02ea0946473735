using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Infrastructure.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// Sorts by each SortField (a property name) in turn: the first as OrderBy, the rest as
    /// ThenBy. An empty list leaves the query as it is.
    /// </summary>
    public static IQueryable<T> OrderBy<T>(this IQueryable<T> source, IEnumerable<OrderBy> orders)
    {
        var query = source;
        var first = true;

        foreach (var order in orders)
        {
            var parameter = Expression.Parameter(typeof(T));
            var key = Expression.Lambda(Expression.Property(parameter, order.SortField), parameter);
            var method = (first ? "OrderBy" : "ThenBy") + (order.Type == OrderByType.Descending ? "Descending" : string.Empty);

            query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method,
                [typeof(T), key.ReturnType], query.Expression, Expression.Quote(key)));
            first = false;
        }

        return query;
    }
}
