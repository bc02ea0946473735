using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Settings;

/// <summary>
/// Adds nothing to ISystemRegistryRepository for the settings collection.
/// </summary>
public interface ISettingsRepository : ISystemRegistryRepository<SettingsCollection>
{
}
