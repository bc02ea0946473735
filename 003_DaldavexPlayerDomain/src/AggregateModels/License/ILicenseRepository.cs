using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.License;

/// <summary>
/// Adds nothing to ISystemRegistryRepository for the player license.
/// </summary>
public interface ILicenseRepository : ISystemRegistryRepository<PlayerLicense>
{
}
