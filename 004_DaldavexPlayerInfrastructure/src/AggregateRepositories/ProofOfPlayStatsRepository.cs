/*
 * Stores ProofOfPlayStat aggregates through the shared AggregateContext, keyed by int. This type
 * adds nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class ProofOfPlayStatsRepository : BaseRepository<int, ProofOfPlayStat>, IProofOfPlayStatsRepository
    {
        public ProofOfPlayStatsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
