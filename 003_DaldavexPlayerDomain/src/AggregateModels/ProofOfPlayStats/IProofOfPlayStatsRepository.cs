using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;

/// <summary>
/// Adds nothing to IRepository; proof-of-play stats are keyed by int.
/// </summary>
public interface IProofOfPlayStatsRepository : IRepository<int, ProofOfPlayStat>
{
}
