/*
 * Base for value objects that compare by the ordered sequence of components each subclass returns.
 * Objects of different runtime types are never equal, and the hash XORs the component hashes,
 * counting a null component as 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace Daldavex.Player.Domain.SeedWork;

public abstract class ValueObject<TEntity> {
    protected abstract IEnumerable<object> GetEqualityComponents();

    protected static bool EqualOperator(ValueObject<TEntity> left, ValueObject<TEntity> right) {
        // Exactly one null gives false; when both are null, left?.Equals yields null, and != false
        // turns that into true.
        if (left is null ^ right is null) {
            return false;
        }

        return left?.Equals(right) != false;
    }

    protected static bool NotEqualOperator(ValueObject<TEntity> left, ValueObject<TEntity> right) {
        return !EqualOperator(left, right);
    }

    public override bool Equals(object obj) {
        if (obj == null || obj.GetType() != GetType()) {
            return false;
        }

        if (obj is not ValueObject<TEntity> other) {
            return false;
        }

        return GetEqualityComponents().SequenceEqual(other.GetEqualityComponents());
    }

    public override int GetHashCode() {
        return GetEqualityComponents()
            .Select(value => value != null ? value.GetHashCode() : 0)
            .Aggregate((indexX, indexY) => indexX ^ indexY);
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so reference-typed fields still point to the same
    /// objects.
    /// </summary>
    public ValueObject<TEntity> GetCopy() {
        return MemberwiseClone() as ValueObject<TEntity>;
    }
}
