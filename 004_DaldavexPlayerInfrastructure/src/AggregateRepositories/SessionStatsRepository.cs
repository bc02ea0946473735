/*
 * Stores SessionStat aggregates through the shared AggregateContext, keyed by Guid. This type adds
 * nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.SessionStats;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class SessionStatsRepository : BaseRepository<Guid, SessionStat>, ISessionStatsRepository
    {
        public SessionStatsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
