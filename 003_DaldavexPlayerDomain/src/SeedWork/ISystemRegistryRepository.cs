/*
 * Contract for storing one entity through named sub keys: whole-entity load, update and delete,
 * typed get and set per sub key, and an async save. It is IDisposable, so callers dispose it.
 */
namespace Daldavex.Player.Domain.SeedWork;

public interface ISystemRegistryRepository<TEntity> : IDisposable
{
    void Update(TEntity entity);
    TEntity Load();
    void Delete();
    void SetSubKeyValue(string subKey, string value);
    void SetSubKeyValue(string subKey, int value);
    void SetSubKeyValue(string subKey, bool value);
    string LoadSubKeyValue(string subKey, string value);
    int LoadSubKeyValue(string subKey, int value);
    bool LoadSubKeyValue(string subKey, bool value);
    Task SaveChangesAsync(CancellationToken cancellationToken = default);
}
