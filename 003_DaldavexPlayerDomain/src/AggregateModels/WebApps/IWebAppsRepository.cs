using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.WebApps;

/// <summary>
/// Adds nothing to IRepository; web apps are keyed by Guid.
/// </summary>
public interface IWebAppsRepository : IRepository<Guid, WebApp>
{
}
