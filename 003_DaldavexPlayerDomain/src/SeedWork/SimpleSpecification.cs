/*
 * Wraps a ready-made predicate as a specification and returns the same expression instance on
 * every ToExpression call.
 */
using System;
using System.Linq.Expressions;

namespace Daldavex.Player.Domain.SeedWork;

public class SimpleSpecification<T> : Specification<T> {
    public SimpleSpecification(Expression<Func<T, bool>> expression) {
        Expression = expression;
    }

    private Expression<Func<T, bool>> Expression { get; }

    public override Expression<Func<T, bool>> ToExpression() => Expression;
}
