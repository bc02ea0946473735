/*
 * Base for aggregates that queue Mediator notifications in a private list exposed read-only and
 * kept out of mapping through NotMapped and BsonIgnore. Callers remove or clear events through the
 * public methods.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LiteDB;
using Mediator;

namespace Daldavex.Player.Domain.SeedWork;

public abstract class Entity {
    private readonly List<INotification> _domainEvents = [];

    protected Entity() { }

    [NotMapped]
    [BsonIgnore]
    // ReSharper disable once ReturnTypeCanBeEnumerable.Global
    public IReadOnlyCollection<INotification> DomainEvents => _domainEvents.AsReadOnly();

    protected void AddDomainEvent(INotification eventItem) {
        _domainEvents.Add(eventItem);
    }

    /// <summary>
    /// Checks by type T, not by value: a second event of type T is dropped even when its data
    /// differs.
    /// </summary>
    protected void AddDomainEventByType<T>(T eventItem) where T : INotification {
        var item = DomainEvents.OfType<T>().Any();

        if (!item) {
            AddDomainEvent(eventItem);
        }
    }

    public void RemoveDomainEvent(INotification eventItem) {
        _domainEvents.Remove(eventItem);
    }

    public void ClearDomainEvents() {
        _domainEvents.Clear();
    }
}
