/*
 * Base for smart enumerations: instances are equal when they share a runtime type and an equal
 * non-null Id, the hash uses Id alone, and ToString yields Name.
 */
using System;

namespace Daldavex.Player.Domain.SeedWork;

public abstract class Enumeration<TKey> {
    protected Enumeration(TKey id, string name) {
        Name = name;
        Id = id;
    }

    public string Name { get; }

    public TKey Id { get; }

    public override string ToString() {
        return Name;
    }

    public override bool Equals(object obj) {
        if (obj is not Enumeration<TKey> otherValue) {
            return false;
        }

        var typeMatches = GetType() == obj.GetType();
        // A null Id never equals anything, not even another null Id.
        var valueMatches = Id != null && Id.Equals(otherValue.Id);

        return typeMatches && valueMatches;
    }

    public override int GetHashCode() {
        return Id.GetHashCode();
    }
}
