using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Domain.SeedWork;
using Mediator;
using StatusAggregate = Daldavex.Player.Domain.AggregateModels.Status.Status;

namespace Daldavex.Player.Tests.Support;

/// <summary>
/// Stands in for the Windows registry that the three registry repositories write: one value per
/// [RegistrySubKey] property, kept in memory for the test's container.
/// </summary>
public class InMemoryRegistry
{
    public Dictionary<Type, Dictionary<string, object?>> Keys { get; } = [];

    /// <summary>
    /// Creates T's map on first use, so every repository for the same T shares one map.
    /// </summary>
    public Dictionary<string, object?> For<T>() => Keys.TryGetValue(typeof(T), out var values) ? values : Keys[typeof(T)] = [];
}

/// <summary>
/// The registry repositories' contract over InMemoryRegistry: Update writes the values, Load builds
/// a new entity from them (attribute defaults for absent ones), SaveChangesAsync publishes the
/// domain events of the entity last updated.
/// </summary>
public class InMemoryRegistryRepository<T>(InMemoryRegistry registry, IMediator mediator) : ISystemRegistryRepository<T>
    where T : Entity, new()
{
    private T? _entity;

    /// <summary>
    /// Only properties marked [RegistrySubKey] are kept. The attribute's Name, when set, replaces
    /// the property name as the key.
    /// </summary>
    private static IEnumerable<(System.Reflection.PropertyInfo Property, RegistrySubKeyAttribute Key)> SubKeys() =>
        typeof(T).GetProperties()
            .Select(property => (property, key: property.GetCustomAttributes(typeof(RegistrySubKeyAttribute), false).FirstOrDefault() as RegistrySubKeyAttribute))
            .Where(pair => pair.key != null)
            .Select(pair => (pair.property, pair.key!));

    public void Update(T entity)
    {
        _entity = entity;
        foreach (var (property, key) in SubKeys())
        {
            // A null property value is stored as the attribute default.
            registry.For<T>()[key.Name ?? property.Name] = property.GetValue(entity) ?? key.DefaultValue;
        }
    }

    public T Load()
    {
        var entity = new T();
        foreach (var (property, key) in SubKeys())
        {
            var value = registry.For<T>().TryGetValue(key.Name ?? property.Name, out var stored) ? stored : key.DefaultValue;
            // A value of another type is skipped and the constructor's value kept. Null is always
            // written.
            if (value == null || property.PropertyType.IsInstanceOfType(value)) property.SetValue(entity, value);
        }
        return entity;
    }

    public void Delete() => registry.For<T>().Clear();
    public void SetSubKeyValue(string subKey, string value) => registry.For<T>()[subKey] = value;
    public void SetSubKeyValue(string subKey, int value) => registry.For<T>()[subKey] = value;
    public void SetSubKeyValue(string subKey, bool value) => registry.For<T>()[subKey] = value;
    /// <summary>
    /// A missing value, or one of another type, returns the given fallback.
    /// </summary>
    public string LoadSubKeyValue(string subKey, string value) => registry.For<T>().GetValueOrDefault(subKey) as string ?? value;
    public int LoadSubKeyValue(string subKey, int value) => registry.For<T>().GetValueOrDefault(subKey) as int? ?? value;
    public bool LoadSubKeyValue(string subKey, bool value) => registry.For<T>().GetValueOrDefault(subKey) as bool? ?? value;

    /// <summary>
    /// Only the entity last passed to Update publishes. Its events are copied before publishing so
    /// handlers cannot alter the loop, then cleared, so a second save publishes nothing.
    /// </summary>
    public async Task SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        foreach (var domainEvent in _entity?.DomainEvents.ToList() ?? [])
        {
            await mediator.Publish(domainEvent, cancellationToken);
        }
        _entity?.ClearDomainEvents();
    }

    public void Dispose()
    {
    }
}

public class InMemorySettingsRepository(InMemoryRegistry registry, IMediator mediator)
    : InMemoryRegistryRepository<SettingsCollection>(registry, mediator), ISettingsRepository;

public class InMemoryStatusRepository(InMemoryRegistry registry, IMediator mediator)
    : InMemoryRegistryRepository<StatusAggregate>(registry, mediator), IStatusRepository;

public class InMemoryLicenseRepository(InMemoryRegistry registry, IMediator mediator)
    : InMemoryRegistryRepository<PlayerLicense>(registry, mediator), ILicenseRepository;
