/*
 * Stores WebApp aggregates through the shared AggregateContext, keyed by Guid. This type adds
 * nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class WebAppsRepository : BaseRepository<Guid, WebApp>, IWebAppsRepository
    {
        public WebAppsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
