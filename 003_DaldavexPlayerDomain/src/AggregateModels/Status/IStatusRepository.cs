using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Status;

/// <summary>
/// Adds nothing to ISystemRegistryRepository for the status.
/// </summary>
public interface IStatusRepository : ISystemRegistryRepository<Status>
{
}
