/*
 * Specification base and combinators. Each specification yields a predicate expression and also
 * carries paging, ordering and include settings. The And and Or extensions merge two lambdas by
 * rewriting the second lambda's parameter to the first one's, so the combined body uses a single
 * parameter, and then join the bodies with AndAlso or OrElse. AndSpecification and OrSpecification
 * build on these, and NotSpecification negates a body. Composites combine only predicates; the
 * paging, orders and includes of their operands are not carried over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Daldavex.Player.Domain.SeedWork;

public abstract class Specification<T> {
    /// <summary>
    /// 1-based page; a negative PageSize, the default, turns paging off.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = -1;
    public List<OrderBy> Orders { get; } = [];
    public List<Expression<Func<T, object>>> Includes { get; } = [];

    /// <summary>
    /// Resets PageSize to the -1 default and leaves PageNumber unchanged.
    /// </summary>
    public void DisablePagination() {
        PageSize = -1;
    }

    public abstract Expression<Func<T, bool>> ToExpression();
}

/// <summary>
/// Always-true predicate, the neutral element for And.
/// </summary>
internal sealed class IdentitySpecification<T> : Specification<T> {
    public override Expression<Func<T, bool>> ToExpression() {
        return x => true;
    }
}

/// <summary>
/// Replaces parameter nodes listed in Subst and leaves every other node, including unlisted
/// parameters, as it is.
/// </summary>
internal class SubstExpressionVisitor : ExpressionVisitor {
    public Dictionary<Expression, Expression> Subst = [];

    protected override Expression VisitParameter(ParameterExpression node) {
        return Subst.GetValueOrDefault(node, node);
    }
}

public static class SpecificationExtensions {
    public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> a,
        Expression<Func<T, bool>> b) {
        // Without the substitution, b's body would refer to its own parameter, which is out of
        // scope in the new lambda, and compiling the result would throw.
        var param = a.Parameters[0];
        var visitor = new SubstExpressionVisitor { Subst = { [b.Parameters[0]] = param } };
        // AndAlso short-circuits, so b is evaluated only when a is true.
        var body = Expression.AndAlso(a.Body, visitor.Visit(b.Body));

        return Expression.Lambda<Func<T, bool>>(body, param);
    }

    public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> a,
        Expression<Func<T, bool>> b) {
        var param = a.Parameters[0];
        var visitor = new SubstExpressionVisitor { Subst = { [b.Parameters[0]] = param } };
        // OrElse short-circuits, so b is evaluated only when a is false.
        var body = Expression.OrElse(a.Body, visitor.Visit(b.Body));

        return Expression.Lambda<Func<T, bool>>(body, param);
    }
}

internal sealed class AndSpecification<T> : Specification<T> {
    public AndSpecification(Specification<T> left, Specification<T> right) {
        _left = left;
        _right = right;
    }

    public override Expression<Func<T, bool>> ToExpression() {
        var leftExpression = _left.ToExpression();
        var rightExpression = _right.ToExpression();
        // Operands are rebuilt on every call, so changes made to them after construction are
        // reflected.
        return leftExpression.And(rightExpression);
    }

    private readonly Specification<T> _left;
    private readonly Specification<T> _right;
}

internal sealed class OrSpecification<T> : Specification<T> {
    public OrSpecification(Specification<T> left, Specification<T> right) {
        _left = left;
        _right = right;
    }

    public override Expression<Func<T, bool>> ToExpression() {
        var leftExpression = _left.ToExpression();
        var rightExpression = _right.ToExpression();

        return leftExpression.Or(rightExpression);
    }

    private readonly Specification<T> _left;
    private readonly Specification<T> _right;
}

internal sealed class NotSpecification<T> : Specification<T> {
    public NotSpecification(Specification<T> specification) {
        _specification = specification;
    }

    public override Expression<Func<T, bool>> ToExpression() {
        var expression = _specification.ToExpression();

        // Reuses the original parameter so the negated body stays bound to it.
        var notExpression = Expression.Lambda<Func<T, bool>>(Expression.Not(expression.Body),
            expression.Parameters.Single());
        return notExpression;
    }

    private readonly Specification<T> _specification;
}
