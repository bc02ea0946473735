using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.SessionStats;

/// <summary>
/// Adds nothing to IRepository; session stats are keyed by Guid.
/// </summary>
public interface ISessionStatsRepository : IRepository<Guid, SessionStat>
{
}
